using UnityEngine;

// 킹덤 페스티벌(미니게임 로비) 상태: 로비와 게임은 KingdomFestival/KFLobby 가 진행한다
public class GameKingdomFestival : MonoBehaviour
{
}

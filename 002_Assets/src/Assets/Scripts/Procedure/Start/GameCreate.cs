using UnityEngine;

// 캐릭터 생성 상태 (UI: NGCreate / NGHope 는 UIManager.SetState 가 띄운다)
public class GameCreate : MonoBehaviour
{
}

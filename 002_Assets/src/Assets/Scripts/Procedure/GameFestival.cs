using UnityEngine;

// 수확제(10월 1일 축제) 상태: 축제 대화와 보상은 UIFestival, 토너먼트 전투는 "GameBattle" 오브젝트가 맡는다
public class GameFestival : MonoBehaviour
{
	public UIFestival uiFestival;

	void Awake()
	{
		FestivalType type = FestivalData.festivalType;	// UIFestival 생성자가 지우는 진행 중 축제 종류를 지킨다
		uiFestival = new UIFestival();
		FestivalData.festivalType = type;
	}

	// 전투 오브젝트가 아직 없을 때 받은 전투 상태는 토너먼트가 시작될 때 다시 쓴다
	public void SaveBattleNewState(revPck_BattleNewState pck)
	{
		FestivalData.savedPck = pck;
	}
}

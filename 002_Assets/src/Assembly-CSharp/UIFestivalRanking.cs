using UnityEngine;

// 수확제 전투 최종 순위 (FestivalData.athletes 순서가 순위). 누르면 닫고 대화를 잇는다 (보상, 축제 끝)
public class UIFestivalRanking : MonoBehaviour
{
	public AthleteItem[] athleteItems = new AthleteItem[4];

	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
	}

	public void SetRankingData()
	{
		for (int i = 0; i < athleteItems.Length; i++)
		{
			if (athleteItems[i] == null)
				continue;
			athleteItems[i].Init();
			if (i < FestivalData.athletes.Count)
			{
				athleteItems[i].SetAthlete(FestivalData.athletes[i]);
				athleteItems[i].SetRankingData(FestivalType.BATTLE, i + 1);
			}
		}
	}

	void OnClick()
	{
		Show(false);
		Managers.uiDialog.NextData();
	}
}

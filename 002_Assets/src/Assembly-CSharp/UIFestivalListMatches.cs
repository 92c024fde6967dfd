using UnityEngine;

// 수확제 전투 대진표: 참가자(FestivalData.athletes)와 지금 라운드까지 이긴 줄
public class UIFestivalListMatches : MonoBehaviour
{
	public AthleteItem[] athleteItems = new AthleteItem[8];
	public ResultLine resultLine;

	[HideInInspector] public int round;

	public void SetRound()
	{
		for (int i = 0; i < athleteItems.Length; i++)
		{
			if (athleteItems[i] == null)
				continue;
			athleteItems[i].Init();
			if (i < FestivalData.athletes.Count)
				athleteItems[i].SetAthlete(FestivalData.athletes[i]);
		}

		if (resultLine == null)
			return;
		for (int i = 0; i < resultLine.goLine.Length; i++)
		{
			if (resultLine.goLine[i] != null)
				resultLine.goLine[i].SetActive(round > 0 && i < FestivalData.athletes.Count && FestivalData.athletes[i].dead == 0);
		}
	}
}

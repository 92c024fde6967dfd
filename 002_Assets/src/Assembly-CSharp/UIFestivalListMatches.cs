using UnityEngine;

// 수확제 전투 대진표: 참가자(FestivalData.athletes)와 지금 라운드까지 이긴 줄. 누르면 닫고 대화를 잇는다
public class UIFestivalListMatches : MonoBehaviour
{
	public AthleteItem[] athleteItems = new AthleteItem[8];
	public ResultLine resultLine;

	[HideInInspector] public int round;

	// 라운드 = 치른 라운드 수 (참가자의 byDead 는 진 라운드 + 1)
	public void SetRound()
	{
		round = 0;
		foreach (Athlete a in FestivalData.athletes)
			round = Mathf.Max(round, a.dead);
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

	void OnClick()
	{
		gameObject.SetActive(false);
		Managers.uiDialog.NextData();
	}
}

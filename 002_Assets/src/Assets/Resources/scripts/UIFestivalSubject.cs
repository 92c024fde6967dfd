using UnityEngine;

// 수확제 종목 화면의 바탕 (미술/댄스/요리는 이 클래스 그대로, 전투는 UIFestivalBattle):
// 대화 스크립트의 이벤트로 종목을 시작하고, 순위표와 심사위원 말풍선을 보인다
public class UIFestivalSubject : MonoBehaviour
{
	public AthleteItem[] athleteItems = new AthleteItem[5];
	public GameObject goRanking;
	public UIFestivalAppraiser uiAppraiser;

	[HideInInspector] public bool isRival;
	[HideInInspector] public int nFirstPlace = -1;
	[HideInInspector] public int nSecondPlace = -1;
	[HideInInspector] public int nMyPlace;

	// 종목 화면을 처음 상태로
	public void Load()
	{
		nFirstPlace = -1;
		nSecondPlace = -1;
		nMyPlace = 0;
		if (goRanking)
			goRanking.SetActive(false);
		if (uiAppraiser)
			uiAppraiser.gameObject.SetActive(false);
		foreach (AthleteItem item in athleteItems)
		{
			if (item)
				item.Init();
		}
	}

	public virtual void Init()
	{
		Managers.uiDialog.LoadSpeech((int)FestivalData.festivalType);
	}

	// 대화 스크립트 이벤트: true 면 대화가 다음 줄로 넘어가길 기다린다
	public virtual bool FestivalEvent(string id)
	{
		switch (id)
		{
			case "start":
				Managers.Packet.sendFestivalEventStart((byte)FestivalData.festivalType);
				return true;
			case "ranking show":
				if (goRanking)
					goRanking.SetActive(true);
				return true;
			case "appraiser show":
				if (uiAppraiser)
				{
					uiAppraiser.nRanking = nMyPlace + 1;
					uiAppraiser.bTypeSuccess = isRival;
					uiAppraiser.bSuccess = nMyPlace == 0;
					uiAppraiser.Show(true);
				}
				return true;
		}
		return false;
	}

	// 순위판, 심사평을 누르면 닫고 대화를 잇는다 (심사평, 보상, 축제 끝)
	void OnNext(GameObject go)
	{
		go.SetActive(false);
		Managers.uiDialog.NextData();
	}

	public virtual void FestivalBattleEnd(byte result)
	{
	}

	// FestivalData.rathletes 를 순위대로 (같은 점수는 같은 순위), 그리고 대화를 다음으로
	public virtual void SetRankingData()
	{
		int rank = 1;
		for (int i = 0; i < athleteItems.Length; i++)
		{
			if (athleteItems[i] == null)
				continue;
			athleteItems[i].Init();
			if (i >= FestivalData.rathletes.Count)
				continue;
			Athlete a = FestivalData.rathletes[i];
			if (i > 0 && a.score != FestivalData.rathletes[i - 1].score)
				rank = i + 1;
			athleteItems[i].SetAthlete(a);
			athleteItems[i].SetRankingData(FestivalData.festivalType, rank);
		}
		Managers.uiDialog.NextData();	// "start" 이벤트는 결과를 기다린다: 결과가 오면 대화가 발표로 넘어간다
	}
}

using UnityEngine;
using System.Collections.Generic;

// 왕국축제 랭킹 목록: 순위 항목(KFScoreItem)을 만들고 SortIndex 순으로 세로로 놓는다.
public class UIScrollControler : MonoBehaviour
{
	public KFScoreItem baseItem;
	public float cellHeight = 110f;

	/// <summary> 지난 주 종합 순위 (계정별로 한 항목, 이미 있으면 갱신) </summary>
	public void MakeLastTotalRanking(revPck_KFGameTotalRank recv)
	{
		baseItem.gameObject.SetActive(false);
		foreach (var rank in recv.KFTotalRankingList)
		{
			Transform t = transform.FindChild(rank.strAccount);
			GameObject go = t != null ? t.gameObject : NGUITools.AddChild(gameObject, baseItem.gameObject);
			go.name = rank.strAccount;
			go.SetActive(true);
			KFScoreItem item = go.GetComponent<KFScoreItem>();
			item.SetInfo((int)rank.dwRealRank, rank.dwScore, rank.strFamilyName, rank.strChildName, rank.strAccount, rank.byPrefer);
			item.SetRanking((int)rank.dwRealRank, rank.dwScore);
			item.bMyGirl = rank.strAccount == Managers.FamilyData.Userid;
		}
	}

	public void Reposition()
	{
		List<KFScoreItem> items = new List<KFScoreItem>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			KFScoreItem item = child.GetComponent<KFScoreItem>();
			if (item != null && child.gameObject.activeSelf)
				items.Add(item);
		}
		items.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
		for (int i = 0; i < items.Count; i++)
			items[i].transform.localPosition = new Vector3(0f, -i * cellHeight, 0f);
	}

	/// <summary> 배치 후 끝 알림 (그리드 쪽이 없으면 테이블 쪽) </summary>
	public void Reposition(UIGrid.OnReposition onGrid, UITable.OnReposition onTable)
	{
		Reposition();
		if (onGrid != null)
			onGrid();
		else if (onTable != null)
			onTable();
	}
}

/*
 * Detail popup: each Estimate* button calls Show with a title string ID and a slice of the child's
 * nDetailscore array, and any click on the popup closes it.
 */
using UnityEngine;

// 엔딩 평가 상세: 항목별 세부 점수 (child.nDetailscore)
public class NGEndingEstimateDetail : MonoBehaviour
{
	public UILabel uiLabelTitle;
	public UILabel[] uiLabelScore = new UILabel[6];

	/// <summary>
	/// Label i shows nDetailscore[first + i] for i &lt; count and is hidden otherwise. EstimateJob
	/// shows entries 9–11 in labels 0–2 and hides labels 3–5, and EstimateTotal reads up to entry
	/// 17.
	/// </summary>
	void Show(int titleString, int first, int count)
	{
		gameObject.SetActive(true);
		if (uiLabelTitle != null)
			uiLabelTitle.text = StringDefine.Get(titleString);
		for (int i = 0; i < uiLabelScore.Length; i++)
		{
			if (uiLabelScore[i] == null)
				continue;
			uiLabelScore[i].gameObject.SetActive(i < count);
			if (i < count)
				uiLabelScore[i].text = string.Format("{0:N0}", Managers.FamilyData.child.nDetailscore[first + i]);
		}
	}

	public void EstimateDaughter() { Show(200101, 0, 6); }
	public void EstimateWedding() { Show(200102, 6, 3); }
	public void EstimateJob() { Show(200103, 9, 3); }
	public void EstimateItem() { Show(200104, 12, 3); }
	public void EstimateTotal() { Show(200105, 15, 3); }

	public void Close()
	{
		gameObject.SetActive(false);
	}

	void OnClick()
	{
		Close();
	}
}

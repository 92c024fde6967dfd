/*
 * One row of the ending evaluation. AniEstimateData takes a queue of EstimateData and shows the
 * items one at a time. Update counts each score up from 0 over COUNT_TIME seconds, and
 * SetEstimateData refreshes the score label and the grade sprite every frame. When the queue is
 * empty, the finish callback runs once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 엔딩 결과의 평가 한 줄: 설명, 평가명, 점수(올라가는 연출), 등급
public class NGEndingEstimate : MonoBehaviour
{
	const float COUNT_TIME = 1.0f;

	public UILabel uiLabelDescription;
	public UILabel uiLabelEstimate;
	public UILabel uiLabelScore;
	public UISprite uiSpriteGrade;
	public UIGrid uiGrid;

	Queue<EstimateData> queueData;
	EstimateData curData;
	Action onFinished;
	bool bNoMove;
	float fTime;

	/// <summary>
	/// Thresholds are inclusive: 900 and up is S, 700–899 A, 500–699 B, 300–499 C, anything lower
	/// (negatives included) D; 750 gives "A".
	/// </summary>
	public static string GetGrade(int score)
	{
		if (score >= 900) return "S";
		if (score >= 700) return "A";
		if (score >= 500) return "B";
		if (score >= 300) return "C";
		return "D";
	}

	public void SetDescription(string szText)
	{
		if (uiLabelDescription != null)
			uiLabelDescription.text = szText;
	}

	public void SetDescEstimate(string szText)
	{
		if (uiLabelEstimate != null)
			uiLabelEstimate.text = szText;
	}

	public void SetEstimateData(int score, eEstimateType type)
	{
		if (uiLabelScore != null)
			uiLabelScore.text = string.Format("{0:N0}", score);
		// The sprite name joins the grade letter and the numeric type, so Job (2) with 750 gives
		// "MUI_gradeA_2".
		if (uiSpriteGrade != null)
			uiSpriteGrade.spriteName = string.Format("MUI_grade{0}_{1}", GetGrade(score), (int)type);
	}

	// 점수를 0부터 올리며 보여주고, 끝나면 funcEnd
	public void AniEstimateData(Queue<EstimateData> data, Action funcEnd, bool bNoMoveEffect)
	{
		// The caller's queue is used directly and emptied as items are shown.
		queueData = data;
		onFinished = funcEnd;
		bNoMove = bNoMoveEffect;
		NextData();
	}

	void NextData()
	{
		if (queueData == null || queueData.Count == 0)
		{
			curData = null;
			// The callback is cleared before it runs, so it fires only once, and a callback that
			// starts a new animation keeps its own onFinished.
			Action end = onFinished;
			onFinished = null;
			if (end != null)
				end();
			return;
		}
		curData = queueData.Dequeue();
		SetDescEstimate(curData.szText);
		// With bNoMoveEffect the timer starts already full, so the final score shows at once and
		// the next Update moves on to the next item.
		fTime = bNoMove ? COUNT_TIME : 0f;
		SetEstimateData(bNoMove ? curData.nScore : 0, curData.eType);
	}

	void Update()
	{
		if (curData == null)
			return;
		fTime += Time.deltaTime;
		// Linear count-up: a score of 800 shows 400 after 0.5 s and stays at 800 once fTime
		// reaches COUNT_TIME.
		int score = (int)(curData.nScore * Mathf.Clamp01(fTime / COUNT_TIME));
		SetEstimateData(score, curData.eType);
		if (fTime >= COUNT_TIME)
			NextData();
	}

	public void ActiveInit()
	{
		queueData = null;
		curData = null;
		onFinished = null;
		SetDescEstimate(string.Empty);
		if (uiLabelScore != null)
			uiLabelScore.text = "0";
	}

	public void GridObjDel()
	{
		if (uiGrid == null)
			return;
		// Children are destroyed from the last index down so the loop walks every index; Destroy
		// takes effect at the end of the frame.
		for (int i = uiGrid.transform.childCount - 1; i >= 0; i--)
			Destroy(uiGrid.transform.GetChild(i).gameObject);
	}
}

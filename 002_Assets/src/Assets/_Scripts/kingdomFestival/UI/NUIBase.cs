using UnityEngine;
using System.Collections;

// 왕국축제 UI 공통: biPanel 을 보이고 감춘다. time > 0 이면 그 시간 뒤 자동으로 닫힌다.
public class NUIBase : MonoBehaviour
{
	public GameObject biPanel;

	float fCloseTime;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (fCloseTime > 0f)
		{
			fCloseTime -= Time.deltaTime;
			if (fCloseTime <= 0f)
				Show(false);
		}
	}

	public virtual void OnOpenEvent()
	{
	}

	public bool IsShow()
	{
		return biPanel.activeSelf;
	}

	public void Show(bool bShow)
	{
		Show(bShow, 0f);
	}

	public void Show(bool bShow, float time)
	{
		fCloseTime = bShow ? time : 0f;
		biPanel.SetActive(bShow);
		if (bShow)
			OnOpenEvent();
	}

	/// <summary> delay 초 뒤에 보이기/감추기 </summary>
	public void Show(bool bShow, float time, float delay)
	{
		if (delay <= 0f)
			Show(bShow, time);
		else
			StartCoroutine(DelayShow(bShow, time, delay));
	}

	IEnumerator DelayShow(bool bShow, float time, float delay)
	{
		yield return new WaitForSeconds(delay);
		Show(bShow, time);
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Empty colider 관련
/// 2014.02.22
/// </summary>
public class NGEmptyCollider : MonoBehaviour 
{
	public	UIEventListener		uiEventListener;
	[HideInInspector]
	public	List<GameObject>	activeList = new List<GameObject>();

	/// <summary>
	/// Set by SetCurrentAcviecUI. The first click after it is only forwarded to other UI and never
	/// closes anything.
	/// </summary>
	bool	bFirstClick;

	void Awake()
	{
		uiEventListener.onClick = OnClickCollider;
	}

	/// <summary>
	/// 2014.02.22
	/// </summary>
	/// <param name="go"></param>
	void OnClickCollider(GameObject go)
	{
		if(bFirstClick)
		{
			bFirstClick = false;
			bool bInUI = CheckLayerMCNGUI();
			return;
		}

		// 이거 하위에 클릭된게 있으면
		// 무시...
		// 없으면 자기 자신 끄기
		if(CheckLayerMCNGUI())return;

		if(activeList != null)
		{
			for(int i = 0; i < activeList.Count; ++i)
			{
				if(activeList[i])
				{
					activeList[i].SetActive(false);
				}
			}

			activeList.Clear();
		}

		gameObject.SetActive(false);
	}
	///<summary>
	/// 2014.03.28
	/// 레이캐스팅하면서 MCNGUI
	/// 레이어에 닿은것만 이벤트을 쏴준다...
	/// 한개가 검출되면 (자기 자신도 검출이 되기때문에 무시 한다.)
	/// 나머지 다른 UI에서 검출이 있으면 true
	/// </summary>
	/// <returns></returns>
	bool CheckLayerMCNGUI()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Uses Camera.main and only hits on the MCNGUI layer.
		var results = Physics.RaycastAll(ray, Mathf.Infinity, 1 << LayerMask.NameToLayer("MCNGUI"));

		if(results.Length > 1)
		{
			for(int i = 0; i < results.Length; ++i)
			{
				if(results[i].collider != null)
				{
					// Colliders whose names contain "Left" or "Right" do not get the forwarded
					// OnClick.
					if(!results[i].collider.name.Contains("Left"))
						if(!results[i].collider.name.Contains("Right"))
							results[i].collider.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Registers a popup to hide on the next outside click.
	/// </summary>
	public void SetCurrentAcviecUI(GameObject go)
	{
		activeList.Add(go);
		gameObject.SetActive(true);
		bFirstClick = true;
	}

	public void ClearCurrentActiveUI()
	{
		if(activeList != null)
		{
			for(int i = 0; i < activeList.Count; ++i)
			{
				if(activeList[i])
				{
					activeList[i].SetActive(false);
				}
			}

			activeList.Clear();
		}

		gameObject.SetActive(false);
	}
}

/*
 * Shows a choice of two games. Each button starts its game through the UIKFRanking on the same
 * object and then hides this panel, and opening the panel moves it to z -580.
 */
using UnityEngine;

public class UIGameChoice : NUIBase 
{
	public UIButton 		bt_Sesese;
	public UIButton		 	bt_PangPang;
	
	private UIKFRanking uiKFRanking;
	
	private float zSort = -580.0f;

	public override void Start()
	{
		base.Start();
		
		EventDelegate.Set(bt_Sesese.onClick, OnSesese);
		EventDelegate.Set(bt_PangPang.onClick, OnPangPang);
		
		uiKFRanking = GetComponent<UIKFRanking>();
		
		Show(false);
	}
	
	public override void OnOpenEvent()
	{
		biPanel.transform.localPosition = new Vector3(0, 0, zSort);
	}
	
	void OnSesese()
	{
		uiKFRanking.StartGame(eKFGAME.SESESE);
		Show(false);
	}
	
	void OnPangPang()
	{
		uiKFRanking.StartGame(eKFGAME.PANGPANG);
		Show(false);
	}
}

/*
 * Shows the given text at the world position of the button currently being clicked, with z set to
 * zSort, and hides on close.
 */
using UnityEngine;

public class UIKFToolTip : NUIBase
{		
	public	UIButton 		bt_Close;
	public 	UILabel			txt_ToolTip;

	private float zSort = -610f;

	public override void Start ()
	{
		base.Start ();
		EventDelegate.Set( bt_Close.onClick, OnClose);
		Show( false);
	}

	public override void OnOpenEvent()
	{
	}

	public void ShowToolTip( string _tooltip)
	{
		// UIButton.current is set only while a click is being handled, so this must be called from
		// that handler.
		Vector3 vBtPos = UIButton.current.transform.position;
		vBtPos.z = zSort;
		biPanel.transform.localPosition = vBtPos;

		txt_ToolTip.text = _tooltip;
		Show( true);
	}


	void OnClose()
	{
		Show( false);
	}

}

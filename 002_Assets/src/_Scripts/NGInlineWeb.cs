/*
 * Wraps an inline web view that shows the room-event page below a scaled title bar, and closes it
 * on the close button or Escape.
 */
using UnityEngine;

public class NGInlineWeb : MonoBehaviour 
{
	public UISprite		sprWebTitleBar;
	public UIEventListener	listenerWebBtnClose;
	public bool			bOpenWeb;

	public 	bool		bNew = true;// Homepage에서 열린 거인지 판단해서 이벤트창 유지 결정
	int		iBarHeight;

	void Awake() 
	{
		listenerWebBtnClose.onClick 	= OnClickWebBtnClose;
		SetInlineWebPos();
		bOpenWeb = false;
	}

	public void KeyDownEscape()
	{
		Show( false );
	}

	void OnClickWebBtnClose( GameObject go)
	{
		Show( false );
	}
	
	/// <summary>
	/// Converts the bar height from a 720-pixel-high layout to screen pixels, adding 0.99 before
	/// truncating so fractions round up: 50 at 1000 gives 69.4, which becomes 70.
	/// </summary>
	void SetInlineWebPos()
	{
		// 오브젝트의 해상도별 관계주의.
		iBarHeight = (int)((sprWebTitleBar.height*Screen.height)/720.0f+0.99f);
	}
	
	void OpenURLPage()
	{
		UIManager.Inst.InlineWebViewShow( URLData.urlRoomEvent, iBarHeight, 0, 0, 0 );
	}
	
	public void Show(bool bActive)
	{
		gameObject.SetActive(bActive);

		if( bActive )
		{
			bOpenWeb = true;
			OpenURLPage();
		}
		else
		{
			bNew = false;
			bOpenWeb = false;
			UIManager.Inst.InlineWebViewClose();
		}
	}
	/// <summary>
	/// Shows the panel, which opens the page, then opens the page again 0.2 s later.
	/// </summary>
	public void OnApplicationResume()
	{
		Show(true);
		Invoke("OpenURLPage", 0.2f);
	}
}

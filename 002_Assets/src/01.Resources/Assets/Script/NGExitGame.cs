/*
 * An exit-confirmation popup that pages through MEventPathImage.eventBanner10 with an "n / total"
 * counter. Next and Prev wrap around the list, and clicking the image opens the banner's link.
 * Exit saves and quits, while Cancel hides the popup.
 */
using UnityEngine;

public class NGExitGame : MonoBehaviour {

	public UITexture texImage;
	public UILabel labelNumber;

	private int nIndex;

	void Start () 
	{
		nIndex = 0;

		texImage.mainTexture = null;

		UpdateTexture();
		UIEventListener.Get(texImage.gameObject).onClick = funcLink;
	}

	void UpdateTexture()
	{
		if( MEventPathImage.eventBanner10.Count == 0 )
		{
			labelNumber.text = string.Empty;
			return;
		}

		// Clamping keeps the index valid if the banner list shrank since the last call.
		nIndex = Mathf.Clamp( nIndex, 0, MEventPathImage.eventBanner10.Count-1 );

		labelNumber.text = string.Format("{0} / {1}", nIndex+1, MEventPathImage.eventBanner10.Count );
		texImage.mainTexture = MEventPathImage.eventBanner10[ nIndex ].Image;
	}

	public void OnButton_Cancel()
	{
		KakaoManager.Instance.ADBrixStartSession();

		gameObject.SetActive( false );
	}

	public void OnButton_Exit()
	{
		MenuMgr.Save();
		Managers.ThreadKill();
		Application.Quit();
	}

	public void OnButton_Next()
	{
		// Wraps past the end: with 3 banners, index 2 becomes 3, which is greater than 2, so it
		// resets to 0.
		if( ++nIndex > MEventPathImage.eventBanner10.Count - 1 )
			nIndex = 0;

		UpdateTexture();
	}

	public void OnButton_Prev()
	{
		if( --nIndex < 0 )
			nIndex = MEventPathImage.eventBanner10.Count - 1;

		UpdateTexture();
	}

	void funcLink(GameObject obj)
	{
		if( MEventPathImage.eventBanner10[ nIndex ].popup.Link.ToLower().IndexOf("http://") == 0 )
		{
			URLData.OpenURL( eURLData.urlCustom, MEventPathImage.eventBanner10[ nIndex ].popup.Link );
		}
	}
}

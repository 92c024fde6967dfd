/*
 * Shows a dialog background texture chosen by name, and every path through the setter hands
 * control back with Managers.uiDialog.NextData.
 */
using UnityEngine;
using GameTableStruct;

/// <summary>
/// Dialog BG
/// 2014.03.07
/// </summary>
public class NGDialogBG : MonoBehaviour 
{
	public UITexture	textureBG;

	/// <summary>
	/// 2014.02.14 active
	/// </summary>
	/// <param name="bActive"></param>
	public void Show(bool bActive)
	{
		gameObject.SetActive(bActive);
	}

	string _textureName;
	public string textureName
	{
		get { return _textureName; }

		set
		{
			// An empty name hides the background. A new name loads asynchronously and advances
			// once loading answers, even if no texture came back. The same name just shows the
			// background again.
			if(string.IsNullOrEmpty(value))
			{
				Managers.uiDialog.NextData();
				gameObject.SetActive(false);
				return;
			}

			if(value.Equals(_textureName) == false)
			{
				_textureName = value;

				AssetBundleManager.ObjectLoader.LoadObject(value, (res, param) =>
				{
					Texture2D tex2d = res as Texture2D;
					if(tex2d != null)
					{
						textureBG.mainTexture = tex2d;
						gameObject.SetActive(true);
					}

					Managers.uiDialog.NextData();
				}, null);
			}
			else
			{
				gameObject.SetActive(true);
				Managers.uiDialog.NextData();
			}
		}
	}

	public void InitText()
	{
		_textureName = string.Empty;
		gameObject.SetActive(false);
	}

	void Awake()
	{
	}

	void OnEnable()
	{
	}
}

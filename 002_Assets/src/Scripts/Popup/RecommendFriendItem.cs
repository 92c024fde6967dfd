/*
 * Fills one recommended-friend row with name, grade, gender and a preference icon. It offers an
 * invite that is sent only after the user confirms a message box. Clicking the row moves a
 * highlight that is shared by all rows of this class.
 */
using UnityEngine;

public class RecommendFriendItem : MonoBehaviour
{
	/// <summary>
	/// Static per class, so this selection is separate from RankingItem's. Only one recommended row
	/// at a time keeps the selected sprite.
	/// </summary>
	static UIButton	btnSelectedItem = null;

	public UILabel		labelGrade;
	public UILabel		labelFamilyName;
	public UITexture	texImage;

	public UIEventListener	listenerItem;
	public UIEventListener	listenerFriendInvite;

	public UISprite		sprGender;
	public FriendData	friendData;

	UIButton btnBackground;
	string m_szKey;
	
	void Awake()
	{
		listenerItem.onClick = OnClickItem;
		listenerFriendInvite.onClick = OnClickFriendInvite;
		btnBackground = GetComponent<UIButton>();
	}
	
	void OnClickItem(GameObject o)
	{
		// Unlike the invite button, selecting a row plays no sound and opens nothing.
		if (btnSelectedItem != null)		// 이전 선택된 버튼 설정 원상복구
		{
			btnSelectedItem.normalSprite = "Mui_rankarea02";
		}
		
		btnSelectedItem = btnBackground;	// 현재 선택된 버튼을 btnSelectedItem으로 설정
		if (btnSelectedItem != null)		// 현재 선택된 버튼 설정
		{
			btnSelectedItem.normalSprite = "Mui_rankarea01";
		}
	}

	void OnClickFriendInvite(GameObject o)
	{
		Managers.Audio.PushButtonSnd();
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(20062), friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, OnResultInvite);
	}

	public void SetData(string szKey, FriendData fd)
	{
		m_szKey = szKey;
		friendData = fd;
		
		// Unlike RankingItem, the name uses the family name, not a rank.
		name = "Item " + friendData.familyName;
		
		// The placeholder stays when the preference table has no entry for byPrefer. Otherwise the
		// loaded icon replaces it, or the placeholder is set again if the load yields no Texture.
		texImage.mainTexture = KakaoManager.Instance.tempImg;
		
		labelFamilyName.text = friendData.familyName;
		labelGrade.text = friendData.szGrade;
		sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", friendData.bySex);
		
		GameTableStruct.PREFER_TABLE table = null;
		if (Managers.table.m_tbl_Prefer.TryGetValue(friendData.byPrefer, out table))
		{
			AssetBundleManager.ObjectLoader.LoadObject(table.szIcon + "_png", (LoadCompleted)( (param1, param2) => {
				Texture tex = param1 as Texture;
				
				if (tex != null)
				{
					texImage.mainTexture = tex;						
				}
				else
				{
					texImage.mainTexture = KakaoManager.Instance.tempImg;	
				}
			}),table.dwIndex);
		}		
	}

	void OnResultInvite(NGMessageBox.eMessageBoxType param)
	{
		if (param == NGMessageBox.eMessageBoxType.okey)
		{
			Managers.Packet.SendFriendInvite(friendData.szUserID, friendData.familyName);	
		}
	}
}

/*
 * Shows one pending friend invite in a list row and lets the player answer it. SetData stores the
 * invite and fills the name, grade, gender sprite and an icon taken from the prefer table.
 * Clicking the row highlights its background. Clicking the choice button opens a dialog, and its
 * callback reads the invite stored by SetData.
 */
using UnityEngine;

public class FriendInviteItem : MonoBehaviour
{
	public   UILabel labelGrade;
	public   UILabel labelFamilyName;
	public   UITexture texImage;
	public   UISprite sprGender;
	public   UISprite sprFriendType;
	public   UISprite sprBackground;
	public   UIEventListener listenerItem;
	public   UIEventListener listenerChoice;

	private revPck_FriendInviteList.FriendInviteInfo inviteInfo;
	/// <summary>
	/// Static, so every row shares one highlighted background: a click resets the previous row's
	/// sprite before marking this row's.
	/// </summary>
	private static UISprite sprSelectedItem;

	private void Awake()
	{
		listenerItem.onClick = OnClickItem;
		listenerChoice.onClick = OnClickChoice;
	}

	private void OnClickItem (GameObject o)
	{
		if (sprSelectedItem != null) {
			sprSelectedItem.spriteName = "Mui_rankarea02";
		}
		sprSelectedItem = sprBackground;
		if (sprSelectedItem != null) {
			sprSelectedItem.spriteName = "Mui_rankarea01";
		}
	}

	private void OnClickChoice (GameObject o)
	{
		Managers.Audio.PushButtonSnd ();
		NGMessageBox.Inst.Open ("", "친구 요청을 수락\n하시겠습니까?", delegate(NGMessageBox.eMessageBoxType param) {
			if (param == NGMessageBox.eMessageBoxType.okey) {
				// Okey sends 1; any other result, including the second button, sends 0 with the
				// same account and family name.
				PacketHandler.Instance.SendFriendAccept (1, inviteInfo.strAccount, inviteInfo.strFamilyName);
			} else {
				PacketHandler.Instance.SendFriendAccept (0, inviteInfo.strAccount, inviteInfo.strFamilyName);
			}
		}, NGMessageBox.eMessageBoxType.okeycancel, new string[2]
		{
			"수락",
			"거절"
		});
	}

	public void SetData (revPck_FriendInviteList.FriendInviteInfo info)
	{
		inviteInfo = info;
		labelFamilyName.text = info.strFamilyName;
		labelGrade.text = Managers.FriendsData.GetStringGrade (inviteInfo.familyGrade);
		// Gender is zero-padded to two digits, e.g. 1 gives MUI_rankfriend01.
		sprGender.spriteName = string.Format ("MUI_rankfriend{0:D2}", inviteInfo.gender);
		GameTableStruct.PREFER_TABLE value = null;
		// A prefer value missing from the table leaves texImage untouched.
		if (Managers.table.m_tbl_Prefer.TryGetValue ((int)inviteInfo.prefer, out value)) {
			// The load is asynchronous; the callback falls back to KakaoManager's tempImg when the
			// loaded object isn't a Texture.
			AssetBundleManager.ObjectLoader.LoadObject (value.szIcon + "_png", delegate (object param1, object param2) {
				Texture mainTexture = param1 as Texture;
				if (mainTexture != null) {
					texImage.mainTexture = mainTexture;
				} else {
					texImage.mainTexture = KakaoManager.Instance.tempImg;
				}
			}, value.dwIndex);
		}
	}
}

/*
 * Drives one row of a friend-invite list. SetData fills the labels, portrait and sprites from a
 * FriendData, and Awake wires the row and invite-button click handlers. A static field shared by
 * all rows keeps only the last clicked row highlighted. Pressing invite asks for confirmation and,
 * on OK, sends a message to the friend's user ID through KakaoManager.
 */
using UnityEngine;

public class InviteItem : MonoBehaviour
{
	/// <summary>
	/// Shared by every InviteItem, so clicking one row un-highlights whichever row was selected
	/// before it.
	/// </summary>
	private static UIButton btnSelectedItem;

	public UILabel labelGrade;

	public UILabel labelFamilyName;

	public UITexture texImage;

	public UISprite sprGender;

	public UISprite sprFamilyGrade;

	public UIEventListener listenerItem;

	public UIEventListener listenerFriendInvite;

	public UISprite sprBtnFriendInvite;

	public UIButton btnFriendInvite;

	private UIButton btnBackground;

	public FriendData friendData;

	private void Awake()
	{
		this.listenerItem.onClick = new UIEventListener.VoidDelegate(this.OnClickItem);
		this.listenerFriendInvite.onClick = new UIEventListener.VoidDelegate(this.OnClickFriendInvite);
		// Taken from this GameObject; if it has no UIButton the row can't be highlighted, and
		// OnClickItem only clears the old selection.
		this.btnBackground = base.GetComponent<UIButton>();
	}

	private void OnClickItem(GameObject o)
	{
		if (InviteItem.btnSelectedItem != null)
		{
			InviteItem.btnSelectedItem.normalSprite = "Mui_rankarea02";
		}
		InviteItem.btnSelectedItem = this.btnBackground;
		if (InviteItem.btnSelectedItem != null)
		{
			InviteItem.btnSelectedItem.normalSprite = "Mui_rankarea01";
		}
	}

	private void OnClickFriendInvite(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		// The message is sent only when the user picks OK; cancel just closes the box.
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15038), new object[]
		{
			this.friendData.familyName
		}), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
		{
			if (param == NGMessageBox.eMessageBoxType.okey)
			{
				KakaoManager.Instance.CallSendMessage(this.friendData.szUserID, StringDefine.Get(5), 0);
			}
		});
	}

	public void SetData(FriendData fd)
	{
		this.friendData = fd;
		base.gameObject.name = string.Format("Item {0}", this.friendData.familyName);
		// Uses the cached portrait if there is one; otherwise it shows the placeholder and swaps
		// in the image when the callback returns the user ID.
		if (KakaoManager.Instance.dicProfileImg.ContainsKey(this.friendData.szUserID))
		{
			this.texImage.mainTexture = KakaoManager.Instance.GetProfileImg(this.friendData.szUserID);
		}
		else
		{
			this.texImage.mainTexture = KakaoManager.Instance.tempImg;
			KakaoManager.Instance.GetProfileImg(this.friendData.szUserID, delegate(string param)
			{
				this.texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
			});
		}
		this.labelFamilyName.text = this.friendData.familyName;
		this.labelGrade.text = this.friendData.szGrade;
		// The grade is zero-padded to two digits, e.g. byGrade 3 gives MUI_markfamily03.
		this.sprFamilyGrade.spriteName = string.Format("MUI_markfamily{0:D2}", this.friendData.byGrade);
		this.sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", this.friendData.bySex);
		// fd.szUserID must be a key in dicUnInstallFriendData, or the indexer throws
		// KeyNotFoundException.
		if (!Managers.FriendsData.dicUnInstallFriendData[fd.szUserID].bInviteMsg)
		{
			this.sprBtnFriendInvite.spriteName = "MUI_friendbtn08";
		}
		else
		{
			this.sprBtnFriendInvite.spriteName = "MUI_friendbtn10";
		}
	}
}

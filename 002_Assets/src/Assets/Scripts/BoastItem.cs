/*
 * Fills one friend row of a boast list from a FriendData and, on click, highlights that row and
 * asks for confirmation before sending a boast message to that friend. SetData must run before any
 * click, because the click handler reads friendData and isMyData. The player's own row is drawn
 * selected and ignores clicks.
 */
using UnityEngine;

public class BoastItem : MonoBehaviour 
{
	public UILabel labelGrade;
	public UILabel labelFamilyName;
	public UITexture texImage;
	public UISprite sprBackground;
	public UISprite sprGender;
	public UISprite sprFamilyGrade;
    public UIEventListener listenerFriend;
	public FriendData friendData;

	/// <summary>
	/// Shared by every BoastItem instance. It holds the background of the row last clicked, which
	/// is reset to the unselected sprite when another row is clicked, so only one row looks
	/// selected at a time.
	/// </summary>
	static UISprite sprSelectedItem;

	bool isMyData = false;

	#region 자랑하기 아이템

	void Awake()
	{
		listenerFriend.onClick = OnClickFriend;
	}

	void OnClickFriend(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		if (isMyData)
		{
			return;
		}
		
		// 기존
		if (sprSelectedItem != null)
		{
			sprSelectedItem.spriteName = "Mui_rankarea02";
		}

		sprSelectedItem = this.sprBackground;

		if (sprSelectedItem != null)
		{
			sprSelectedItem.spriteName = "Mui_rankarea01";
		}

		NGMessageBox.Inst.Open(string.Empty, string.Format("카카오톡메시지로 친구에게 자랑합니다. {0}에게 보내시겠습니까?", friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, (NGMessageBox.eMessageBoxType param) => {
			if (Managers.Audio != null)	Managers.Audio.PushButtonSnd();
			if (param == NGMessageBox.eMessageBoxType.okey)
			{
				KakaoManager.Instance.CallSendMessage(friendData.szUserID, string.Format(StringDefine.Get(200205), Managers.FamilyData.szName), 8);
			}
		});
	}

	public void SetData(FriendData fd)
	{
		this.friendData = fd;

		isMyData = (Managers.FamilyData.Userid == friendData.szUserID);
		if (isMyData)
		{
			this.gameObject.name = "Item";
			sprBackground.spriteName = "Mui_rankarea01";
		}
		else
		{
			// The rank is zero-padded to seven digits so that names compare in rank order, e.g.
			// rank 42 gives "Item 0000042".
			this.gameObject.name = string.Format("Item {0:D7}", friendData.nTotalRank);
			sprBackground.spriteName = "Mui_rankarea02";
		}

		if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
		{
			texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
		}
		else
		{
			texImage.mainTexture = KakaoManager.Instance.tempImg;			
			// With no cached image, the placeholder shows now and the downloaded image replaces it
			// when the callback returns the user id.
			KakaoManager.Instance.GetProfileImg(friendData.szUserID, friendData.szImgUrl, (string param)=>
			{
				texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
			});
		}
		
		labelFamilyName.text = friendData.familyName;
		labelGrade.text = Managers.FriendsData.GetStringGrade(this.friendData.byGrade);

		sprFamilyGrade.spriteName = string.Format("MUI_markfamily{0:D2}", friendData.byGrade);
		
		sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", this.friendData.bySex);
	}
	#endregion
}

/*
 * Displays one friend row in the pet-help list and lets the player ask that friend for help.
 * SetData fills the grade, name, family-grade and gender widgets and the profile picture from a
 * FriendData. A click opens an OK/Cancel box; OK sends a pet-help request for the friend's user ID
 * and closes the list. Friends with friendType 1 get a different prompt, and they also receive a
 * chat message naming the player's family.
 */
using UnityEngine;


public class NGPetHelpItem : MonoBehaviour
{
	public UILabel uiLabelGrade;
	public UILabel uiLabelFamilyName;
	public UITexture uiTextureImage;
	public UISprite uiSpriteBackground;
	public UISprite uiSpriteGender;
	public UISprite uiSpriteFamilyGrade;
	
	public FriendData friendData;
	public UIEventListener listenerFriend;

	private void Awake()
	{
		if (listenerFriend)
			listenerFriend.onClick = OnClickFriend;
	}

	/// <summary>
	/// Does nothing until SetData has stored a friend; Cancel only plays the button sound.
	/// </summary>
	public void OnClickFriend(GameObject go)
	{
		if (friendData != null)
		{
            if(friendData.friendType == 1)
            {
                NGMessageBox.Inst.Open (string.Empty, string.Format (StringDefine.Get (1420), friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel,(NGMessageBox.eMessageBoxType param) =>
				{
					
					if (Managers.Audio  != null) Managers.Audio.PushButtonSnd();

					if (param == NGMessageBox.eMessageBoxType.okey) 
					{
						if (Managers.Packet != null)
                        {
							Managers.Packet.SendPetHelpRequest(friendData.szUserID);
                        }
                        // Only this branch sends a chat message to the friend; the other branch
                        // sends just the request packet.
                        KakaoManager.Instance.CallSendMessage(friendData.szUserID, string.Format(StringDefine.Get(1421),Managers.FamilyData.szName), 7);
						CloseList ();
					}
				});
			}
			else
			{
				NGMessageBox.Inst.Open (string.Empty, string.Format (StringDefine.Get (1422), friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, (NGMessageBox.eMessageBoxType param) =>
				{
					if (Managers.Audio  != null) Managers.Audio.PushButtonSnd();

					if (param == NGMessageBox.eMessageBoxType.okey) 
					{
						if (Managers.Packet != null)
						{
							Managers.Packet.SendPetHelpRequest(friendData.szUserID);
						}
						CloseList();
					}
				});
			}
		}
	}

	private void CloseList()
	{
		if (UIManager.Inst.ngPetHelpList != null)
			UIManager.Inst.ngPetHelpList.funcClose(gameObject);
	}

	public void SetData(FriendData fd)
	{
		// A null friend leaves the row unchanged, including any friend stored earlier.
		if (fd == null)
            return;

		friendData = fd;
        if (uiSpriteBackground)
        {
            uiSpriteBackground.spriteName = "Mui_rankarea02";
        }

        SetIcon();
        SetName();
        SetGrade();
        SetFamilyGrade();
		SetGender();
	}

	private void SetIcon()
	{
		// A cached profile image is used at once. Otherwise the placeholder tempImg is shown while
		// the image is fetched from szImgUrl.
		if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
		{
			if (uiTextureImage)
				uiTextureImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
		}
		else
		{
			if(uiTextureImage)
				uiTextureImage.mainTexture = KakaoManager.Instance.tempImg;
			
			KakaoManager.Instance.GetProfileImg(friendData.szUserID, friendData.szImgUrl, (string param) =>
			                                    {
				// The callback runs after the download, so it re-checks the texture and looks the
				// image up by the ID passed back.
				if (uiTextureImage)
					uiTextureImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
			});
		}
	}

	private void SetName()
	{
		if (uiLabelFamilyName)
			uiLabelFamilyName.text = friendData.familyName;
	}

	private void SetGrade()
	{
		if (uiLabelGrade)
			uiLabelGrade.text = Managers.FriendsData.GetStringGrade(friendData.byGrade);
	}

    private void SetFamilyGrade()
    {
        if (uiSpriteFamilyGrade)
            uiSpriteFamilyGrade.spriteName = string.Format("MUI_markfamily{0:D2}", friendData.byGrade);
    }
	
	private void SetGender()
	{
		if (uiSpriteGender)
			uiSpriteGender.spriteName = string.Format("MUI_rankfriend{0:D2}", friendData.bySex);
	}
}

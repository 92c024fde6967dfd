/*
 * Sets up and handles the menu shown while visiting a friend's room. Each time it is enabled, it
 * looks up the room owner's FriendData by account. It then checks by family name whether the owner
 * is among the app friends, and if so it swaps the invite button for the pester and gift buttons.
 * Button handlers play the click sound when audio exists, then open album, shop, guest book,
 * house, mail or pester screens, or send invite and visit packets.
 */
using UnityEngine;

public class NGFriendMenu : MonoBehaviour
{
	public GameObject goButtonAlbum;
	public GameObject goButtonGift;
	public GameObject goButtonGoHome;
	public GameObject goButtonGuestBook;
	public GameObject goButtonHouse;
	public GameObject goButtonInvite;
	public GameObject goButtonMessage;
	public GameObject goButtonPester;
	
	private bool bMyFriend = false;
	/// <summary>
	/// Null when the room owner's account is not in dicFriendData; gift then does nothing and
	/// pester opens nothing.
	/// </summary>
	private FriendData friendData = null;
	
	void OnEnable()
	{
		if (Managers.FriendRoomData == null || Managers.FriendRoomData.data.strAccount == null) return;
		
		if (Managers.FriendsData.dicFriendData.ContainsKey(Managers.FriendRoomData.data.strAccount))
		{
			friendData = Managers.FriendsData.dicFriendData[Managers.FriendRoomData.data.strAccount];
		}
		else
		{
			friendData = null;
		}
		
		bMyFriend = false;
		// Matches by display name against familyName, not by account.
		foreach (FriendData friend in Managers.FriendsData.dicAppFriendData.Values)
		{
			if(Managers.FriendRoomData.data.strName == friend.familyName)
			{
				//추천친구에 있는 친구를 방문한 경우.
				bMyFriend = true;
				break;
			}
		}
		
		if (bMyFriend)
		{
			goButtonInvite.SetActive(false);
			goButtonPester.SetActive(true);
			goButtonGift.SetActive(true);
		}
		else
		{
			goButtonInvite.SetActive(true);
			goButtonPester.SetActive(false);
			goButtonGift.SetActive(false);
		}		
	}
	
	void OnDisable()
	{
	}
	
	public void OnButtonAlbum()
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		
		UIManager.Inst.ngAlbum.Show(true);
	}	
	
	public void OnButtonGift()
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		if (friendData == null)
			return;

		// The shop reads these as the gift recipient; clearing its callbacks stops earlier close
		// or purchase handlers from running.
		Managers.FamilyData.szPresentAccount = friendData.szUserID;
		Managers.FamilyData.szPresentUserName = friendData.familyName;
		
		UIManager.Inst.ngShop.callbackShopClose = null;
		UIManager.Inst.ngShop.callbackStoreItemBuyUse = null;
		
		UIManager.Inst.ngShop.Show(NGShop.eShopTab.GiftRuby);
	}
	
	public void OnButtonGoHome()
	{
		// Without socket 1 connected the tap is ignored, including the click sound.
		if (Managers.Packet.ConnectedSocket(1) == false)
			return;

		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		
		if (UIManager.Inst.ngEmotion)
			UIManager.Inst.ngEmotion.InitAndHide();

		// Inside a house this changes zone and, if the owner is a known friend, reports the visit;
		// anywhere else the room data fades out.
		if (Managers.Procedure.CurrentStateType == typeof(GameHouse))// if in house
		{
            Managers.Procedure.ZoneChange(2, 0);
			if (friendData != null) 
			{
				Managers.Packet.sendFriendVisit(friendData.szUserID);
			}
		}
		else
		{
			Managers.FriendRoomData.StartFade(1);
		}
	}	
	
	public void OnButtonGuestBook()
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();	
		
		UIManager.Inst.LoadGuestBook(true);
	}	
	
	public void OnButtonHouse()
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		
		UIManager.Inst.ngHolyGround.Show(true);
	}
	
	private void LoadFriendRankHouse()
	{
		// Default scene when room data is missing or its rank has no house camera table row.
		string strLoadFriendHouse = "MyHouse_01";
		
		if (Managers.FriendRoomData.data != null)
		{
			{
				GameTableStruct.HOUSECAMERA_TABLE tblTemp = null;
				if (Managers.table.m_tbl_HouseCamera.TryGetValue((int)Managers.FriendRoomData.data.byFamilyRank, out tblTemp))
				{
					strLoadFriendHouse = tblTemp.szScene;
				}
			}
		}
		AssetBundleManager.Instance.LoadScene(strLoadFriendHouse);
	}	
	
	public void OnButtonInvite()
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		
		// The invite packet is sent only when the okey button is chosen.
		NGMessageBox.Inst.Open("", string.Format(StringDefine.Get(20062), Managers.FriendRoomData.data.strName), NGMessageBox.eMessageBoxType.okeycancel,
		(NGMessageBox.eMessageBoxType param) => {
			if (param == NGMessageBox.eMessageBoxType.okey) {
				Managers.Packet.SendFriendInvite(Managers.FriendRoomData.data.strAccount, Managers.FriendRoomData.data.strName);
			}
		});
	}

	public void OnButtonMessage()
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		UIManager.Inst.ngMailSend.Write(Managers.FriendRoomData.data.strName, Managers.FriendRoomData.data.strAccount, string.Empty);
	}
	
	public void OnButtonPester()
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		
		if (friendData != null)
		{
			UIManager.Inst.ngPester.SetData(friendData);
		}
	}
}

/*
 * Fills one guestbook entry from a PckGuestBookText and sends a delete request for it on click.
 * SetData decides who may delete, tints the background by the writer's relation to the owner,
 * formats the time and picks a profile image. The image comes from the cache, an emblem icon or a
 * later download. The delete request uses the dwID stored by SetData and targets either the
 * visited friend's account or the player's own.
 */
using UnityEngine;
using System;

public class VisitTextItem : MonoBehaviour 
{
	public UIEventListener listenerDelete;
	public UILabel labelVisitName;
	public UILabel labelVisitText;
	public UILabel labelWriteTime;
	public UITexture texImage;
	public UISprite sprVisitTextBG;		//슬쩍 콩콩
	public UISprite sprGender;
	public UISprite sprBestFriend;		//베스트 프랜드
	public FriendData friendData;
	public int dwID = 0;

	bool bProfileImgSet = false;
	
	void Awake()
	{
		listenerDelete.onClick = OnClickDelete;
	}

	void OnClickDelete(GameObject ob)
	{
		if (Managers.Audio != null)	Managers.Audio.PushButtonSnd();

		sendPck_GuestBookTextDelete body = new sendPck_GuestBookTextDelete();
		body.szTargetAccount = Managers.FriendRoomData.bIsFrienRoom ? Managers.FriendRoomData.szUserSid : Managers.FriendsData.myData.szUserID;
		body.byTargetAccountLen = (byte)Managers.StrLength(body.szTargetAccount);
		body.dwID = dwID;

		Managers.Packet.SendGuestBookTextDelete(body);
	}

	#region 방명록 아이템_*
	public void SetData(PckGuestBookText GBText, string szTargetUserID)
	{	
		bProfileImgSet = false;
		dwID = GBText.dwID;
		
		// Subtracting from a fixed number reverses the order, so newer entries get smaller names.
		// dwTime 200 gives "Item 2099999800", which sorts before "Item 2099999900" for dwTime 100.
		gameObject.name = string.Format("Item {0:D10}", 2100000000 - GBText.dwTime);
		
		// In a friend's room only the player's own entries can be deleted, while in the player's
		// own room every entry can.
		if (Managers.FriendRoomData.bIsFrienRoom)	//친구집 방명록은
		{							
			if (Managers.FriendsData.myData.szUserID == GBText.szWriterAccount)		//자기 글은 지운다.
			{
				listenerDelete.gameObject.SetActive(true);
			}
			else
			{	//타 친구 글은 지우지 못한다.
				listenerDelete.gameObject.SetActive(false);
			}
		}
		else
		{	//내방에 방명록은
			listenerDelete.gameObject.SetActive(true);
		}
				
		sprBestFriend.gameObject.SetActive(false);

		// A writer equal to szTargetUserID keeps white. Listed app friends of type 1 or 2 get the
		// teal tint, plus the mark if either best-friend flag is set. Other listed types leave the
		// colour unchanged, and unlisted writers get pale yellow.
		if (szTargetUserID == GBText.szWriterAccount)	//내가 쓴 글은 항상 기본 색
		{
			sprVisitTextBG.color = new Color(1f, 1f, 1f, 1f);
		}
		else if(Managers.FriendsData.dicAppFriendData.ContainsKey(GBText.szWriterAccount))	//내가 내 집 방명록 읽을   때 친구가 쓴 글이면 파스텔
		{
			friendData = Managers.FriendsData.dicAppFriendData[GBText.szWriterAccount];

			//앱 친구 // 카카오 친구
			if (friendData.friendType == 1 || friendData.friendType == 2)
			{
				sprVisitTextBG.color = new Color(0.38f, 0.83f, 0.75f, 1.0f);

				if (friendData.revBF || friendData.sendBF)
				{
					sprBestFriend.gameObject.SetActive(true);
				}
			}
		}
		else
		{	//앱 친구가 아니면 친구 색
			sprVisitTextBG.color = new Color(1f, 0.92f, 0.62f, 1f);
		}

		labelVisitName.text = GBText.szFamilyName;
		labelVisitText.text = GBText.szMessage;
		
		DateTime dt = new DateTime(1970, 1, 1, 9, 0, 0);
		// dwTime is read as seconds added to the fixed base dt, e.g. 3600 shows one hour after
		// that base.
		dt = dt.AddSeconds(GBText.dwTime);
		labelWriteTime.text = dt.ToString("yyyy.MM.dd HH:mm:ss");
		
		sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", GBText.bySex);

		if (Managers.FriendsData.myData.szUserID == GBText.szWriterAccount)
		{
			texImage.mainTexture = KakaoManager.Instance.GetProfileImg(GBText.szWriterAccount);
		}
		else if (KakaoManager.Instance.dicProfileImg.ContainsKey(GBText.szWriterAccount))
		{
			texImage.mainTexture = KakaoManager.Instance.GetProfileImg(GBText.szWriterAccount);
		}
		else
		{
			//친구 아니면 기본 이미지 칭호에 따라 변경.
			GameTableStruct.PREFER_TABLE preferTable = null;
			
			// The icon is looked up by the room data's byEmblem, and a failed load falls back to
			// the placeholder.
			if (Managers.table.m_tbl_Prefer.TryGetValue(Managers.FriendRoomData.data.byEmblem, out preferTable))
			{
				AssetBundleManager.ObjectLoader.LoadObject(preferTable.szIcon + "_png", delegate(object param1, object param2)
				{
					Texture tex = param1 as Texture;
					if (tex != null)
					{
						texImage.mainTexture = tex;
					}
					else
					{
						texImage.mainTexture = KakaoManager.Instance.tempImg;
					}
				}, preferTable.dwIndex);
			}
			else
			{				
				texImage.mainTexture = KakaoManager.Instance.tempImg;
				KakaoManager.Instance.GetProfileImg(GBText.szWriterAccount, (param) =>
				{		
					Texture2D profileImgWriter = KakaoManager.Instance.GetProfileImg(param);
					if (profileImgWriter != null)
					{
						texImage.mainTexture = profileImgWriter;
					}				
				});
			}
		}
	}
	#endregion
}

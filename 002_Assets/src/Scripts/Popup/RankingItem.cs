/*
 * Fills one ranking row from a FriendData: name, grade, gender, weekly score, rank mark and an
 * image. The image is either a preference icon or a profile picture, both of which can arrive
 * later through callbacks. Clicking another user's row highlights it through a selection shared by
 * all rows, then asks for confirmation before sending a visit request. SetRanking can later
 * replace the rank shown by SetData and rename the object to match.
 */
using UnityEngine;

public class RankingItem : MonoBehaviour
{
	/// <summary>
	/// Static, so every RankingItem shares it. Only the last clicked row keeps the selected sprite,
	/// and the previous one is restored.
	/// </summary>
	static UIButton	btnSelectedItem = null;
	
	
	public UILabel		labelRanking;
	public UILabel		labelGrade;
	public UILabel		labelFamilyName;
	public UILabel		labelXP;
	public UITexture	texImage;
	public UISprite		sprBackground;
	public UISprite		sprGender;
	public UISprite		sprRankingBG;
	public UISprite		sprFamilyGrade;
	
	public UIEventListener	listenerFriendRoom;
	
	
	private bool		isMyData = false;
	
	public bool			IsMyData	{ get { return isMyData; } }
	
	public FriendData	friendData;
	
	UIButton btnBackground;

	
	void Awake()
	{
		listenerFriendRoom.onClick = OnClickFriendRoom;
		// May be null when the object has no UIButton; OnClickFriendRoom checks for that before
		// changing sprites.
		btnBackground = GetComponent<UIButton>();
	}

	void OnClickFriendInvite(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(20062), friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, OnResultInvite);
	}

	void OnClickFriendRoom(GameObject o)
	{
		Managers.Audio.PushButtonSnd();
		// The player's own row plays the click sound but opens nothing.
		if (isMyData) return;
		
		if (btnSelectedItem != null)		// 이전 선택된 버튼 설정 원상복구
		{
			btnSelectedItem.normalSprite = "Mui_rankarea02";
		}
		
		btnSelectedItem = btnBackground;	// 현재 선택된 버튼을 btnSelectedItem으로 설정
		if (btnSelectedItem != null)		// 현재 선택된 버튼 설정
		{
			btnSelectedItem.normalSprite = "Mui_rankarea01";
		}
		
		// The visit itself waits for OnResultVisit, which acts only on the okay result.
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15000), friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, OnResultVisit);
	}

	public void SetData(FriendData fd)
	{
		friendData = fd;
		
		isMyData = (Managers.FamilyData.Userid == friendData.szUserID);
		if (isMyData)
		{
			// The own row is named plain "Item", and SetRanking relies on that to leave the name
			// unchanged.
			name = "Item";
			sprBackground.spriteName = "Mui_rankarea01";

		}
		else
		{
			// Seven-digit padding keeps string order of names the same as rank order: rank 12
			// gives "Item 0000012".
			name = string.Format("Item {0:D7}", friendData.nTotalRank);
			sprBackground.spriteName = "Mui_rankarea02";
		}
		
		// Stays 0 when the user is not in dicAppFriendData, which sends the row to the
		// profile-image branch.
		byte friendType = 0;
		FriendData tempFriend = null;
		if (Managers.FriendsData.dicAppFriendData.TryGetValue(friendData.szUserID, out tempFriend))
			friendType = tempFriend.friendType;

		// Type 2 shows a preference-table icon loaded asynchronously. A missing table entry or a
		// load that yields no Texture falls back to tempImg.
		if (friendType == 2)
		{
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
			else
			{
				texImage.mainTexture = KakaoManager.Instance.tempImg;
			}
		}
		else
		{
			if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
			{
				texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
			}
			else
			{
				// The placeholder shows until the download callback sets the texture from
				// GetProfileImg using the value it receives.
				texImage.mainTexture = KakaoManager.Instance.tempImg;	
				KakaoManager.Instance.GetProfileImg(friendData.szUserID, friendData.szImgUrl, (param) => {
					texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
				} );
			}
		}
		
		labelFamilyName.text = friendData.familyName;
		labelGrade.text = Managers.FriendsData.GetStringGrade(friendData.byGrade);
		sprFamilyGrade.spriteName = string.Format("MUI_markfamily{0:D2}", friendData.byGrade);
		sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", friendData.bySex);
		// N0 adds the current culture's group separators, for example 12345 as "12,345".
		labelXP.text = string.Format("{0:N0}", friendData.dwWeeklyScore);
		// Ranks below 4 use a numbered mark with no text, so rank 2 gives "MUI_f_rankmark02".
		// Every other rank uses mark 04 with the number as text.
		if (friendData.nTotalRank < 4)
		{
			sprRankingBG.spriteName = string.Format("MUI_f_rankmark{0:D2}", friendData.nTotalRank);
			labelRanking.text = null;
		}
		else
		{
			sprRankingBG.spriteName = "MUI_f_rankmark04";
			labelRanking.text = friendData.nTotalRank.ToString();
		}
	}

	public void SetRanking(int rank)
	{		
		// dwWeeklyScore is unsigned, so this matches only a score of exactly 0. Such rows show "-"
		// whatever their rank.
		if (friendData.dwWeeklyScore <= (uint)0)
		{
			sprRankingBG.spriteName = "MUI_f_rankmark04";
			labelRanking.text = "-";
		}
		else if (rank < 4)
		{
			sprRankingBG.spriteName = string.Format("MUI_f_rankmark{0:D2}", rank);
			labelRanking.text = null;
		}
		else
		{
			sprRankingBG.spriteName = "MUI_f_rankmark04";
			labelRanking.text = rank.ToString();
		}
		
		// Every row except the own row, named "Item", is renamed to match the new rank.
		if (string.Compare(gameObject.name, "Item") != 0)
			gameObject.name = string.Format("Item {0:D7}", rank);
	}

	void OnResultInvite(NGMessageBox.eMessageBoxType param)
	{
		if (param == NGMessageBox.eMessageBoxType.okey)
		{
			Managers.Packet.SendFriendInvite(friendData.szUserID, friendData.familyName);	
		}
	}

	void OnResultVisit(NGMessageBox.eMessageBoxType param)
	{
		if (param == NGMessageBox.eMessageBoxType.okey)
		{
			NGFriendInfo.szVisitButtonID = friendData.szUserID;
			Managers.Packet.sendFriendVisit(friendData.szUserID);
		}
	}
}

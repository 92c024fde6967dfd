/*
 * Runs the friend panel's two lists: the pending invites, capped in the label at 30, and the
 * location-based friend recommendations. It also keeps the server's GPS flag in step with the
 * device state. The invite list reads and writes the same dictionary held by Managers.FriendsData.
 * InviteAdd and InviteDel always change that data, but they touch the UI only after Start has
 * built it. The GPS handling looks at three things: the stored consent in PlayerPrefs
 * "GpsAgreement", the device check KakaoManager.Instance.CallGpsOnOff() == 1, and
 * Managers.FamilyData.GpsFlag. It then either starts GPSManager or sends flag 1 with
 * sendGpsLoad(2). The recommendation grid is rebuilt in full from a dictionary whenever it
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelRecommendFriend : MonoBehaviour {

	/// <summary>
	/// These values are matched against Managers.FamilyData.GpsFlag. Every sendGpsFlag call below
	/// uses the same numbers: 0 turns GPS on and 1 turns it off.
	/// </summary>
	private const byte GPS_ON = 0;
	private const byte GPS_OFF = 1;

	private const byte FRIEND_GPS = 1;
	private const byte FRIEND_ALL = 2;


	public UILabel			labelAcceptWait;
	public UIToggle			toggleGPS;

	public UIEventListener	listenerGPS;
	public UIEventListener	listenerSearch;

	public GameObject       inviteItemObj;			// 수락 대기 항목 Object
	public GameObject       recommendFriendItemObj;	// 친구 추천 항목 Object

	public UIScrollView		draggablePanelInvite;
	public UIScrollView		draggablePanelRecommend;

	public UIGrid           gridInvite;			    // 수락 대기 Grid
	public UIGrid           gridRecommendFriend;	// 친구 추천 Grid

	public UIInput			inputFind;

	/// <summary>
	/// After Awake this refers to the same dictionary as Managers.FriendsData.dicInviteData. Edits
	/// made through InviteAdd and InviteDel are therefore seen by InitInviteGrid.
	/// </summary>
	public Dictionary<string, revPck_FriendInviteList.FriendInviteInfo> dicInviteData;
	public Dictionary<string, FriendData> dicGpsUserData;

	/// <summary>
	/// Keyed by strAccount, the same key as dicInviteData. InviteDel uses it to find the row to
	/// destroy.
	/// </summary>
	private Dictionary<string, FriendInviteItem> inviteItemDic = new Dictionary<string, FriendInviteItem>();		// 수락 대기 리스트 Item
	public List<RecommendFriendItem> listItem = new List<RecommendFriendItem>();	// 친구 추천 리스트 Item

	/// <summary>
	/// Unity calls OnEnable before Start on the first activation. This flag keeps OnEnable from
	/// repeating Start's work, and keeps InviteAdd and InviteDel from touching grids that are not
	/// built yet.
	/// </summary>
	private bool isDoneStart = false;

	void Awake()
	{
		draggablePanelInvite.contentPivot = UIWidget.Pivot.Top;
		draggablePanelRecommend.contentPivot = UIWidget.Pivot.Top;

		listenerGPS.onClick		= OnClickGPS;
		listenerSearch.onClick	= OnClickSearch;

		dicInviteData		= Managers.FriendsData.dicInviteData;
	}

	private void Start()
	{
		InitInviteGrid();					// 수락 대기
		InitRecommendFriend();				// 친구 추천 リスト
		SetRecommendFriendGrid(Managers.FriendsData.dicGpsUserData);

		isDoneStart = true;
	}

	private void OnEnable()
	{
		if(!isDoneStart)
			return;
		
		// Consent plus device GPS on: if the flag is ON, send 0 and start GPS; otherwise only
		// sendGpsLoad(2). Without consent or without device GPS, a flag that is ON is first turned
		// off with 1, then sendGpsLoad(2) is sent.
		if(PlayerPrefs.GetString("GpsAgreement") == "true")
		{
			if(KakaoManager.Instance.CallGpsOnOff() == 1)
			{
				if(Managers.FamilyData.GpsFlag == GPS_ON)
				{
					Managers.Packet.sendGpsFlag(0);
					GPSManager.Instance.GpsStart();
				}
				else
				{
					Managers.Packet.sendGpsLoad(2);
				}
			}
			else
			{
				if(Managers.FamilyData.GpsFlag == GPS_ON)
					Managers.Packet.sendGpsFlag(1);
					
				Managers.Packet.sendGpsLoad(2);
			}
		}
		else
		{
			if(Managers.FamilyData.GpsFlag == GPS_ON)
				Managers.Packet.sendGpsFlag(1);

			Managers.Packet.sendGpsLoad(2);
		}

		// Rebuilds the invite rows on every re-enable, so invites added while the panel was hidden
		// appear.
		InitInviteGrid();					// 수락 대기
	}

	/// <summary>
	/// Runs only on Android and iOS when focus comes back. Unlike OnEnable it ignores GpsAgreement,
	/// and it sends flag 1 even when the flag is already off. It is not gated by isDoneStart.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus)
	{
		if(focusStatus) {
            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer) {
                if (Managers.FamilyData.GpsFlag == GPS_ON && KakaoManager.Instance.CallGpsOnOff() == 1) {
                    Managers.Packet.sendGpsFlag(0);
                    GPSManager.Instance.GpsStart();
                } else {
                    Managers.Packet.sendGpsFlag(1);
                    Managers.Packet.sendGpsLoad(2);
                }
            }
        }
	}

	public void InviteAdd(revPck_FriendInviteList.FriendInviteInfo info)
	{
		// An account that is already pending is ignored, so a duplicate can never reach
		// inviteItemDic.Add.
		if(Managers.FriendsData.dicInviteData.ContainsKey(info.strAccount))
			return;

		// Stored before the isDoneStart check, so an invite that arrives before Start still
		// appears when InitInviteGrid runs.
		Managers.FriendsData.dicInviteData.Add(info.strAccount, info);

		if(!isDoneStart)
			return;

		GameObject _gridInvite = gridInvite.gameObject;
		GameObject _inviteItemObj = NGUITools.AddChild(_gridInvite, inviteItemObj);

		FriendInviteItem item = _inviteItemObj.GetComponent<FriendInviteItem>();
		item.SetData(info);
		inviteItemDic.Add(info.strAccount, item);
		
		// Activated after AddChild and SetData, as InitInviteGrid also does.
		_inviteItemObj.SetActive(true);
		
		gridInvite.repositionNow = true;
		draggablePanelInvite.ResetPosition();

		labelAcceptWait.text = string.Format("수락 대기 {0}/30", Managers.FriendsData.dicInviteData.Count);
	}

	public void InviteDel(string account)
	{
		// The data is removed even before Start. The row is destroyed only if the grid exists and
		// has an entry for this account.
		if(Managers.FriendsData.dicInviteData.ContainsKey(account))
			Managers.FriendsData.dicInviteData.Remove(account);

		if(!isDoneStart)
			return;

		if(!inviteItemDic.ContainsKey(account))
			return;

		Destroy(inviteItemDic[account].gameObject);
		inviteItemDic.Remove(account);

		labelAcceptWait.text = string.Format("수락 대기 {0}/30", Managers.FriendsData.dicInviteData.Count);

		gridInvite.repositionNow = true;
		draggablePanelInvite.ResetPosition();
	}

	private void InitInviteGrid()
	{
		// Destroys every existing row first, so calling this again replaces the rows instead of
		// adding duplicates.
		foreach(KeyValuePair<string, FriendInviteItem> item in inviteItemDic)
		{
			Destroy(item.Value.gameObject);
		}
		inviteItemDic.Clear();

		GameObject _gridInvite = gridInvite.gameObject;

		foreach(KeyValuePair<string, revPck_FriendInviteList.FriendInviteInfo> item in dicInviteData)
		{
			GameObject _inviteItemObj = NGUITools.AddChild(_gridInvite, inviteItemObj);
			FriendInviteItem script = _inviteItemObj.GetComponent<FriendInviteItem>();

			script.SetData(item.Value);
			inviteItemDic.Add(item.Value.strAccount, script);
			_inviteItemObj.SetActive(true);
		}

		gridInvite.repositionNow = true;
		draggablePanelInvite.ResetPosition();

		// Counts the dictionary entries, not the rows created.
		labelAcceptWait.text = string.Format("수락 대기 {0}/30", dicInviteData.Count);
	}

	//==============================================
	//
	//	친구 추천 List
	//
	//==============================================
	private void InitRecommendFriend()
	{
		// On Android and iOS the server flag is brought into line with consent and device state. A
		// flag that is OFF is sent as 1 again, followed by sendGpsLoad(2).
		if(Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(Managers.FamilyData.GpsFlag == GPS_ON)
			{
				if (PlayerPrefs.GetString("GpsAgreement") == "true" && KakaoManager.Instance.CallGpsOnOff() == 1)
				{
					Managers.Packet.sendGpsFlag(0);
					GPSManager.Instance.GpsStart();
				}
				else
				{
					Managers.Packet.sendGpsFlag(1);
					Managers.Packet.sendGpsLoad(2);
				}
			}
			else
			{
				Managers.Packet.sendGpsFlag(1);
				Managers.Packet.sendGpsLoad(2);
			}
		}
		else
		{
			// On other platforms only the toggle is set: any flag value other than GPS_OFF shows
			// as on.
			toggleGPS.value = (Managers.FamilyData.GpsFlag != GPS_OFF) ? true : false;
		}
	}

	public void OnChangeGPS()
	{
	}

	private void OnClickGPS(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// On Android and iOS, without stored consent, only the sound plays. With consent but
		// device GPS off, CallCheckGps is called instead of the confirm box.
		if(Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(PlayerPrefs.GetString("GpsAgreement") == "true")
			{
				if(KakaoManager.Instance.CallGpsOnOff() == 1)
				{
					if(Managers.FamilyData.GpsFlag == GPS_OFF)
					{
						// The callback ignores param, so any close of the okey box applies the
						// switch.
						NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20066), NGMessageBox.eMessageBoxType.okey, param =>
						                       {
						                       Managers.Packet.sendGpsFlag(0);
						                       GPSManager.Instance.GpsStart();
						                       }
						                       );
					}
					else
					{
						NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20067), NGMessageBox.eMessageBoxType.okey, param =>
						                       {
						                       Managers.Packet.sendGpsFlag(1);
						                       Managers.Packet.sendGpsLoad(2);
						                       }
						                       );
					}
				}
				else
				{
					KakaoManager.Instance.CallCheckGps();
				}
			}
		}
		else
		{
			// On other platforms the consent and device checks are skipped and the confirm box
			// opens at once.
			if(Managers.FamilyData.GpsFlag == GPS_OFF)
			{
				NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20066), NGMessageBox.eMessageBoxType.okey, param =>
				                       {
				                       Managers.Packet.sendGpsFlag(0);
				                       GPSManager.Instance.GpsStart();
				                       }
				                       );
			}
			else
			{
				NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20067), NGMessageBox.eMessageBoxType.okey, param =>
				                       {
				                       Managers.Packet.sendGpsFlag(1);
				                       Managers.Packet.sendGpsLoad(2);
				                       }
				                       );
			}
		}
	}

	private void OnClickSearch(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// Empty input sends nothing. The field is cleared only after a search is sent.
		if(inputFind.value.Length > 0)
		{
			Managers.Packet.SendGpsFindFriend(inputFind.value);
			inputFind.value = string.Empty;
		}
	}

	public void SetRecommendFriendGrid(Dictionary<string, FriendData> fd)
	{
		// Destroys the old rows before building new ones, so each call replaces the whole list.
		foreach(RecommendFriendItem item in listItem)
		{
			Destroy(item.gameObject);
		}
		
		listItem.Clear();

		// Stores the caller's dictionary itself. Later edits to it show up only on the next
		// rebuild.
		dicGpsUserData = fd;

		GameObject _gridRecommendFriend = gridRecommendFriend.gameObject;

		foreach(KeyValuePair<string, FriendData> item in dicGpsUserData)
		{
			FriendData data = item.Value;

			GameObject _recommendFriendItem = NGUITools.AddChild(_gridRecommendFriend, recommendFriendItemObj);
			
			RecommendFriendItem script = _recommendFriendItem.GetComponent<RecommendFriendItem>();
			// The dictionary key is passed along with the data so that the row can identify itself
			// later.
			script.SetData(item.Key, data);
			
			listItem.Add(script);
			
			_recommendFriendItem.SetActive(true);
		}

		gridRecommendFriend.repositionNow = true;
		draggablePanelRecommend.ResetPosition();
	}

	/// <summary>
	/// The entry is removed from Managers.FriendsData.dicGpsUserData and the grid is rebuilt from
	/// it. A key that is not present changes nothing.
	/// </summary>
	public void DelRecommendFriendItem(string szkey)
	{
		if(Managers.FriendsData.dicGpsUserData.ContainsKey(szkey))
		{
			bool b = Managers.FriendsData.dicGpsUserData.Remove(szkey);
		    
			UpdateRecommendFriendList();
		}
	}

	//==============================================
	//
	//	친구 추천 List
	//
	//==============================================
	public void UpdateRecommendFriendList()
	{
		// While this object is inactive the rows are left as they are. OnEnable does not rebuild
		// them.
		if(!gameObject.activeSelf)
		{
			return;
		}

		SetRecommendFriendGrid(Managers.FriendsData.dicGpsUserData);
	}
}

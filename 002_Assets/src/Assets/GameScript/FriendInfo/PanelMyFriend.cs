/*
 * Builds and maintains the sorted friend list shown in a reusable scrolling grid, filtered by
 * showType. InitFriendGrid runs from Start and can be called again from outside; it rebuilds
 * appFriendList from Managers.FriendsData. The grid then pulls rows from that list through the
 * callbacks wired in Awake, so index i of appFriendList backs grid cell i. UpdateFriend,
 * DeleteFriend and SendTiaraResult patch the list in place and refresh a cell only when the grid
 * has already created it.
 */
using System.Collections.Generic;
using UnityEngine;

/*---------------------------------------------------------------------------------------*/
public class PanelMyFriend : MonoBehaviour
{	
	public enum eShowType
	{
		All,
		Game,
		Kakao,
	}	
	/// <summary>
	/// The filter is read only when InitFriendGrid or UpdateFriend runs, so after changing it
	/// InitFriendGrid must be called for it to take effect.
	/// </summary>
	public eShowType showType = eShowType.All;

	/// <summary>
	/// Rows in display order; after InitFriendGrid, index 0 is the player's own entry.
	/// </summary>
	private List<FriendData>		appFriendList = new List<FriendData>();
	
	public UIGridReuse				myFriendGrid;
	public UIScrollView				draggablePanelFriend;

	
/*---------------------------------------------------------------------------------------*/
	private void Awake()
	{
		draggablePanelFriend.contentPivot = UIWidget.Pivot.Top;

		// Setup Grid Reuse Events
		myFriendGrid.onCheckValidItem = OnCheckValidItem;
		// OnInside fills a cell with appFriendList[idx] when the grid shows that index, and
		// OnCheckValidItem keeps the grid within 0..Count-1.
		myFriendGrid.onInsideGrid     = OnInside;
		myFriendGrid.onOutsideGrid    = OnOutside;
	}
/*---------------------------------------------------------------------------------------*/
	bool OnCheckValidItem(int idx)
	{
		if(idx < 0 || idx > appFriendList.Count-1)
			return false;
		
		return true;		
	}
/*---------------------------------------------------------------------------------------*/
	void OnInside(int idx)
	{
		if(idx < 0 || idx > appFriendList.Count-1)
			return;
		
		// Slots in itemList can be null, so only cells that exist get data.
		if(myFriendGrid.itemList[idx] != null)
		{
			myFriendGrid.itemList[idx].GetComponent<FriendItem>().SetData(appFriendList[idx]);
		}
	}
/*---------------------------------------------------------------------------------------*/
	void OnOutside(int idx)
	{
		if(idx < 0 || idx > appFriendList.Count-1)
			return;
	}
/*---------------------------------------------------------------------------------------*/
	void Start ()
	{
		InitFriendGrid();
	}
/*---------------------------------------------------------------------------------------*/
	public void InitFriendGrid()
	{
		appFriendList.Clear();
		// No case handles All, so with All no friends are copied and the list holds only the
		// player's own entry inserted below.
		switch(showType)
		{
		case eShowType.Game:
			foreach(KeyValuePair<string, FriendData> pair in Managers.FriendsData.dicAppFriendData)
			{
				// Game takes friendType 2 and Kakao takes friendType 1; rows with any other type
				// are never listed.
				if(pair.Value.friendType == 2)
				{
					appFriendList.Add(pair.Value);
				}
			}
			break;
		case eShowType.Kakao:
			foreach(KeyValuePair<string, FriendData> pair in Managers.FriendsData.dicAppFriendData)
			{
				if(pair.Value.friendType == 1)
				{
					appFriendList.Add(pair.Value);
				}
			}
			break;
		}
		// The sort mode is read from the parent friend info panel: 0 sorts by familyName
		// ascending, and any other value sorts by dwLastPlayTime.
		if(UIManager.Inst.ngFriendInfo.panelFriendInfo.friendSorting == 0)
		{	// 이름 정렬
			appFriendList.Sort(delegate(FriendData f1, FriendData f2) { return 
				f1.familyName.CompareTo(f2.familyName); });
		}
		else
		{	// 접속 시간순 정렬
			appFriendList.Sort(delegate(FriendData f1, FriendData f2) { return 
				f1.dwLastPlayTime.CompareTo(f2.dwLastPlayTime); });
			// An ascending sort followed by Reverse puts the largest dwLastPlayTime first, e.g.
			// 300, 200, 100.
			appFriendList.Reverse();
		}

		// The player is inserted after sorting, so the player's row stays on top whatever the sort
		// mode.
		appFriendList.Insert(0, Managers.FriendsData.myData);

		// GM프린세스를 바로 밑에 두기
		if(showType == eShowType.Game)
		{
			// Only the first entry with exactly this family name is moved, to index 1 directly
			// under the player; if there is none, the order is unchanged.
			FriendData data = appFriendList.Find(delegate(FriendData item) {
				if(string.Compare("GM프린세스", item.familyName) == 0)
				   return true;
				return false;});
			if(data != null)
			{
				bool result = appFriendList.Remove(data);
				appFriendList.Insert(1, data);
			}
		}
		
		// The rebuilt list is handed to the grid starting from index 0, the same call DeleteFriend
		// makes with the removed index.
		myFriendGrid.DeleteUpdate(0);
	}
/*---------------------------------------------------------------------------------------*/
	public void UpdateFriend(FriendData friendData)
	{
		// The update is accepted only if it matches the current filter (Game with type 2, Kakao
		// with type 1) or is the player's own entry. Anything else returns here, including every
		// update while showType is All unless it is the player's own.
		if(showType != eShowType.Game || friendData.friendType != 2)
		{
			if(showType != eShowType.Kakao || friendData.friendType != 1)
			{
				if(Managers.FamilyData.Userid != friendData.szUserID)
				{
					return;
				}
			}
		}
		int index = appFriendList.FindIndex(fd => fd.szUserID == friendData.szUserID);
		if(index >= 0)
		{
			// Existing rows are replaced in place without re-sorting, so the order from the last
			// InitFriendGrid is kept.
			appFriendList[index] = friendData;
		
			// 그리드에 생성된 놈
			if(index < myFriendGrid.itemList.Count && myFriendGrid.itemList[index] != null)
			{
				myFriendGrid.itemList[index].GetComponent<FriendItem>().SetData(appFriendList[index]);
			}
		}
		else
		{
			// An unknown friend is appended unsorted at the end, and no cell is refreshed here;
			// the row shows once the grid asks for that index.
			appFriendList.Add(friendData);
		}
	}
/*---------------------------------------------------------------------------------------*/
	public void DeleteFriend(string account)
	{
		int index = appFriendList.FindIndex(fd => fd.szUserID == account);
		if(index >= 0)
		{
			// The row is removed before DeleteUpdate so the grid and its callbacks see the shorter
			// list. The matching itemList slot is then dropped so cell indices stay aligned with
			// appFriendList.
			appFriendList.RemoveAt(index);
		
			myFriendGrid.DeleteUpdate(index);
			if(index < myFriendGrid.itemList.Count)
			{
				myFriendGrid.itemList.RemoveAt(index);
			}
			myFriendGrid.bForceUpdate = true;
		}
	}
/*---------------------------------------------------------------------------------------*/	
	public void SendTiaraResult(revPck_Tiara data)
	{
		int index = appFriendList.FindIndex(fd => fd.szUserID == data.strAccount);
		// Results for accounts that are not in this list are ignored.
		if(index < 0)
		{
			return;
		}
		
		// 그리드에 생성된 놈
		if(index < myFriendGrid.itemList.Count && myFriendGrid.itemList[index] != null)
		{
			// A created cell handles the result itself; otherwise the FriendData row is updated
			// directly so the state shows when its cell is built later.
			myFriendGrid.itemList[index].GetComponent<FriendItem>().SendTiaraResult(data);
		}
		else
		{
			FriendData fd = appFriendList[index];
			fd.bSendTiara = true;
			fd.dwSendTiaraTime = KakaoManager.GetInitRemainTime();
				
			// byResult 1 keeps the sent state and sends a message formatted with the player's
			// name. Result 10 sets the tiara flag to 1 both here and in Managers.FriendsData and
			// shows a box with the friend's name. Any other value clears the sent state and shows
			// a generic box.
			if(data.byResult == 1)
			{
				fd.bSendTiara = true;
				fd.dwSendTiaraTime = KakaoManager.GetInitRemainTime();

				KakaoManager.Instance.CallSendMessage(data.strAccount
					, string.Format(StringDefine.Get(15036), Managers.FamilyData.szName)
					, 5);										
			}
			else if(data.byResult == 10)
			{
				fd.byTiaraFlag = 1;
				NGMessageBox.Inst.Open(string.Empty,
					string.Format(StringDefine.Get(15017), fd.familyName),
					NGMessageBox.eMessageBoxType.okey,
					null);
				Managers.FriendsData.setTiaraFlag(data.strAccount, 1);
			}
			else
			{
				fd.bSendTiara = false;
				fd.dwSendTiaraTime = 0;
				NGMessageBox.Inst.Open(string.Empty,
					StringDefine.Get(15018),
					NGMessageBox.eMessageBoxType.okey,
					null);				
			}			
		}	// end if(myFriendGrid.itemList[index] != null)
	}
}

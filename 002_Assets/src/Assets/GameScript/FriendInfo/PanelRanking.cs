/*
 * Runs a ranking screen with two tabs: an overall ranking fetched from the server page by page,
 * and a friend ranking built locally from friend data. Selecting the overall tab, or dragging past
 * either end of its list, sends a range request and records it in reqStart/reqEnd.
 * InitRankingAllGrid receives the returned rows, rebuilds the items and uses reqStart to set the
 * shown window. The friend tab ranks the player and all friends by weekly score and feeds a
 * reusable grid through the callbacks wired in Awake; it is rebuilt on Start and on every later
 * enable.
 */
using UnityEngine;
using System.Collections.Generic;
/*---------------------------------------------------------------------------------------*/
public class PanelRanking : MonoBehaviour
{
	/// <summary>
	/// Set once Start has run, so OnEnable rebuilds the friend ranking only on re-enables; on the
	/// first activation OnEnable runs before Start.
	/// </summary>
	private bool isStart = false;
	
	public UIToggle					toggleRankingAll;
	public UIToggle					toggleRankingFriend;
	public GameObject				panelRankingAllObj;
	public GameObject				panelRankingFriendObj;
	public GameObject				rankingAllItemObj;
	public GameObject				rankingFriendItemObj;
	public UIGrid					rankingAllGrid;
	public UIGridReuse	            rankingFriendGrid;	
	public UIScrollView				dragRankingAll;
	public UIScrollView				dragRankingFriend;
	public UIEventListener	        listenerMyRanking;
	public UILabel		            labelRefreshRemainDay;
	
	public UIToggle[] toggleRank = new UIToggle[2]; 
	
	/// <summary>
	/// The current overall window holds the first and last shown rank with a page size of 20;
	/// rankingAllEnd 0 means nothing has been loaded yet.
	/// </summary>
	private int						rankingAllStart = 1;
	private int						rankingAllCount = 20;
	private int						rankingAllEnd = 0;
	/// <summary>
	/// Range of the last request; InitRankingAllGrid reads reqStart, so it must be set before the
	/// response rows arrive.
	/// </summary>
	private int						reqStart = 0;
	private int						reqEnd = 0;
	private Dictionary<string, RankingItem> 	rankingAllItemDic = new Dictionary<string, RankingItem>();
	private List<FriendData> 		rankingFriendItemList = new List<FriendData>();
	private List<int>				friendRankingList = new List<int>();
	private Dictionary<string, FriendData> dicRankingAllData;
	private Dictionary<string, FriendData> dicRankingFriendData;
	
	private RankingItem					myItemAll;
	private RankingItem					myItemFriend;
	/// <summary>
	/// The friend branch of OnClickMyRanking does nothing while this is null.
	/// </summary>
	private Transform					myItemFriendTrans = null;
/*---------------------------------------------------------------------------------------*/
	public int SortByName(RankingItem a, RankingItem b)
	{
    	// Compares GameObject names, which InitRankingAllGrid pads to seven rank digits.
    	return string.Compare(a.name, b.name);
	}
/*---------------------------------------------------------------------------------------*/
	public int SortByWeeklyScore(RankingItem a, RankingItem b)
	{
       	// The arguments are swapped so higher weekly scores sort first.
       	return b.friendData.dwWeeklyScore.CompareTo(a.friendData.dwWeeklyScore);
	}
/*---------------------------------------------------------------------------------------*/
	public int SortByWeeklyScore(FriendData a, FriendData b)
	{
       	return b.dwWeeklyScore.CompareTo(a.dwWeeklyScore);
	}
/*---------------------------------------------------------------------------------------*/
	private void Awake()
	{
		dragRankingAll.contentPivot   = UIWidget.Pivot.Top;
		dragRankingFriend.contentPivot = UIWidget.Pivot.Top;
		toggleRankingAll.onChange.Add(new EventDelegate(OnChangeRankingAll));
		toggleRankingFriend.onChange.Add(new EventDelegate(OnChangeRankingFriend));

		// Stores a reference to the manager's dictionary rather than a copy, so each
		// InitRankingFriendGrid sees the current friends.
		dicRankingFriendData = Managers.FriendsData.dicAppFriendData;

		dragRankingAll.onDragFinished = OnDragFinishedRankingAll;
		dragRankingFriend.onDragFinished = OnDragFinishedRankingFriend;

		if(listenerMyRanking != null)
		{
			listenerMyRanking.onClick = OnClickMyRanking;
		}
		
		rankingFriendGrid.onCheckValidItem = OnCheckValidItem;
		rankingFriendGrid.onInsideGrid     = OnInside;
		rankingFriendGrid.onOutsideGrid    = OnOutside;		
	}
/*---------------------------------------------------------------------------------------*/
	private void Start ()
	{
		InitRankingFriendGrid();
		isStart = true;
	}
/*---------------------------------------------------------------------------------------*/	
	void OnEnable()
	{
		if(isStart)
		{
			InitRankingFriendGrid();
		}
	}
/*---------------------------------------------------------------------------------------*/
	public void OnChangeRankingAll()
	{
		if(UIToggle.current.value)
		{
			panelRankingAllObj.SetActive(true);
			panelRankingFriendObj.SetActive(false);

			// Requests the player's own entry plus ranks rankingAllStart through
			// rankingAllStart+19, e.g. 1..20 on first open.
			PacketHandler.Instance.SendReqTotalMyinfo();
			PacketHandler.Instance.SendReqTotalUserInfo(rankingAllStart, rankingAllStart+rankingAllCount-1);
			reqStart = rankingAllStart;
			reqEnd   = rankingAllStart+rankingAllCount;			
		}
	}
/*---------------------------------------------------------------------------------------*/
	public void OnChangeRankingFriend()
	{
		if(UIToggle.current.value)
		{
			panelRankingAllObj.SetActive(false);
			panelRankingFriendObj.SetActive(true);
		}
	}
/*---------------------------------------------------------------------------------------*/
	private void OnDragFinishedRankingAll()
    {
		Bounds bb = dragRankingAll.bounds;
        Vector3 panelPos = dragRankingAll.panel.CalculateConstrainOffset(bb.min, bb.max);
		int Threshold = 180;
		// Fewer items need less overshoot to trigger a page: 90 for one item, 150 for two and 180
		// otherwise.
		switch(rankingAllGrid.transform.childCount)
		{
		case 1: Threshold =  90; break;
		case 2: Threshold = 150; break;
		default: Threshold = 180; break;
		}
		// Overshoot beyond +Threshold asks for the preceding page; overshoot beyond -Threshold
		// asks for the following one, which stops at rank 1000000.
		if(panelPos.y > Threshold)
		{
			// The preceding page is clamped to start at 1: rankingAllStart 41 gives 21..40, while
			// 11 or 1 gives 1..20.
			reqStart = Mathf.Min(Mathf.Max(1, rankingAllStart-(rankingAllCount)), Mathf.Max(rankingAllCount, rankingAllStart-1));
			reqEnd   = Mathf.Max(Mathf.Max(1, rankingAllStart-(rankingAllCount)), Mathf.Max(rankingAllCount, rankingAllStart-1));
			PacketHandler.Instance.SendReqTotalUserInfo(reqStart, reqEnd);
		}
		else if(panelPos.y < -Threshold && rankingAllEnd < 1000000)
		{
			// The next page follows the last loaded rank, e.g. rankingAllEnd 20 gives 21..40, and
			// its end never exceeds 1000000.
			reqStart = rankingAllEnd+1;
			reqEnd   = Mathf.Min(rankingAllEnd+(rankingAllCount), 1000000);
			PacketHandler.Instance.SendReqTotalUserInfo(reqStart, reqEnd);
		}
    }
/*---------------------------------------------------------------------------------------*/
	private void OnDragFinishedRankingFriend()
    {
	}
/*---------------------------------------------------------------------------------------*/	
	private void OnClickMyRanking(GameObject o)
	{
		if(toggleRankingAll.value)
		{
			// A rank outside 1..1000000 sends no request.
			if(Managers.FriendsData.myData.nTotalRank < 1 ||
				Managers.FriendsData.myData.nTotalRank > 1000000)
			{
				return;
			}
			reqStart = Managers.FriendsData.myData.nTotalRank;
			reqEnd   = Managers.FriendsData.myData.nTotalRank + rankingAllCount;
			PacketHandler.Instance.SendReqTotalUserInfo(reqStart, reqEnd);
		}
		else
		{
			if(myItemFriendTrans == null)
				return;
			
			UIPanel panel = dragRankingFriend.GetComponent<UIPanel>();
			// The target offset brings the player's item into view relative to the grid position,
			// shifted by one cell size. Any axis the scroll view cannot move keeps its current
			// coordinate, and SpringPanel animates the panel there with strength 6.
			Vector3 offset = -panel.cachedTransform.InverseTransformPoint(myItemFriendTrans.position);
			offset += rankingFriendGrid.transform.localPosition 
              		- new Vector3(rankingFriendGrid.cellWidth, rankingFriendGrid.cellHeight, 0f);
			
			if (!dragRankingFriend.canMoveHorizontally) offset.x = panel.cachedTransform.localPosition.x;
			if (!dragRankingFriend.canMoveVertically) offset.y = panel.cachedTransform.localPosition.y;
			
			SpringPanel.Begin(panel.cachedGameObject, offset, 6f);
		}
	}
/*---------------------------------------------------------------------------------------*/
	public void InitRankingAllGrid(List<FriendData> dataList)
	{
		// An empty response returns early and leaves the current items and window untouched.
		if(dataList.Count < 1)
			return;
		// Destroy All ranking items
		foreach (KeyValuePair<string, RankingItem> item in rankingAllItemDic)
		{
			Destroy(item.Value.gameObject);
		}
		
		rankingAllItemDic.Clear();
		
		GameObject rankingGrid = rankingAllGrid.gameObject;			
			
		for(int i=0; i<dataList.Count; i++)
		{
			FriendData rankingFriendData = dataList[i];
			GameObject rankingItem       = NGUITools.AddChild(rankingGrid, rankingAllItemObj);
			RankingItem ri               = rankingItem.GetComponent<RankingItem>();
			ri.SetData(rankingFriendData);
			// Names are zero-padded to seven digits so name order matches rank order, e.g. rank 42
			// becomes Item 0000042.
			ri.name = string.Format("Item {0:D7}", rankingFriendData.nTotalRank);
			// Dictionary.Add throws if the same szUserID appears twice in one response.
			rankingAllItemDic.Add(rankingFriendData.szUserID, ri);
			rankingItem.SetActive(true);
		}
		// The window is taken from the request, e.g. reqStart 21 with 20 rows gives 21..40.
		rankingAllStart = reqStart;
		rankingAllEnd   = reqStart + dataList.Count - 1;
		rankingAllGrid.repositionNow = true;
		dragRankingAll.ResetPosition();
	}
/*---------------------------------------------------------------------------------------*/
	private void InitRankingFriendGrid()
	{
		rankingFriendItemList.Clear();
		// The player is ranked together with the friends, which come from the shared dictionary
		// before sorting.
		rankingFriendItemList.Add(Managers.FriendsData.myData);
		foreach (KeyValuePair<string, FriendData> item in dicRankingFriendData)
		{
			rankingFriendItemList.Add(item.Value);
		}

		// 주간점수로 랭킹 정렬
		rankingFriendItemList.Sort(SortByWeeklyScore);

		friendRankingList.Clear();
		int rank = 1;
		// Equal scores share a rank and the next lower score takes the next number, so scores 100,
		// 100, 90 get ranks 1, 1, 2. friendRankingList stays index-aligned with
		// rankingFriendItemList.
		for(int i=0; i<rankingFriendItemList.Count; i++)
		{
			if(i>0)
			{
				if(rankingFriendItemList[i].dwWeeklyScore < 		// 점수가 다를 경우 랭킹 증가
					rankingFriendItemList[i-1].dwWeeklyScore)
				{
					friendRankingList.Add(++rank);
				}
				else
				{													// 두명 이상 동순위 존재
					friendRankingList.Add(rank);
				}
			}
			else
			{
				friendRankingList.Add(rank);
			}
		}
		// The grid is told the row count and then pulls each row through OnInside.
		rankingFriendGrid.SetMaxItemCount(friendRankingList.Count);
		// Shows e.g. D-3 when rankRefreshRemainDay is 3.
		labelRefreshRemainDay.text = string.Format("D-{0}", Managers.FriendsData.rankRefreshRemainDay.ToString());
	}
/*---------------------------------------------------------------------------------------*/
	bool OnCheckValidItem(int idx)
	{
		if(idx < 0 || idx > rankingFriendItemList.Count-1)
			return false;
		
		return true;		
	}
/*---------------------------------------------------------------------------------------*/
	void OnInside(int idx)
	{
		if(idx < 0 || idx > rankingFriendItemList.Count-1)
			return;
		
		if(rankingFriendGrid.itemList[idx] != null)
		{
			// Data and rank come from the two parallel lists at the same index.
			RankingItem myItem = rankingFriendGrid.itemList[idx].GetComponent<RankingItem>();
			myItem.SetData(rankingFriendItemList[idx]);
			myItem.SetRanking(friendRankingList[idx]);
		}
	}
/*---------------------------------------------------------------------------------------*/
	void OnOutside(int idx)
	{
		if(idx < 0 || idx > rankingFriendItemList.Count-1)
			return;
	}
/*---------------------------------------------------------------------------------------*/
	public void ChangeToggle()
	{
		// Turns the first toggle off and the second on.
		toggleRank[0].value = false;
		toggleRank[1].value = true;
	}	
}

/*
 * Builds, ranks and lays out the Kingdom Festival score items that are active children of the
 * scroll controller. The item list is built once, until bMakeSortList is set, and later sorts
 * reuse it. Each sort orders the items by score for a type, gives tied scores a shared rank and
 * sets SortIndex. The grid is then repositioned on the next frame and OnCompleteSortEvent receives
 * the player's rank. When sort events are enabled and the player's own entry has moved up, a swap
 * animation runs first. It passes the entry past each overtaken item in turn, chaining one tween's
 * onFinished to the next step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class UIKFRankingSorter : MonoBehaviour
{
	/// <summary>
	/// Nothing in this class sets it back to false, so children added after the first build are not
	/// picked up.
	/// </summary>
	private bool bMakeSortList = false;
	private List<KFScoreItem> lstSorting;
	/// <summary>
	/// Items the player's entry overtook. MoveRankUp uses them from the end of the list back to the
	/// start.
	/// </summary>
	private List<KFScoreItem> LstWinFriendItem;
	public enum eSortType
	{
		SUM = 0,
		PANGPANG,
		SESESE,
		SCORE
	};
	private eSortType sortType = eSortType.SUM;

	public KFScoreItem myItem = null;

	public bool bAbleSortEvent = false;
	public delegate void CompleteSortEvent( int rank);
	public CompleteSortEvent OnCompleteSortEvent;

	/// <summary>
	/// The player's entry is pushed 50 units along x during the rank-up animation and moved back in
	/// EndWait.
	/// </summary>
	private Vector3          offSetVector = new Vector3( 50.0f, 0.0f, 0.0f);
	public UIScrollControler uiScrollControler;
	public bool              bSortJump = false;
	public CameraMove        cameraMove;


	#region Sort
	int SortByName( KFScoreItem a, KFScoreItem b)
	{
		return string.Compare( a.name, b.name);
	}
	int SortByWeeklyScore( KFScoreItem a, KFScoreItem b)
	{
		return b.friendData.dwWeeklyScore.CompareTo( a.friendData.dwWeeklyScore);
	}
	int SortByType( KFScoreItem a, KFScoreItem b)
	{
		return b.GetScore_B( sortType).CompareTo( a.GetScore_B( sortType));
	}
	/// <summary>
	/// Sorts by descending score because b is compared with a (50 comes before 30). Equal scores
	/// fall back to ascending family name.
	/// </summary>
	int SortBy_TypeScore_UserID( KFScoreItem a, KFScoreItem b)
	{
		int result = 0;

		int tA = b.GetScore( sortType);
		int tB = a.GetScore( sortType);
		result = tA.CompareTo( tB);
		if( result == 0)
			result = string.Compare( a.GetFamilyName(), b.GetFamilyName());

		return result;
	}
	/// <summary>
	/// Sorts by descending ranking number, with ties ordered by family name.
	/// </summary>
	int SortBy_Rank_UserID( KFScoreItem a, KFScoreItem b)
	{
		int result = 0;

		result = b.ranking.CompareTo( a.ranking);
		
		if( result == 0)
			result = string.Compare( a.GetFamilyName(), b.GetFamilyName());
		return result;
	}
	#endregion

	void Start()
	{
	}
	#region 
	public List<KFScoreItem> GetSortList()
	{
		return lstSorting;
	}
	/// <summary>
	/// Counts only entries whose SUM score is above zero. It needs the list to be built already.
	/// </summary>
	public int GetFriendRecorderCount()
	{
		int result = 0;
		for( int i = 0; i < lstSorting.Count; i++)
		{
			if( lstSorting[i].GetScore( eSortType.SUM) > 0)
				result++;
		}
		return result;
	}
	/// <summary>
	/// Reuses the existing list. myItem is not cleared, so it keeps its old value when no entry has
	/// bMyGirl set.
	/// </summary>
	public void MakeSortList_Total()
	{
		if( lstSorting == null)
		{
			lstSorting = new List<KFScoreItem>();
		}
		else
			lstSorting.Clear();

		Transform table = uiScrollControler.transform;
		for(int i = 0; i < table.childCount; i++)
		{
			Transform scoreItem = table.GetChild(i);
			if( scoreItem != null)
			{
				if( scoreItem.gameObject.activeSelf)
				{
					KFScoreItem item = scoreItem.GetComponent<KFScoreItem>();
					if( item == null)
						continue;
					lstSorting.Add( item);

					if( item.bMyGirl)
						myItem = item;
				}
			}
		}

		bMakeSortList = true;
	}
	/// <summary>
	/// Widgets in the player's own row with depth 8 or less get 8 added (3 becomes 11), which lifts
	/// them above the NGUI rows next to them.
	/// </summary>
	public void MakeSortList_Friends()
	{
		LstWinFriendItem = new List<KFScoreItem>();

		lstSorting = new List<KFScoreItem>();

		Transform table = uiScrollControler.transform;
		for(int i = 0; i < table.childCount; i++)
		{
			Transform scoreItem = table.GetChild(i);
			if( scoreItem != null)
			{
				if( scoreItem.gameObject.activeSelf)
				{
					KFScoreItem item = scoreItem.GetComponent<KFScoreItem>();
					if( item == null)
						continue;
					lstSorting.Add( item);
					if ( Managers.FamilyData.Userid == item.friendData.szUserID)
					{
						myItem = item;
						UIWidget[] uiWidgets = scoreItem.GetComponentsInChildren<UIWidget>();
						foreach (UIWidget uiWidget in uiWidgets)
						{
							if( uiWidget.depth <= 8)
								uiWidget.depth += 8;
						}
					}
				}
			}
		}
		bMakeSortList = true;
	}
	/// <summary>
	/// An own entry whose score field is 0 is always placed first. Other entries follow the same
	/// descending-score, then name, order as SortBy_TypeScore_UserID.
	/// </summary>
	int SortTotalRank( KFScoreItem a, KFScoreItem b)
	{
		if( a.bMyGirl)
		{
			if( a.score == 0)
				return -1;
		}

		if( b.bMyGirl)
		{
			if( b.score == 0)
				return 1;
		}
		
		int result = 0;
		int tA = b.GetScore( sortType);
		int tB = a.GetScore( sortType);
		result = tA.CompareTo( tB);
		if( result == 0)
			result = string.Compare( a.GetFamilyName(), b.GetFamilyName());

		return result;
	}
	public void SortTotalScore()
	{
		if( !bMakeSortList)
			MakeSortList_Total();

		if( lstSorting.Count < 1)
			return ;

		sortType = eSortType.SCORE;
		lstSorting.Sort( SortBy_TypeScore_UserID);
		
		// Ranks are offset by startTotalRanking. With start 1 and scores 90, 90, 70, the ranks are
		// 1, 1 and 3.
		int start = Managers.kingdomFestival.startTotalRanking;

		for( int i = 0 ; i < lstSorting.Count ; i++)
		{
			int tScore = lstSorting[i].GetScore(sortType);
			if( i > 0)
			{
				if( tScore == lstSorting[i-1].GetScore(sortType))
					lstSorting[i].SetRanking( lstSorting[i-1].ranking, tScore);
				else
					lstSorting[i].SetRanking( start+i, tScore);
			}
			else
				lstSorting[i].SetRanking( start+i, tScore);
		}

		lstSorting.Sort( SortTotalRank);
		
		for( int i = 0; i < lstSorting.Count ; i++)
			lstSorting[i].SortIndex = i;

		StartCoroutine( Reposition());
	}
	/// <summary>
	/// Re-sorts the list without recalculating rankings.
	/// </summary>
	public void SortLastTotalScore()
	{
		if( !bMakeSortList)
			MakeSortList_Total();

		if( lstSorting.Count < 1)
			return ;

		sortType = eSortType.SCORE;
		lstSorting.Sort( SortTotalRank);

		for( int i = 0; i < lstSorting.Count ; i++)
			lstSorting[i].SortIndex = i;

		StartCoroutine( Reposition());
	}




	public void Sort( eSortType _sortType)
	{
		Sort( _sortType, 1, 0);
	}
	/// <summary>
	/// oldSortIndex is the player's earlier list position. The one-argument overload passes 0, so
	/// the animation branch never runs for it.
	/// </summary>
	public void Sort( eSortType _sortType, int oldMyRank, int oldSortIndex)
	{
		bSortJump = false;
		sortType = _sortType;

		if( !bMakeSortList)
			MakeSortList_Friends();

		lstSorting.Sort( SortBy_TypeScore_UserID);

		int start = 1;
		for( int i = 0 ; i < lstSorting.Count ; i++)
		{
			lstSorting[i].SetType( sortType);
			int tScore = lstSorting[i].GetScore(sortType);
			if( i > 0)
			{
				if( tScore == lstSorting[i-1].GetScore(sortType))
					lstSorting[i].SetRanking( lstSorting[i-1].ranking, tScore);
				else
					lstSorting[i].SetRanking( start+i, tScore);
			}
			else
				lstSorting[i].SetRanking( start+i, tScore);
			
			lstSorting[i].SortIndex = i;
		}

		// Without an own entry, nothing is repositioned and no completion event is raised.
		if( myItem == null)
			return;

		if( !bAbleSortEvent || oldSortIndex <= myItem.SortIndex)
		{
			StartCoroutine( Reposition());
			return;
		}

		LstWinFriendItem.Clear();

		// Example: old index 5, new index 2 gives winCount 3. The items at 3, 4 and 5 move to 2, 3
		// and 4, and the player's index returns to 5, so the layout starts in the old order.
		int winCount = oldSortIndex - myItem.SortIndex;
		int deltaProgress = myItem.SortIndex+1;
		for( int i = 0 ; i < winCount ; i ++)
		{
			int         nextProgress = deltaProgress + i;
			// Stops if there are fewer items after the player's entry than winCount.
			if( nextProgress >= lstSorting.Count)
				break;
			
			lstSorting[nextProgress].SortIndex = myItem.SortIndex;
			myItem.SortIndex++;
			LstWinFriendItem.Add( lstSorting[nextProgress]);
		}
		if( LstWinFriendItem.Count > 0)
		{
			bSortJump = true;
			// Lays out the pre-animation order right away, without the EndSort callback.
			uiScrollControler.Reposition();
			StartCoroutine( StartRanking1());
		}
		else
			StartCoroutine( Reposition());
	}
	IEnumerator Reposition()
	{
		yield return null;
		// Runs one frame late. EndSort is the callback whether the controller uses a grid or a
		// table.
		uiScrollControler.Reposition(new UIGrid.OnReposition( EndSort), new UITable.OnReposition( EndSort));
	}
	IEnumerator StartRanking1()
	{
		if( cameraMove)
		{
			// The camera follows the player's entry while the animation runs.
			cameraMove.SetTarget( myItem.transform, lstSorting.Count);
		}
		yield return null;
		yield return null;

		myItem.transform.localPosition += offSetVector;

		yield return new WaitForSeconds( 0.5f);

		StartRanking();
	}
	
	/// <summary>
	/// Each swap tween calls this again when it finishes, until no overtaken items are left.
	/// </summary>
	void StartRanking()
	{
		if( LstWinFriendItem != null)
		if( LstWinFriendItem.Count > 0)
		{
			MoveRankUp();
			return;
		}

		StartCoroutine( EndWait());
	}

	IEnumerator EndWait()
	{
		yield return new WaitForSeconds( 0.5f);
		myItem.transform.localPosition -= offSetVector;

		ClaySoundManager.Inst.Play( "KFRankup2");
		EndSort();
	}

	/// <summary>
	/// The last item in the list is the one now placed directly above the player's entry. The two
	/// swap places over 0.1 seconds. The player's entry keeps its x offset, and the other item gets
	/// the unshifted position.
	/// </summary>
	void MoveRankUp()
	{
		KFScoreItem loser = null;
		loser = LstWinFriendItem[LstWinFriendItem.Count-1];

		bool removeB = LstWinFriendItem.Remove( loser);
		var tweenPos = TweenPosition.Begin( myItem.gameObject, 0.1f, loser.transform.localPosition + offSetVector);
		EventDelegate.Set( tweenPos.onFinished, StartRanking);
		var tweenPos2 = TweenPosition.Begin( loser.gameObject, 0.1f, myItem.transform.localPosition - offSetVector);
		ClaySoundManager.Inst.Play( "KFRankup");
	}

	/// <summary>
	/// Reports -1 when there is no own entry.
	/// </summary>
	void EndSort()
	{
		if( cameraMove)
			cameraMove.target = null;
		
		if( OnCompleteSortEvent != null)
		{
			if( myItem != null)
				OnCompleteSortEvent( myItem.ranking);
			else
				OnCompleteSortEvent( -1);
		}
	}
	#endregion

	public void CheckProfile()
	{
		for( int i = 0; i < lstSorting.Count ; i++)
			lstSorting[i].CheckProfileImage();
	}
}

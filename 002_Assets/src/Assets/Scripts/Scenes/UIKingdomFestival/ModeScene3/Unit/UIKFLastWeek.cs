/*
 * Shows last week's total ranking list, loaded from the server in windows of ranks around the
 * player's own rank and extended by five ranks each time the list is dragged past an end. After
 * the first reply it sends the reward claim for last week's ranks, sets the reward message and
 * loads a character texture by asset name, which it releases on close or destroy. Tab callbacks
 * switch between the total list and the three KFRankManager views. Each request first sets
 * Managers.kingdomFestival.OnRecv_GameLastTotalRank, so the reply goes to either the initial or
 * the appending handler.
 */
using System.Collections.Generic;
using UnityEngine;

/*
	유저의 지난 주 랭킹, 점수를 가지고 있음.
*/
public class UIKFLastWeek : NUIBase 
{
	/// <summary>
	/// Number of ranks added on each side of the window per request.
	/// </summary>
	const int ADDLASTRANKCOUNT = 5;
	
	public UIToggle 		Tab2;						// 종합 
	public UIScrollControler 	totalRanking;
	public UIScrollView 	totalScrollView;
	public UIPanel 			totalPanal;
	public UIKFRankingSorter	totalSorter;
	public UITexture		texture_RewardChar;
	public UILabel			txt_RewardMessage;

    /// <summary>
    /// Lowest and highest rank received so far; drag requests extend beyond these bounds.
    /// </summary>
    int         nTotalRankingMin;
    int         nTotalRankingMax;

	
	public KFRankManager	kfRankSum;
	public KFRankManager	kfRankPangPang;
	public KFRankManager	kfRankSesese;
	
	

    /// <summary>
    /// Includes the "_png" suffix once loaded, so ClearTexture releases the same key that
    /// LoadObject used.
    /// </summary>
    string          strTextureName = string.Empty;		// 외부에서 로드된 텍스쳐 이름
    public override void Start()
    {
        base.Start();
		
		totalScrollView.onDragFinished = OnDragLastTotal;
		
		Show(false);
    }

    public override void Update()
    {
        base.Update();
		
    }
	
	public override void OnOpenEvent()
	{
		biPanel.transform.localPosition = new Vector3(0, 0, -100);
		
		// Players ranked 1–5, or reported as 0, get ranks 1–10. Rank 20 gets 15–25.
		if(Managers.FriendsData.myData.dwKF_LastTotalRank < 6)
		{
			nTotalRankingMin = 1;
			nTotalRankingMax = 10;
		}
		else
		{
			nTotalRankingMin = (int)Managers.FriendsData.myData.dwKF_LastTotalRank - ADDLASTRANKCOUNT;
			nTotalRankingMax = (int)Managers.FriendsData.myData.dwKF_LastTotalRank + ADDLASTRANKCOUNT;
		}
		
		Managers.kingdomFestival.OnRecv_GameLastTotalRank = recv_LastTotalRank;
		Managers.kingdomFestival.Send_KFGameLastTotalRank(nTotalRankingMin, nTotalRankingMax);
		
		// The dialog is hidden again in recv_LastTotalRank.
		EtceteraAndroid.showProgressDialog(string.Empty, string.Empty);
	}
	
	void OnDragLastTotal()
	{
		Bounds bounds = totalScrollView.bounds;
		// Offset the panel needs to pull the content back into view; beyond ±100 on y it is
		// treated as an over-drag past one end.
		Vector3 vWorldPosition = totalPanal.CalculateConstrainOffset(bounds.min, bounds.max);
		
		if(vWorldPosition.y > 100.0f)
		{
			// Example: min 15 asks for 10–14. Min 3 clamps to 1 and asks for 1–2. Min 1 clamps to
			// 1, which is not below the min, so no request is sent.
			int nMinRank = nTotalRankingMin - ADDLASTRANKCOUNT;
			if(nMinRank < 1)
				nMinRank = 1;
				
			if(nMinRank < nTotalRankingMin)
			{
				Managers.kingdomFestival.OnRecv_GameLastTotalRank = recv_AddLastTotalRank;
				Managers.kingdomFestival.Send_KFGameLastTotalRank(nMinRank, nTotalRankingMin - 1);
			}
		}
		else if(vWorldPosition.y < -100.0f)
		{
			int nMaxRank = nTotalRankingMax + ADDLASTRANKCOUNT;
			if(nMaxRank > nTotalRankingMax)
			{
				Managers.kingdomFestival.OnRecv_GameLastTotalRank = recv_AddLastTotalRank;
				Managers.kingdomFestival.Send_KFGameLastTotalRank(nTotalRankingMax + 1, nMaxRank);
			}
		}
	}
	
	/// <summary>
	/// Expects the reply ordered by rank, so its first and last entries can widen the window. An
	/// empty reply changes nothing.
	/// </summary>
	public void recv_AddLastTotalRank(revPck_KFGameTotalRank recv)
	{
		int nPackCount = recv.KFTotalRankingList.Count;
		
		if(nPackCount <= 0)
			return;
		
		if(nTotalRankingMin > recv.KFTotalRankingList[0].dwRealRank )
		{
			nTotalRankingMin = (int)recv.KFTotalRankingList[0].dwRealRank;
		}
		if(nTotalRankingMax < recv.KFTotalRankingList[nPackCount - 1].dwRealRank )
		{
			nTotalRankingMax = (int)recv.KFTotalRankingList[nPackCount - 1].dwRealRank ;
		}

    	totalRanking.MakeLastTotalRanking(recv);
		totalSorter.MakeSortList_Total();
		// Clearing the callback keeps the re-sort after appending from running CompleteSortTotal
		// and moving the view.
		totalSorter.OnCompleteSortEvent = null;
		totalSorter.SortLastTotalScore();
	}
	
	public void recv_LastTotalRank(revPck_KFGameTotalRank recv)
	{
		EtceteraAndroid.hideProgressDialog();
		
		int nPackCount = recv.KFTotalRankingList.Count;
		
		// With an empty reply the requested window is kept. The reward claim and the tab switch
		// still run.
		if(nPackCount > 0)
		{
			nTotalRankingMin = (int)recv.KFTotalRankingList[0].dwRealRank;
			nTotalRankingMax = (int)recv.KFTotalRankingList[nPackCount - 1].dwRealRank;
			
			// InitializeRanking
			totalRanking.MakeLastTotalRanking(recv);
			
			// Sort
			totalSorter.MakeSortList_Total();
		}
		
		// Sending last reward info.
		SendLastRewardInfo();
    	Tab2.value = true;
	}

    public void OnTotal()
    {
		// Toggle callbacks fire on both on and off; only the tab being switched on acts. The same
		// holds for the other tab handlers.
		if(UIToggle.current.value == false)
			return;
			
		kfRankSum.gameObject.SetActive(false);
		kfRankPangPang.gameObject.SetActive(false);
		kfRankSesese.gameObject.SetActive(false);
		totalRanking.transform.parent.gameObject.SetActive(true);
		
		ClaySoundManager.Inst.Play("click");
		
		totalSorter.OnCompleteSortEvent = CompleteSortTotal;
		totalSorter.SortLastTotalScore();
	}
	
	void CompleteSortTotal(int rank)
	{
		if(totalSorter.myItem != null)
		{
			SetTopMyItem(totalSorter);
		}
	}
	
	public void OnGameAll()
	{
		if(UIToggle.current.value == false)
			return;

		kfRankSum.gameObject.SetActive(true);
		kfRankPangPang.gameObject.SetActive(false);
		kfRankSesese.gameObject.SetActive(false);
		totalRanking.transform.parent.gameObject.SetActive(false);
	
		ClaySoundManager.Inst.Play("click");
	}
	
	public void OnGame1()
	{
		if(UIToggle.current.value == false)
			return;
			
		totalRanking.transform.parent.gameObject.SetActive(false);
		kfRankSum.gameObject.SetActive(false);
		kfRankPangPang.gameObject.SetActive(true);
		kfRankSesese.gameObject.SetActive(false);
		ClaySoundManager.Inst.Play("click");
	}
	
	public void OnGame2()
	{
		if(UIToggle.current.value == false)
			return;
			
		kfRankSum.gameObject.SetActive(false);
		kfRankPangPang.gameObject.SetActive(false);
		kfRankSesese.gameObject.SetActive(true);
		totalRanking.transform.parent.gameObject.SetActive(false);
	
		ClaySoundManager.Inst.Play("click");
	}
	
	/// <summary>
	/// With more than four rows, if the player's SortIndex is at most count − 4 the list is
	/// positioned on the player's row; otherwise on the last row. Example: with 10 rows, index 6
	/// goes to the player and index 7 to the last row.
	/// </summary>
	void SetTopMyItem(UIKFRankingSorter sorter)
	{
		List<KFScoreItem> scoreList = sorter.GetSortList();
		int nListCount = scoreList.Count;
		if(nListCount > 4)
		{
			if(nListCount - 4 >= sorter.myItem.SortIndex)
			{
				sorter.transform.parent.GetComponentInChildren<UITopOnChild>().TopOn(sorter.myItem.transform.position);
			}
			else
			{
				KFScoreItem lastItem = scoreList[nListCount - 1];
				sorter.transform.parent.GetComponentInChildren<UITopOnChild>().BottomOn(lastItem.transform.position);
			}
		}
	}
	
    public void OnOk()
    {
		GetComponent<UIKFRanking>().Show(true);
		ClearTexture();
        Managers.kingdomFestival.LastRankingClear();
        Show(false);
		ClaySoundManager.Inst.Play("click");
    }
    public void OnClose()
    {
		GetComponent<UIKFRanking>().Show(true);
		ClearTexture();
        Managers.kingdomFestival.LastRankingClear();
        Show(false);
		ClaySoundManager.Inst.Play("click");
    }

	// 지난주 보상.
	void SendLastRewardInfo()
	{
		int		nRankTotal = 0;
		int		nRankGame = 0;
		string	szOwerName = string.Empty;
		int		nOwerSex = 0;

		bool bAble = Managers.kingdomFestival.GetLastRank(out nRankGame, out nRankTotal,
															out szOwerName, out nOwerSex);
        if(!bAble)
            return;

		_LastRewardInfo rewardInfo = GetComponent<KfLastRewardTable>().GetReward(nRankGame, nRankTotal);
		if(rewardInfo != null && nOwerSex > 0)
		{
			Managers.kingdomFestival.Send_GameRewardGive(rewardInfo.wID, szOwerName);
			txt_RewardMessage.text 
				= string.Format("[7e00ff]{0}[2e6074]님의 우편으로 상품을 발송하였습니다.", Managers.FamilyData.child.name);

			// Only total ranks 1–10 pick a texture. Other rewarded ranks keep whatever name is
			// already stored.
			switch(nRankTotal)
			{
				case 1:
					strTextureName = "N_2003_00_00"; 
					break;
				case 2:
					strTextureName = "N_2039_00_00"; 
					break;
				case 3:
					strTextureName = "N_2002_00_00"; 
					break;
				case 4:
					strTextureName = "N_1018_00_00"; 
					break;
				case 5:
					strTextureName = "N_1017_00_00"; 
					break;
				case 6:
					strTextureName = "N_1016_00_00"; 
					break;
				case 7:
					strTextureName = "N_1015_00_00"; 
					break;
				case 8:
					strTextureName = "N_1020_00_00"; 
					break;
				case 9:
					strTextureName = "N_1014_00_00"; 
					break;
				case 10:
					strTextureName = "N_1013_00_00"; 
					break;
			}
		}
		else
		{
			txt_RewardMessage.text = "[2e6074]이번 주는 보상이 없습니다";
			strTextureName = "N_1019_00_00";
		}
		
		if(string.IsNullOrEmpty(strTextureName) == false)
		{
			strTextureName += "_png";
			LoadTexture(strTextureName);
        }
	}
	
	void LoadTexture(string name)
	{
		AssetBundleManager.ObjectLoader.LoadObject(name, LoadTextureEvent, null);
	}

	void OnDestroy()
	{
		ClearTexture();
	}
	void ClearTexture()
	{
		if(string.IsNullOrEmpty(strTextureName) == false)
		{
			texture_RewardChar.mainTexture = null;
			AssetBundleManager.ObjectLoader.RemoveObject(strTextureName);
			strTextureName = string.Empty;
		}
	}
	
	void LoadTextureEvent(object param1, object param2)
	{
		Texture texture = param1 as Texture;
		if(texture != null)
		{
			texture_RewardChar.mainTexture = texture;
		}
	}
}

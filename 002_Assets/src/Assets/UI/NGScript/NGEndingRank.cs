/*
 * Builds and shows one of two scrolling lists on one panel: a boast list of friends whose
 * friendType is 1, or a ranking of the player and the app friends by ending score for one ending
 * group. Show picks the mode. The card list is built only on first use, and every showing then
 * sends an ending-rank request. ParserEndingRank collects the score packets until the last one
 * arrives. ListSort then copies the scores onto the cards, orders them, assigns ranks and
 * repositions the grid, and the grid's callback scrolls the view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NGEndingRank : MonoBehaviour {
    public GameObject     ItemBoast;
    public GameObject     ItemCard;
    public UILabel        labelTitle;


    /// <summary>
    /// Awake wires both close buttons to onClose, so both array slots must be assigned.
    /// </summary>
    public GameObject[]   CloseBtn                = new GameObject[2];
    /// <summary>
    /// Slots 0 and 1 are shown with the boast grid and slots 2 and 3 with the card grid; see
    /// panelActive.
    /// </summary>
    public GameObject[]   obj                     = new GameObject[4];
    public GameObject     gridObj;                //Card
    public GameObject     gridBoast;              //Boast

    /// <summary>
    /// Ending group sent with each rank request. It keeps its last value when Show gets an index
    /// that is missing from the ending table.
    /// </summary>
    private byte          byEndGroup              = 0;
    private ERCardItem    myERCardItem            = null;
    /// <summary>
    /// Cards keyed by user ID, filled once when the card list is built.
    /// </summary>
    private Dictionary<string, ERCardItem> DataItemDic = new Dictionary<string, ERCardItem>();
    private string        EndingName              = string.Empty;
    /// <summary>
    /// Active cards in the card grid, in the order ListSort leaves them; OnReposition walks this
    /// list.
    /// </summary>
    private List<ERCardItem> list                 = new List<ERCardItem>();
    /// <summary>
    /// User ID to score, merged from server packets. Keys from earlier requests are overwritten but
    /// never removed.
    /// </summary>
    private Dictionary<string, int> dicParserData = new Dictionary<string, int>();
    /// <summary>
    /// Set after the card list is built, so later showings only resend the score request.
    /// </summary>
    bool  bCardSet                                = false;
    bool  bBoastSet                               = false;
    void  Awake()
    {
        UIEventListener.Get(CloseBtn[0]).onClick      = onClose;
        UIEventListener.Get(CloseBtn[1]).onClick      = onClose;
    }

    /// <summary>
    /// nType 0 shows the boast grid with obj[0] and obj[1], and 1 shows the card grid with obj[2]
    /// and obj[3]. Any other value hides all six.
    /// </summary>
    private void panelActive(int nType)
    {
        gridBoast.SetActive(nType == 0);
        obj[0].SetActive(nType == 0);
        obj[1].SetActive(nType == 0);
        gridObj.SetActive(nType == 1);
        obj[2].SetActive(nType == 1);
        obj[3].SetActive(nType == 1);
    }

    /// <summary>
    /// nType 1 ranks the ending at nEndIndex; any other value shows the boast list. The panel is
    /// activated after its list is set up, and the title is then set from the mode and the stored
    /// EndingName.
    /// </summary>
    public void Show(int nType = 0, int nEndIndex = 0)
    {
        panelActive(nType);
        
        if (nType == 1)
        {
            // If the index is not in the table, EndingName and byEndGroup keep the values from the
            // previous call.
            if (Managers.table.m_tbl_Ending.ContainsKey(nEndIndex))
            {
                EndingName = Managers.table.m_tbl_Ending[nEndIndex].szName;
                byEndGroup = Managers.table.m_tbl_Ending[nEndIndex].EGroup;
            }
            SetCardItem();
        }
        else
            SetBoastItem();

        this.gameObject.SetActive(true);
        SetLabelText(nType == 0, byEndGroup);
    }

	/// <summary>
	/// The first call creates the player's card and one card per app friend, then gathers the
	/// active cards into list. Every call ends by requesting scores for byEndGroup, and the reply
	/// reaches ParserEndingRank.
	/// </summary>
	private void SetCardItem()
    {
        if (bCardSet == true)
        {
            Managers.Packet.SendEndingRank(byEndGroup);
            return;
        }

        //내 카드세팅
        GameObject newChild = NGUITools.AddChild(gridObj, ItemCard);
        myERCardItem = newChild.GetComponent<ERCardItem>();
        myERCardItem.SetData(Managers.FriendsData.myData);
        DataItemDic.Add(Managers.FriendsData.myData.szUserID, myERCardItem);
        newChild.SetActive(true);
        //친구카드세팅
        foreach (FriendData friend in Managers.FriendsData.dicAppFriendData.Values)
        {
            GameObject childFriend = NGUITools.AddChild(gridObj, ItemCard);
            ERCardItem cardItem = childFriend.GetComponent<ERCardItem>();
            cardItem.SetData(friend);
            DataItemDic.Add(friend.szUserID, cardItem);
            childFriend.SetActive(true);
        }

        // Reading back the grid's active children means list holds only cards that carry an
        // ERCardItem.
        list.Clear();
        Transform trm = gridObj.transform;
        for (int i = 0; i < trm.childCount; ++i)
        {
            Transform child = trm.GetChild(i);
            if (child != null && child.gameObject.activeSelf)
            {
                ERCardItem item = child.GetComponent<ERCardItem>();
                if (item == null)
                    continue;
                list.Add(item);
            }
        }


        bCardSet = true;

        //서버에서 점수 긁어 오기.
        Managers.Packet.SendEndingRank(byEndGroup);
    }
    
    /// <summary>
    /// /리스트의 점수를 갱신해 주고 소트.
    /// </summary>
    private void ListSort()
    {
        // 서버에서 긁어온 데이터를 불러온다..............
        foreach (ERCardItem item in list)
        {
            // Cards with no server entry keep their current score and still take part in the sort.
            if (dicParserData.ContainsKey(item.friendData.szUserID) == true)
            {
                item.friendData.dwEndingScore = dicParserData[item.friendData.szUserID];
                item.labelXP.text = string.Format("{0:N0}", item.friendData.dwEndingScore);//엔딩점수
            }
        }

        list.Sort((ERCardItem a, ERCardItem b) => SortByEndingScore(a, b)); //정렬
        
        //등수..
        int NextRank = 1, SkipCount = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (i > 0)
            {
                if (list[i].friendData.dwEndingScore < list[i - 1].friendData.dwEndingScore)
                {
                    NextRank += 1 + SkipCount;
                    list[i].SetRanking(NextRank);
                    SkipCount = 0;
                }
                else
                {
                    list[i].SetRanking(NextRank);
                    SkipCount++;
                }
            }
            else
            { 
                list[i].SetRanking(NextRank);
            }
        }

        UIGrid grid = gridObj.GetComponent<UIGrid>();
        // The callback is set before Reposition, so OnReposition runs once the cards have their
        // new positions.
        grid.onReposition = OnReposition;
        grid.Reposition();
    }

    /// <summary>
    /// Counts the cards whose local y is smaller than the player's card and finds the card with the
    /// smallest y. With fewer than five cards nothing scrolls. If idx is under 4, the view springs
    /// to that card; otherwise it springs to the player's card. Example: six cards with two below
    /// the player give idx 2, so BottomOn is used.
    /// </summary>
    private void OnReposition()
    {
        int idx = 0;
        //첫등
        ERCardItem firstERCard = null;
        foreach (ERCardItem card in list)
        {
            if (firstERCard == null)
            {
                firstERCard = card;
            }
            else
            {
                if (card.transform.localPosition.y < firstERCard.transform.localPosition.y)      //첫등
                {
                    firstERCard = card;
                }
            }
            if (card.transform.localPosition.y < myERCardItem.transform.localPosition.y)         //나보다 높은 순위
                idx++;
        }
        if (list.Count < 5)
            return;
        if (idx < 4)
        {
            BottomOn(firstERCard.gameObject.transform.position);
        }
        else
        {
            TopOn(myERCardItem.gameObject.transform.position);
        }
    }

    /// <summary>
    /// Scores may arrive over several packets. Each one is merged by account, and sorting waits for
    /// the packet whose byLast is 1.
    /// </summary>
    public void ParserEndingRank(revPck_EndingRank data)
    {
        foreach (EndingRank rank in data.listEndingRank)
        {
            dicParserData[rank.szAccount] = rank.dwScore;
        }

        if (data.byLast == 1)
        {
            ListSort();
        }
    }
    /// <summary>
    /// 내림 순. 끝나지 않은 경우는 뒤로 간다.
    /// </summary>
    public int SortByEndingScore(ERCardItem a, ERCardItem b)
    {
        // Comparing b to a gives descending order, highest score first.
        return b.friendData.dwEndingScore.CompareTo(a.friendData.dwEndingScore);
    }

    /// <summary>
    /// 다오 데이터에서 친구 정보만 긁어 보낸다.
    /// </summary>
    private void SetBoastItem()
    {
        // Built only once. Only friends whose friendType is 1 get a boast item, and the grid is
        // repositioned after they are added.
        if (bBoastSet == true)
            return;

        foreach(FriendData friend in Managers.FriendsData.dicAppFriendData.Values )
        {
            if (friend.friendType == 1)
            {
                GameObject newChild = NGUITools.AddChild(gridBoast, ItemBoast);
                BoastItem boast = newChild.GetComponent<BoastItem>();
                boast.SetData(friend);
                newChild.SetActive(true);
            }


        }
        bBoastSet = true;
        gridBoast.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Plays the button sound only when the audio manager exists, then hides the panel. EndingName
    /// is handed to the album and may be empty, or may still hold the name from an earlier ranking
    /// view.
    /// </summary>
    public void onClose(GameObject obj)
    {
        if(Managers.Audio != null)
            Managers.Audio.PushButtonSnd();
        this.gameObject.SetActive(false);

        UIManager.Inst.ngAlbum.ShowNewCollectionMessage(EndingName);
    }

    /// <summary>
    /// A boast value of true gives the fixed boast title; otherwise EndingName is placed in a
    /// two-colour NGUI-coloured title.
    /// </summary>
    private void SetLabelText(bool boast, byte byEndingGroup)
    {
        //제목: 엔딩 랭킹
        if (boast)
        {
            labelTitle.text = "자랑하기";
        }
        else
        {
            labelTitle.text = string.Format("[ffc000]{0} [ffff00]랭킹", EndingName);
        }
    }

    /// <summary>
    /// Takes the offset, in panel space, between the target and the panel's corner 2 (top-right in
    /// NGUI's corner order). The offset is limited to the axes the scroll view can move on, with
    /// half a grid cell added to y. The panel then springs to its local position minus that offset
    /// at strength 100.
    /// </summary>
    public void TopOn(Vector3 worldTargetPostion)
    {
        UIScrollView draggablePanel     = NGUITools.FindInParents<UIScrollView>(gridObj);
        UIGrid       grid = gridObj.GetComponent<UIGrid>();
        if (draggablePanel != null && draggablePanel.panel != null)
        {
            Transform  myTrans      = draggablePanel.panel.cachedTransform;
            Vector3    pos          = myTrans.InverseTransformPoint(worldTargetPostion);
            Vector3    cpos         = myTrans.InverseTransformPoint(draggablePanel.panel.worldCorners[2]);
            Vector3    offset       = pos - cpos;

            if (!draggablePanel.canMoveHorizontally) offset.x = 0f;
            if (!draggablePanel.canMoveVertically)   offset.y = 0f;
            offset.z = 0f;

            if (grid != null)
                offset.y += grid.cellHeight * 0.5f;
            {
               SpringPanel.Begin(draggablePanel.panel.cachedGameObject,
                                           myTrans.localPosition - offset, 100f).onFinished = OnTopFinish;
            }
        }
    }
    
    /// <summary>
    /// Works like TopOn, but measures from corner 0 (bottom-left) and takes half a cell from y; it
    /// also finishes into OnTopFinish.
    /// </summary>
    public void BottomOn(Vector3 worldTargetPostion)
    {
        UIScrollView draggablePanel     = NGUITools.FindInParents<UIScrollView>(gridObj);
        UIGrid       grid = gridObj.GetComponent<UIGrid>();
        if (draggablePanel != null && draggablePanel.panel != null)
        {
            Transform  myTrans      = draggablePanel.panel.cachedTransform;
            Vector3    pos          = myTrans.InverseTransformPoint(worldTargetPostion);
            Vector3    cpos         = myTrans.InverseTransformPoint(draggablePanel.panel.worldCorners[0]);
            Vector3    offset       = pos - cpos;

            if (!draggablePanel.canMoveHorizontally) offset.x = 0f;
            if (!draggablePanel.canMoveVertically)   offset.y = 0f;
            offset.z = 0f;

            if (grid != null)
                offset.y -= grid.cellHeight * 0.5f;
            {
                SpringPanel.Begin(draggablePanel.panel.cachedGameObject,
                                            myTrans.localPosition - offset, 100f).onFinished = OnTopFinish;
            }
        }
    }

    /// <summary>
    /// Empty completion handler for the spring movement started by TopOn and BottomOn.
    /// </summary>
    void     OnTopFinish()
    {
        
    }
}

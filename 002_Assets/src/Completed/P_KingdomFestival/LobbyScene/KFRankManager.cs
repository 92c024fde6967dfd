/*
 * Keeps a list of friends' festival scores for one ranking view and feeds it to a reusable scroll
 * grid. InitFriendGrid fills the list either with this week's app friends plus the player or with
 * last week's ranking, and SortFriend orders it and writes shared ranks back into each entry. The
 * grid calls back through the delegates wired in Awake to check indices and to bind visible cells
 * to KFScoreItem rows. UpdatePosition springs the scroll panel so the player's own row comes into
 * view.
 */
using UnityEngine;
using System.Collections.Generic;

public class KFRankManager : MonoBehaviour
{
    public enum eShowType
    {
        ThisWeek = 0,
        LastWeek = 1
    }
    /// <summary>
    /// Picks the list source in InitFriendGrid: 0 is this week, 1 is last week.
    /// </summary>
    public eShowType showType;

    /// <summary>
    /// Game whose score drives sorting, ranks and row display; SortFriend overwrites it.
    /// </summary>
    public eKFGameType gameType;
    public UIGridReuse myFriendGrid;
    public UIScrollView draggablePanelFriend;

    private List<FriendData> appFriendList = new List<FriendData>();

    void Awake()
    {
        draggablePanelFriend.contentPivot = UIWidget.Pivot.Top;

        // Hooked up in Awake so the grid can query the list as soon as Start fills it.
        myFriendGrid.onCheckValidItem = this.OnCheckValidItem;
        myFriendGrid.onInsideGrid     = this.OnInside;
        myFriendGrid.onOutsideGrid    = this.OnOutside;
    }

    private bool OnCheckValidItem(int idx)
    {
        // A valid index is 0 through Count - 1; with an empty list every index is rejected.
        if (idx < 0 || idx > appFriendList.Count - 1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Binds the list entry to the grid cell at the same index, skipping cells that are not
    /// created.
    /// </summary>
    private void OnInside(int idx)
    {
        if (idx < 0 || idx > appFriendList.Count - 1)
            return;

        if (myFriendGrid.itemList[idx] != null)
            myFriendGrid.itemList[idx].GetComponent<KFScoreItem>().SetData(appFriendList[idx], gameType);
    }

    private void OnOutside( int idx )
    {
        if (idx < 0 || idx > appFriendList.Count - 1)
            return;
    }

    void Start()
    {
        InitFriendGrid();
    }

    public void InitFriendGrid()
    {
        appFriendList.Clear();

        // This week adds every app friend and then the player's own data; last week copies the
        // stored last-week list. Any other showType leaves the list empty.
        switch ((int)showType)
        {
            case 0:
                {
                    foreach (var item in Managers.FriendsData.dicAppFriendData)
                    {
                        appFriendList.Add(item.Value);
                    }

                    // Insert position has no lasting effect because SortFriend reorders the whole
                    // list right after.
                    appFriendList.Insert(0, Managers.FriendsData.myData);                

                }
                break;
            case 1:
                {
                    foreach (var fd in Managers.kingdomFestival.lstLastRanking)
                    {
                        appFriendList.Add(fd);
                    }
                }
                break;
        }

        SortFriend(gameType);
    }
    /// <summary>
    /// The field is set first because fSortfriend reads gameType, not the parameter. Equal scores
    /// share a rank and the next distinct score takes its position plus one: scores 500, 300, 300,
    /// 100 get ranks 1, 2, 2, 4.
    /// </summary>
    public void SortFriend(eKFGameType _GameType)
    {
        gameType = _GameType;

        int gType = (int)gameType;

        appFriendList.Sort(fSortfriend);

        int baseRank = 1;

        for (int i = 0; i < appFriendList.Count; i++)
        {
            int score = appFriendList[i].GetKFScore(gameType);

            if (i > 0)
            {
                if (score == appFriendList[i - 1].GetKFScore(gameType))
                {
                    // The rank is written into the entry's own rank array at this game's index, so
                    // the FriendData objects themselves carry it to KFScoreItem.
                    appFriendList[i].dwKF_FriendRank[gType] = appFriendList[i - 1].dwKF_FriendRank[gType];
                }
                else
                {
                    appFriendList[i].dwKF_FriendRank[gType] = baseRank + i;
                }
            }
            else
            {
                appFriendList[i].dwKF_FriendRank[gType] = baseRank + i;
            }
        }
    }

    public void Clear()
    {
        appFriendList.Clear();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Keypad0))
        {
            test(0);
        }

        if (Input.GetKeyUp(KeyCode.Keypad1))
        {
            test(1);
        }
        if (Input.GetKeyUp(KeyCode.Keypad2))
        {
            test(2);
        }
        if (Input.GetKeyUp(KeyCode.Keypad3))
        {
            test(3);
        }
        if (Input.GetKeyUp(KeyCode.Keypad4))
        {
            test(4);
        }
        if (Input.GetKeyUp(KeyCode.Keypad5))
        {
            test(5);
        }
        if (Input.GetKeyUp(KeyCode.Keypad6))
        {
            test(6);
        }
        if (Input.GetKeyUp(KeyCode.Keypad7))
        {
            test(7);
        }
        if (Input.GetKeyUp(KeyCode.Keypad8))
        {
            test(8);
        }
        if (Input.GetKeyUp(KeyCode.Keypad9))
        {
            test(9);
        }
        if (Input.GetKeyUp(KeyCode.KeypadPlus))
        {
            test(10);
        }
    }
    void test(int lastRank)
    {
    }

    /// <summary>
    /// Scrolls only when the player is in the list and it holds more than five rows. With at least
    /// five rows from the player's row to the end, the top edge of that row is aligned to the panel
    /// top; otherwise the bottom edge of the last row is aligned to the panel bottom. Example with
    /// cellHeight 100 and 10 rows: index 3 gives 7 rows, target 300 down plus 50 up; index 7 gives
    /// 3 rows, target 900 plus 50 down.
    /// </summary>
    public void UpdatePosition()
    {
        int nMyId = appFriendList.FindIndex((fd) => { return fd.szUserID == Managers.FamilyData.Userid; });
        if (nMyId >= 0)
        {
            Vector3 v3Offset = myFriendGrid.transform.position;
            v3Offset.z = 0.0f;
            
            if (appFriendList.Count > 5)
            {
                if (appFriendList.Count - nMyId >= 5)
                {
                    Vector3 v3Pos = Vector3.down * myFriendGrid.cellHeight * nMyId + Vector3.up * myFriendGrid.cellHeight / 2.0f;
                    TopOn(v3Offset + v3Pos);
                }
                else
                {
                    Vector3 v3Pos = Vector3.down * myFriendGrid.cellHeight * (appFriendList.Count - 1) + Vector3.down * myFriendGrid.cellHeight / 2.0f;
                    BottomOn(v3Offset + v3Pos);
                }
            }
        }
    }

    /// <summary>
    /// Moves the panel so the target point lands on corner 2 of the panel; both points are turned
    /// into panel-local space and their difference becomes the move, with axes the panel cannot
    /// scroll zeroed out.
    /// </summary>
    public void TopOn(Vector3 worldTargetPostion)
    {
        if (draggablePanelFriend != null)
        {
            if (draggablePanelFriend.panel != null)
            {
                Transform _transform = draggablePanelFriend.panel.cachedTransform;
                Vector3 panelCenter = _transform.InverseTransformPoint(worldTargetPostion);
                Vector3 viewPanelPostion = _transform.InverseTransformPoint(draggablePanelFriend.panel.worldCorners[2]);
                Vector3 offset = panelCenter - viewPanelPostion;

                if (!draggablePanelFriend.canMoveHorizontally)
                    offset.x = 0;
                if (!draggablePanelFriend.canMoveVertically)
                    offset.y = 0;
                offset.z = 0;

                SpringPanel.Begin(draggablePanelFriend.panel.cachedGameObject, _transform.localPosition - offset, 150f);
            }
        }
    }

    /// <summary>
    /// Same as TopOn but aligns the target with corner 0 of the panel.
    /// </summary>
    public void BottomOn(Vector3 worldTargetPostion)
    {
        if (draggablePanelFriend != null)
        {
            if (draggablePanelFriend.panel != null)
            {
                Transform _transform = draggablePanelFriend.panel.cachedTransform;
                Vector3 panelCenter = _transform.InverseTransformPoint(worldTargetPostion);
                Vector3 viewPanelPostion = _transform.InverseTransformPoint(draggablePanelFriend.panel.worldCorners[0]);
                Vector3 offset = panelCenter - viewPanelPostion;

                if (!draggablePanelFriend.canMoveHorizontally)
                    offset.x = 0;
                if (!draggablePanelFriend.canMoveVertically)
                    offset.y = 0;
                offset.z = 0;

                // SpringPanel animates toward the new local position at strength 150 instead of
                // jumping.
                SpringPanel.Begin(draggablePanelFriend.panel.cachedGameObject, _transform.localPosition - offset, 150f);
            }
        }
    }

    /// <summary>
    /// Comparing f2 to f1 gives descending score; equal scores fall back to ascending family name.
    /// </summary>
    int fSortfriend(FriendData f1, FriendData f2)
    {
        int rankResult;

        // Score 
        rankResult = f2.GetKFScore(gameType).CompareTo(f1.GetKFScore(gameType));
        if (rankResult == 0)
        {
            rankResult = string.Compare(f1.familyName, f2.familyName);
        }

        return rankResult;
    }
}

/*
 * One row of the festival ranking list: rank badge, formatted score, family and character names,
 * and a profile picture. Rows are filled by SetData with a FriendData and game type, reset by the
 * one-argument SetData, or filled by SetInfo with raw values and no FriendData. A row's picture is
 * either an emblem icon from the prefer table (friend type 2) or a profile image fetched through
 * KakaoManager, with a placeholder shown until it arrives. CheckProfileImage and its two
 * coroutines load the image only while the row is near the view camera and swap the placeholder
 * back once it moves away. GetScore, GetScore_B and GetFamilyName supply values for sorting rows.
 */
using UnityEngine;
using System.Collections;

public class KFScoreItem : MonoBehaviour
{
    [HideInInspector]
    public bool bLoading = false;

    public UnityEngine.Camera viewCamera;
    private Transform viewCameraTf;
    /// <summary>
    /// Vertical distance from the camera within which a row counts as visible for image loading.
    /// </summary>
    private float viewSize = 255f;

    public UISprite sprBG;
    public int ranking;
    public int score;
    public UILabel txtRanking;
    public UITexture uiTexture;
    public UILabel txtScore;
    public UILabel txtKakaoName;
    public UILabel txtCharacterName;
    public UISprite sprRankingBG;
    public FriendData friendData = null;
    public bool bMyGirl;

    int sortIndex;
    public bool bRealTimeCheck = false;

    void Start()
    {
    }

    /// <summary>
    /// Starts the lazy load only when no image is held; a row already loaded is left alone.
    /// </summary>
    public void CheckProfileImage()
    {
        if (!bLoading)
        {
            StartCoroutine("CheckLoading");
        }
    }

    /// <summary>
    /// After half a second, loads the image only if the row, offset 55 units down, lies within
    /// viewSize of the camera vertically. Outside that range nothing happens and bLoading stays
    /// false, so a later call can try again.
    /// </summary>
    IEnumerator CheckLoading()
    {
        yield return new WaitForSeconds(0.5f);

        viewCameraTf = viewCamera.transform;

        if (Mathf.Abs(transform.position.y - 55f - (viewCameraTf.position.y)) <= viewSize)
        {
            if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
            {
                uiTexture.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
            }
            else
            {
                // Not cached yet: the image is requested and the callback sets it from the ID it
                // is given.
                KakaoManager.Instance.GetProfileImg(friendData.szUserID, (param) => {
                    uiTexture.mainTexture = KakaoManager.Instance.GetProfileImg(param);
                });
            }
            bLoading = true;

            // The release watcher starts only after bLoading is set, since its loop runs while
            // that flag is true.
            StartCoroutine("CheckRelease");
        }
    }

    /// <summary>
    /// Checks once a second; when the row leaves range it falls back to the placeholder and clears
    /// bLoading, which also ends the loop.
    /// </summary>
    IEnumerator CheckRelease()
    {
        while (bLoading)
        {
            if (Mathf.Abs(transform.position.y - 55f - (viewCameraTf.position.y)) > viewSize)
            {
                uiTexture.mainTexture = KakaoManager.Instance.tempImg;
                bLoading = false;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Fills score and character name for the chosen sort; SCORE and other values leave the labels
    /// unchanged. The player's own row falls back to the child's name when no character name is
    /// recorded.
    /// </summary>
    public void SetType(UIKFRankingSorter.eSortType resType)
    {
        switch (resType)
        {
            case UIKFRankingSorter.eSortType.SUM:
                {
                    txtScore.text = string.Format ("{0:N0}", friendData.GetKFScore(eKFGameType.Sum));
                    txtCharacterName.text = friendData.GetKFBestGirl(eKFGameType.Sum);
                }
                break;
            case UIKFRankingSorter.eSortType.PANGPANG:
                {
                    txtScore.text = string.Format("{0:N0}", friendData.GetKFScore(eKFGameType.PangPang));
                    txtCharacterName.text = friendData.GetKFBestGirl(eKFGameType.PangPang);
                }
                break;
            case UIKFRankingSorter.eSortType.SESESE:
                {
                    txtScore.text = string.Format("{0:N0}", friendData.GetKFScore(eKFGameType.SeSeSe));
                    txtCharacterName.text = friendData.GetKFBestGirl(eKFGameType.SeSeSe);
                }
                break;
        }

        if (bMyGirl)
        {
            if (string.IsNullOrEmpty(txtCharacterName.text))
            {
                txtCharacterName.text = Managers.FamilyData.child.name;
            }
        }
    }

    /// <summary>
    /// SCORE returns the raw score set by SetInfo; any unhandled type returns 0.
    /// </summary>
    public int GetScore(UIKFRankingSorter.eSortType resType)
    {
        int rScore = 0;
        switch (resType)
        {
            case UIKFRankingSorter.eSortType.SUM:
                {
                    rScore = friendData.GetKFScore(eKFGameType.Sum);
                }
                break;
            case UIKFRankingSorter.eSortType.PANGPANG:
                {
                    rScore = friendData.GetKFScore(eKFGameType.PangPang);
                }
                break;
            case UIKFRankingSorter.eSortType.SESESE:
                {
                    rScore = friendData.GetKFScore(eKFGameType.SeSeSe);
                }
                break;
            case UIKFRankingSorter.eSortType.SCORE:
                {
                    rScore = score;
                }
                break;
        }
        return rScore;
    }

    /// <summary>
    /// Adds 0.1 for the player's own row so it compares above any other row with the same integer
    /// score, e.g. 1200.1 against 1200.
    /// </summary>
    public float GetScore_B(UIKFRankingSorter.eSortType resType)
    {
        if (bMyGirl)
        {
            return GetScore(resType) + 0.1f;
        }
        return GetScore(resType);
    }

    /// <summary>
    /// Rows filled by SetInfo have no FriendData, so the displayed name label is returned instead.
    /// </summary>
    public string GetFamilyName()
    {
        if (friendData != null)
        {
            return friendData.familyName;
        }

        return txtKakaoName.text;
    }

    /// <summary>
    /// Friend type 2 gets the emblem icon named in the prefer table for byPrefer, loaded
    /// asynchronously with a "_png" suffix; a missing table entry or a load that returns no texture
    /// shows the placeholder. Other friends get their cached profile image, or the placeholder
    /// first and the fetched image when the callback runs.
    /// </summary>
    public void SetProfileImage()
    {
        if (friendData.friendType == 2)
        {
            GameTableStruct.PREFER_TABLE Item = null;

            if (Managers.table.m_tbl_Prefer.TryGetValue(friendData.byPrefer, out Item))
            {
                AssetBundleManager.ObjectLoader.LoadObject(Item.szIcon + "_png", (param1, param2) =>
                {
                    Texture text = param1 as Texture;
                    if( text != null)
                    {
                        uiTexture.mainTexture = text;
                    }
                    else
                    {
                        uiTexture.mainTexture = KakaoManager.Instance.tempImg;
                    }
                }, Item.dwIndex);
            }
            else
            {
                uiTexture.mainTexture = KakaoManager.Instance.tempImg;
            }

            return;
        }

        if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
        {
            uiTexture.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
        }
        else
        {
            uiTexture.mainTexture = KakaoManager.Instance.tempImg;
            KakaoManager.Instance.GetProfileImg(friendData.szUserID, (param) =>
            {
                uiTexture.mainTexture = KakaoManager.Instance.GetProfileImg(param);
            });
        }
    }

    /// <summary>
    /// Clears every label, shows the placeholder and resets bLoading so CheckProfileImage can load
    /// this friend's picture again.
    /// </summary>
    public void SetData(FriendData fd)
    {
        friendData = fd;
        txtRanking.text = string.Empty;
        txtScore.text = string.Empty;
        txtKakaoName.text = fd.familyName;
        txtCharacterName.text = string.Empty;
        bMyGirl = fd.szUserID == Managers.FamilyData.Userid;
        uiTexture.mainTexture = KakaoManager.Instance.tempImg;
        
        bLoading = false;
    }

    /// <summary>
    /// The rank comes from the value SortFriend stored for this game, and SetRanking hides it when
    /// the score is not positive.
    /// </summary>
    public void SetData(FriendData fd,eKFGameType gameType)
    {
        friendData = fd;
        txtKakaoName.text = fd.familyName;
        SetRanking(fd.dwKF_FriendRank[(int)gameType],fd.GetKFScore(gameType));

        switch (gameType)
        {
            case eKFGameType.Sum:
                {
                    txtScore.text = string.Format("{0:N0}", friendData.GetKFScore(eKFGameType.Sum));
                    txtCharacterName.text = friendData.GetKFBestGirl(eKFGameType.Sum);
                }
                break;
            case eKFGameType.PangPang:
                {
                    txtScore.text = string.Format("{0:N0}", friendData.GetKFScore(eKFGameType.PangPang));
                    txtCharacterName.text = friendData.GetKFBestGirl(eKFGameType.PangPang);
                }
                break;
            case eKFGameType.SeSeSe:
                {
                    txtScore.text = string.Format("{0:N0}", friendData.GetKFScore(eKFGameType.SeSeSe));
                    txtCharacterName.text = friendData.GetKFBestGirl(eKFGameType.SeSeSe);
                }
                break;
        }


        bMyGirl = fd.szUserID == Managers.FamilyData.Userid;
        SetProfileImage();
    }

    /// <summary>
    /// Fills the row from raw values with no FriendData, so GetScore(SCORE) and GetFamilyName use
    /// the stored score and label. A user not found among app friends keeps the default friend type
    /// 2 and gets the emblem icon for nEmblem; app friends of other types get their profile image.
    /// </summary>
    public void SetInfo(int _ranking, int _score, string kakaoname, string characterName, string userId, int nEmblem)
    {
        friendData = null;
        ranking = _ranking;
        score = _score;
        // The rank label stays empty because SetRanking is not called here.
        txtRanking.text = string.Empty;
        txtScore.text = string.Format ("{0:N0}", score);
        txtKakaoName.text = kakaoname;
        txtCharacterName.text = characterName;

        int friendType = 2;

        FriendData fd = null;

        if( Managers.FriendsData.dicAppFriendData.TryGetValue(userId, out fd))
        {
            friendType = fd.friendType;
        }

        if (friendType == 2)
        {
            GameTableStruct.PREFER_TABLE Item = null;

            if (Managers.table.m_tbl_Prefer.TryGetValue(nEmblem, out Item))
            {
                AssetBundleManager.ObjectLoader.LoadObject(Item.szIcon + "_png", (param1, param2) =>
                {
                    Texture text = param1 as Texture;
                    if (text != null)
                    {
                        uiTexture.mainTexture = text;
                    }
                    else
                    {
                        uiTexture.mainTexture = KakaoManager.Instance.tempImg;
                    }
                }, Item.dwIndex);
            }
            else
            {
                uiTexture.mainTexture = KakaoManager.Instance.tempImg;
            }

            return;
        }


        if(KakaoManager.Instance.dicProfileImg.ContainsKey(userId))
        {
            uiTexture.mainTexture = KakaoManager.Instance.GetProfileImg(userId);
        }
        else
        {
            uiTexture.mainTexture = KakaoManager.Instance.tempImg;
            KakaoManager.Instance.GetProfileImg(userId, (param) =>
            {
                uiTexture.mainTexture = KakaoManager.Instance.GetProfileImg(param);
            });
        }
    }

    /// <summary>
    /// Scores of zero or below show "-" on the generic badge. Ranks below 4 use their own badge
    /// with a two-digit number and no text, e.g. rank 2 gives MUI_f_rankmark02; higher ranks use
    /// the generic badge with the number as text.
    /// </summary>
    public void SetRanking(int rank, int rankScore)
    {
        ranking = rank;
        if (rankScore > 0)
        {
            if (rank < 4)
            {
                sprRankingBG.spriteName = string.Format("MUI_f_rankmark{0:D2}", rank);
                txtRanking.text = string.Empty;
            }
            else
            {
                sprRankingBG.spriteName = string.Format("MUI_f_rankmark04");
                txtRanking.text = rank.ToString ();
            }
        }
        else
        {
            sprRankingBG.spriteName = string.Format("MUI_f_rankmark04");
            txtRanking.text = "-";            
        }
    }
    public int SortIndex
    {
        get
        {
            return sortIndex;
        }
        // Also renames the GameObject with the index padded to five digits, e.g. 42 becomes 00042,
        // so name order matches numeric order up to 99999.
        set
        {
            sortIndex = value;
            gameObject.name = string.Format("{0:00000}", sortIndex);
        }
    }
}

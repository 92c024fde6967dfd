/*
 * Builds the list of friend rows for choosing a schedule helper and records the choice on the
 * shared friend data. InitFriend adds rows for friends not in the helped list first, then for
 * friends who are, so the helped ones come last. Rows are reused by the child name "Friend" plus
 * index, or cloned from the UI manager's template. funcSelect and TutorialSelect check one row and
 * set bAssistor on the friend whose family name matches it. ProfileCheckUnload releases the
 * profile images when the list is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGFriendSelect : MonoBehaviour {
    public GameObject noFriendObj;
    public List<GameObject> listFriendObject = new List<GameObject>();

    void OnDisable()
    {
        if (noFriendObj)
            noFriendObj.SetActive(false);
    }



    public void InitFriend()
    {
        int index = 0;
        bool bFriend = false;
        // First pass: friends whose ID, ignoring case, is absent from the helped list.
        foreach (FriendData data in Managers.FriendsData.dicAppFriendData.Values)
        {
            if (data != null)
            {
                bFriend = false;
                for (int i = 0; i < Managers.FriendsData.listScheduleHelped.Count; ++i)
                {
                    if (Managers.FriendsData.listScheduleHelped[i].fname.ToLower() == data.szUserID.ToLower())
                    {
                        bFriend = true;
                        break;
                    }
                }

                if (bFriend)
                    continue;

                if (data.image == null)
                    data.image = KakaoManager.Instance.GetProfileImg(data.szUserID);

                CreateFriendObject(index, data);
                ++index;
            }
        }

        // Second pass: friends in the helped list, numbered after the first pass.
        foreach (FriendData data in Managers.FriendsData.dicAppFriendData.Values)
        {
            if (data != null)
            {
                for (int i = 0; i < Managers.FriendsData.listScheduleHelped.Count; ++i)
                {
                    if (Managers.FriendsData.listScheduleHelped[i].fname.ToLower() == data.szUserID.ToLower())
                    {
                        if (data.image == null)
                            data.image = KakaoManager.Instance.GetProfileImg(data.szUserID);

                        CreateFriendObject(index, data);
                        ++index;
                        break;
                    }
                }
            }
        }

        // The empty-list mark is shown only when the dictionary has no entries; otherwise it is
        // hidden.
        if (Managers.FriendsData.dicAppFriendData.Count == 0)
        {
            if (noFriendObj)
            {
                noFriendObj.SetActive(true);
                return;
            }
        }

        if (noFriendObj)
            noFriendObj.SetActive(false);
    }

    private void CreateFriendObject(int index, FriendData data)
    {
        bool bCopy = false;
        GameObject go;
        // A row named for this index is reused and keeps its position and list entry.
        Transform cheakTransform = this.gameObject.transform.FindChild("Friend" + index.ToString());
        if (cheakTransform != null)
        {
            go = cheakTransform.gameObject;
            bCopy = true;
        }
        else
        {
            go = Instantiate(UIManager.Inst.ngFriend.gameObject) as GameObject;
        }
		
        if (go)
        {
            go.name = "Friend" + index.ToString();
            if (bCopy == false)
            {
                go.transform.parent = this.gameObject.transform;
                // Each new row is placed 115 units below the one before, so index 0 sits at y +
                // 160 and index 2 at y - 70.
                go.transform.position += new Vector3(280.0f, (float)(160 - 115 * index), 0.0f);
                // Only newly created rows join listFriendObject, which funcSelect and
                // TutorialSelect walk.
                listFriendObject.Add(go);
            }
            go.SetActive(true);

            NGFriend ngFriend = go.GetComponent<NGFriend>();
            if (ngFriend != null && data != null)
            {
                ngFriend.InitFriendData(data);
                ngFriend.SetParentPanel(this.gameObject);
            }
        }
    }

    void OnDestroy()
    {
        ProfileCheckUnload();
    }

    public void ProfileCheckUnload()
    {
        foreach (FriendData data in Managers.FriendsData.dicAppFriendData.Values)
        {
            if (data != null)
            {
                // Clears each friend's cached image reference as well as the manager's entry for
                // that user ID.
                data.image = null;

                KakaoManager.Instance.DelProfileImg(data.szUserID);
            }
        }
        KakaoManager.Instance.WWWUnload(10);
    }

    public void funcSelect(GameObject go)
    {
        string szFriendName = string.Empty;

        // Clicking a checked row unchecks it; every other row is unchecked, so at most one stays
        // checked.
        for (int idx = 0; idx < listFriendObject.Count; ++idx)
        {
            if (listFriendObject[idx] != null)
            {
                NGFriend friend = listFriendObject[idx].GetComponent<NGFriend>();
                if (friend != null)
                {
                    if (listFriendObject[idx] == go)
                    {
                        friend.ActiveCheckBox(!friend.bChecked);
                        if (friend.bChecked)
                            szFriendName = friend.szFamilyName;
                    }
                    else
                    {
                        friend.ActiveCheckBox(false);
                    }
                }
            }
        }

        // The checked row's family name is compared, ignoring case, with each friend; every friend
        // with that name becomes an assistor and all others are cleared.
        szFriendName = szFriendName.ToLower();
        foreach (FriendData data in Managers.FriendsData.dicAppFriendData.Values)
        {
            if (data != null)
            {
                if (data.familyName.ToLower() == szFriendName)
                {
                    data.bAssistor = true;
                }
                else
                {
                    data.bAssistor = false;
                }
            }
        }
    }

    public void TutorialSelect()
    {
        if (listFriendObject.Count < 1)
            return;

        string szFriendName = string.Empty;

        // Always checks the first row in the list, without toggling, and assumes that row has an
        // NGFriend component.
        NGFriend friend = listFriendObject[0].GetComponent<NGFriend>();
        friend.ActiveCheckBox(true);
        szFriendName = friend.szFamilyName.ToLower();

        foreach (FriendData data in Managers.FriendsData.dicAppFriendData.Values)
        {
            if (data != null)
            {
                if (data.familyName.ToLower() == szFriendName)
                {
                    data.bAssistor = true;
                }
                else
                {
                    data.bAssistor = false;
                }
            }
        }
    }
}

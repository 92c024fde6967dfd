/*
 * A friend row with two request buttons, one for tiara and one for ruby. SetData stores the
 * friend, loads the profile picture and sets the initial state of both buttons. Update keeps each
 * button's enabled state equal to the friend's matching flag on every frame, so a flag changed
 * elsewhere shows without another SetData. Confirming a request clears the flag, sends a message
 * and sends a gift request to the server.
 */
using UnityEngine;

public class PesterItem : MonoBehaviour
{
    public UITexture texImage;
    public UILabel labelFamilyName;
    public UIImageButton btnPesterTiara;
    public UIImageButton btnPesterRuby;

    public UIEventListener listenerPesterTiara;
    public UIEventListener listenerPesterRuby;

    /// <summary>
    /// Assigned by SetData, and read by Update and both click handlers.
    /// </summary>
    FriendData friendData = null;

    void Start()
    {
        listenerPesterTiara.onClick = OnClickTiara;
        listenerPesterRuby.onClick = OnClickRuby;
    }

    void Update()
    {
        // SetBtnEnable is called only when the state differs, not on every frame.
        if (btnPesterTiara.isEnabled != friendData.bPesterTiara)
        {
            UIManager.SetBtnEnable(btnPesterTiara, friendData.bPesterTiara);
        }

        if (btnPesterRuby.isEnabled != friendData.bPesterRuby)
        {
            UIManager.SetBtnEnable(btnPesterRuby, friendData.bPesterRuby);
        }
    }

    void OnClickTiara(GameObject o)
    {
        NGMessageBox.Inst.Open(string.Empty,
            string.Format(StringDefine.Get(15023), friendData.familyName),
            NGMessageBox.eMessageBoxType.okeycancel, param =>
            {
                // Only okey continues; cancel changes nothing. The friend must be present in
                // dicFriendData, because the indexer is used without a check.
                if (param == NGMessageBox.eMessageBoxType.okey)
                {
                    // Clears both the row's object and the dictionary entry, because they may be
                    // separate objects.
                    friendData.bPesterTiara = false;
                    Managers.FriendsData.dicFriendData[friendData.szUserID].bPesterTiara = false;

                    KakaoManager.Instance.CallSendMessage(friendData.szUserID,
                        string.Format(StringDefine.Get(15025), Managers.FamilyData.szName), 1);

                    Managers.Packet.sendGiftRequest(friendData.szUserID, 7);
                }
            }
        );
    }

    void OnClickRuby(GameObject o)
    {
        NGMessageBox.Inst.Open(string.Empty,
                               string.Format(StringDefine.Get(15024), friendData.familyName),
                               NGMessageBox.eMessageBoxType.okeycancel, param =>
                               {
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                // Same steps as the tiara request, with the ruby flag, the ruby message strings
                // and different request codes.
                friendData.bPesterRuby = false;
                Managers.FriendsData.dicFriendData[friendData.szUserID].bPesterRuby = false;

                KakaoManager.Instance.CallSendMessage(friendData.szUserID,
                                    string.Format(StringDefine.Get(15026), Managers.FamilyData.szName), 2);

                Managers.Packet.sendGiftRequest(friendData.szUserID, 6);
            }
        }
                           );
    }

    public void SetData(FriendData fd)
    {
        friendData = fd;

        gameObject.name = "Item " + friendData.familyName;

        // A cached picture is used at once. Otherwise a placeholder is shown and a fetch is
        // started, and its callback replaces the placeholder.
        if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
        {
            texImage.mainTexture = KakaoManager.Instance.GetProfileImg((string)friendData.szUserID);
        }
        else
        {
            texImage.mainTexture = KakaoManager.Instance.tempImg;

            KakaoManager.Instance.GetProfileImg(
                friendData.szUserID,
                param => texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param)
            );
        }

        gameObject.SetActive(true);

        labelFamilyName.text = friendData.familyName;

        // Sets the first button state here, and Update keeps it in step afterwards.
        UIManager.SetBtnEnable(btnPesterTiara, friendData.bPesterTiara);
        UIManager.SetBtnEnable(btnPesterRuby, friendData.bPesterRuby);
    }

    void setImg(string param)
    {
        texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
    }
}

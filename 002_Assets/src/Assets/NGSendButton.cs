/*
 * Controls the overlay for the character selected in the GameRoom or GameHouse scene: a toggle for
 * repeating the character's animation and buttons to deselect it, send it away or visit its room.
 * It also keeps a pool of name labels that callers claim with GetLabel, move with ChangePosition
 * and return with ReleaseLabel, where -1 means no label. funcActive and funcRelease pick the scene
 * by the procedure state's name, while funcSend and funcRoom use GameRoom only.
 */
using System.Collections.Generic;
using UnityEngine; 

public class NGSendButton : MonoBehaviour
{
    public GameObject InputCenter;
    public UIToggle toggle_Active;
    public GameObject bt_Release;
    public GameObject bt_Send;
    public GameObject bt_Room;
    public UILabel[] label_CharacterName;

    private EntityMyself player;
    private Vector3 mPos;

    void Awake()
    {

        // Handlers are wired once, and the labels and button group start hidden.
        EventDelegate.Set(toggle_Active.onChange, funcActive);
        UIEventListener.Get(bt_Release).onClick = funcRelease;
        UIEventListener.Get(bt_Send).onClick = funcSend;
        UIEventListener.Get(bt_Room).onClick = funcRoom;
        for (int i = 0; i < label_CharacterName.Length; i++)
            label_CharacterName[i].gameObject.SetActive(false);
        InputCenter.SetActive(false);
    }

    public void funcActive()
    {

        // In any other state, the toggle has no effect.
        if (Managers.Procedure.CurrentState.name == "GameRoom")
        {
            EntityMyself player = GameRoom.Inst.GetSelectPlayer();
            if (player != null)
                player.AniRepeat = UIToggle.current.value;
        }
        else if (Managers.Procedure.CurrentState.name == "GameHouse")
        {
            EntityMyself player = GameHouse.Inst.GetSelectPlayer();
            if (player != null)
                player.AniRepeat = UIToggle.current.value;
        }
    }

    //캐릭터 선택 해제
    public void funcRelease(GameObject obj)
    {
        if (Managers.Procedure.CurrentState.name == "GameRoom")
        {
            GameRoom.Inst.SetSelectPlayer(null);
        }
        else if (Managers.Procedure.CurrentState.name == "GameHouse")
        {
            GameHouse.Inst.SetSelectPlayer(null);
        }
    }

    //캐릭터를 공유파트로 보냄                                                   
    public void funcSend(GameObject obj)
    {
        player = GameRoom.Inst.GetSelectPlayer();
        if (player == null) return;

        // Selection is cleared before the entity is disposed; bLoadAlbumChar is raised only around
        // Dispose, and the invite is then deleted by the number captured beforehand.
        GameRoom.Inst.SetSelectPlayer(null);
        int invitenum = player.m_nInviteNum;
        bool result = EntityMgr.Instance.dicInviteChar.Remove(invitenum);
        Managers.FamilyData.bLoadAlbumChar = true;
        player.Dispose();
        player = null;
        Managers.FamilyData.bLoadAlbumChar = false;

        Managers.FamilyData.child.roomInvite.DeleteInvitedDaughter(invitenum);
    }

    //캐릭터 룸으로 가기
    public void funcRoom(GameObject obj) 
    {
        // A character from another account triggers a friend visit, while the player's own
        // character opens the album on that character by name.
        EntityMyself player = GameRoom.Inst.GetSelectPlayer();
        if (player == null) return;

        //다른 계정의 캐릭터인 경우 친구 방문
        if (Managers.FamilyData.Userid != player.m_strAccount)
        {
			string account = player.m_strAccount;
            GameRoom.Inst.SetSelectPlayer(null);
			
            Managers.Packet.sendFriendVisit(account);
        }
        else  //자식인 경우
        {
            string name = player.m_strName;
            GameRoom.Inst.SetSelectPlayer(null);

            //자식 이름 지정하여 자식 상세보기
            Managers.Packet.SendSwapAlbumCharacter(name);
            UIManager.Inst.ngAlbum.GameAlbum();
        }
    }

    /// <summary>
    /// Claims the first hidden label, places it above the entity and fills it with the family name
    /// and name on two lines; returns its index, or -1 when every label is in use.
    /// </summary>
    public int GetLabel(EntityMyself en)
    {
        for (int i = 0; i < label_CharacterName.Length; i++)
        {
            if (!label_CharacterName[i].gameObject.activeSelf)
            {
                label_CharacterName[i].gameObject.SetActive(true);
                mPos = en.entityGO.transform.localPosition;
                // Height is the collider height times the vertical scale plus 0.3, capped at 1.6:
                // 1.0 * 1.2 + 0.3 = 1.5 stays, and 1.5 * 1.0 + 0.3 = 1.8 becomes 1.6.
                float fitYvalue = ((en.entityGO.GetComponent<CapsuleCollider>().height * en.entityGO.transform.localScale.y) + 0.3f);
                if (fitYvalue > 1.6f)
                    fitYvalue = 1.6f;
                label_CharacterName[i].gameObject.transform.localPosition = new Vector3(mPos.x, fitYvalue, mPos.z);
                label_CharacterName[i].text = en.m_strFamilyName + "\n" + en.m_strName;

                gameObject.SetActive(true);
                return i;
            }
        }
        return -1;
    }

    public void ReleaseLabel(int index)
    {
        // The -1 that GetLabel returns on failure is ignored here.
        if (index > -1)
            label_CharacterName[index].gameObject.SetActive(false);
    }

    public void ChangePosition(int nLabelIndex, Vector3 playerPos)
    {
        if (nLabelIndex < 0)
        {
            return;
        }
        // The label keeps its height and moves 0.2 toward negative z, and the button group sits
        // 0.1 above it.
        playerPos.y = label_CharacterName[nLabelIndex].gameObject.transform.localPosition.y;
        playerPos.z -= 0.2f;
        label_CharacterName[nLabelIndex].gameObject.transform.localPosition = playerPos;
        playerPos.y += 0.1f;
        InputCenter.transform.localPosition = playerPos;
    }

    public void ShowButton(bool bShow, bool bAniRepeat)
    {
        InputCenter.SetActive(bShow);
        // Handlers are removed while the value is set so this change does not run funcActive, then
        // restored.
        toggle_Active.onChange.Clear();
        toggle_Active.value = bAniRepeat;
        EventDelegate.Set(toggle_Active.onChange, funcActive);
    }


    //캐릭터를 보관함으로 보냄
    public void funcSendChar(GameObject obj)
    {

    }

    /// <summary>
    /// Places the button group over the entity like GetLabel does, but with a 0.2 offset before the
    /// 1.6 cap, then shows this object.
    /// </summary>
    public void SetData(EntityPlayer en)
    {

        mPos = en.entityGO.transform.localPosition;
        float fitYvalue = ((en.entityGO.GetComponent<CapsuleCollider>().height *
            en.entityGO.transform.localScale.y) + 0.2f);
        if (fitYvalue > 1.6f)
            fitYvalue = 1.6f;
        InputCenter.transform.localPosition = new Vector3(mPos.x, fitYvalue, mPos.z);

        gameObject.SetActive(true);
    }

    public void funcGuard()
    {

    }
}

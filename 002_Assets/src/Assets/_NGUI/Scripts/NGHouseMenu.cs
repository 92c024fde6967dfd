/*
 * Runs the house screen's menu buttons. Menu 1 leaves the house through zone change 2. From a
 * friend's room it stops that room's own character and sends a visit packet with the friend's
 * account; otherwise it shows room input again and stops the local player entity. Menus 2 and 3
 * step a zoom level up or down and pass it to the house camera. The zoom level goes back to Normal
 * each time the menu is enabled.
 */
using UnityEngine;

public class NGHouseMenu : MonoBehaviour
{
    private eHouseZoomState zoomState = eHouseZoomState.Normal;
    
    void OnEnable()
    {
        zoomState = eHouseZoomState.Normal;
    }

    public void OnMenu1()
    {
        // If socket 1 is not connected the button does nothing, with no sound and no zone change.
        if (Managers.Packet.ConnectedSocket(1) == false) return;

        if (Managers.FriendRoomData.bIsFrienRoom)
        {
            Managers.Procedure.ZoneChange(2, 0);

            if (Managers.FriendRoomData.friendMyself != null)
            {
                Managers.FriendRoomData.friendMyself.StopMove();
            }

            if (Managers.FriendRoomData.data != null)
            {
                Managers.Packet.sendFriendVisit(Managers.FriendRoomData.data.strAccount);
            }
        }
        else
        {
            if (UIManager.Inst.ngRoomInput)
            {
                UIManager.Inst.ngRoomInput.gameObject.SetActive(true);
            }

            Managers.Procedure.ZoneChange(2, 0);

            EntityMyself entity = EntityMgr.Instance.GetEntityMySelf();
            if (entity != null)
            {
                entity.StopMove();
            }
        }
    }

    public void OnMenu2()
    {
        Managers.Audio.PushButtonSnd();

        // The level is clamped to 0..3, so at 3 a further press keeps it at 3 and still calls the
        // camera. The false flag here, against true in OnMenu3, tells the camera which way the
        // step went.
        zoomState = (eHouseZoomState)Mathf.Clamp((int)zoomState + 1, 0, 3);
        
        if(GameHouse.Inst.GetGameHouseCamera() != null)
        {
            GameHouse.Inst.GetGameHouseCamera().HouseZoom((byte)zoomState, false);
        }
    }

    public void OnMenu3()
    {
        Managers.Audio.PushButtonSnd();

        zoomState = (eHouseZoomState)Mathf.Clamp((int)zoomState - 1, 0, 3);

        if (GameHouse.Inst.GetGameHouseCamera() != null)
        {
            GameHouse.Inst.GetGameHouseCamera().HouseZoom((byte)zoomState, true);
        }

    }

    public void OnMenu4()
    {
        Managers.Audio.PushButtonSnd();
    }
}

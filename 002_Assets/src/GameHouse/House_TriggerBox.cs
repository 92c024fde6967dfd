/*
 * Switches the house camera between inside and outside views when the local player, or the
 * friend-room entity in a friend's room, enters this trigger.
 */
using UnityEngine;

public class House_TriggerBox : MonoBehaviour
{
	bool bOutside = false;        // 현재 카메라가 바깥에 있는지 여부
	
	EntityMyself myself = null;
	
	void OnDisable()
	{
		myself = null;		
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		if (Managers.FriendRoomData.bIsFrienRoom == true)
		{
			myself = Managers.FriendRoomData.friendMyself;
		}
		else
			myself = EntityMgr.Instance.GetEntityMySelf();
		
		if (myself == null || myself.m_Collider != collider)
			return;
		
		// Each entry flips the view, so the first entry goes outside and the next goes back in;
		// exits are ignored.
		bOutside = !bOutside;
		
		if (bOutside == true)
			OutsideCamera();
		else
			InsideCamera();
	}
	
	void InsideCamera()
	{
		if (GameHouse.Inst.GetGameHouseCamera() != null)
			GameHouse.Inst.GetGameHouseCamera().InsideHouseCamera();
	}
	
	void OutsideCamera()
	{
		if (GameHouse.Inst.GetGameHouseCamera() != null)
			GameHouse.Inst.GetGameHouseCamera().OutsideHouseCamera();
	}
}

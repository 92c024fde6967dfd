/*
 * Starts a warp when the local player's collider is in this trigger and stands inside a warp event
 * area of the current zone. GetWarpIndex finds that area in the event table and returns its warp
 * index. Return-home warps show a message on entry; other warps send one schedule-warp packet,
 * after which bSendWarpPacket blocks repeats until Reset. Nothing happens during the tutorial or
 * without AssetBundleManager.Instance.
 */
using System;
using UnityEngine;

public class Warp_TriggerBox : MonoBehaviour
{
    /// <summary>
    /// Widens each event area on every side; X bounds of 10 to 12 accept 9.7 to 12.3.
    /// </summary>
    private float fOffset = 0.3f;
    private bool bSendWarpPacket = false;

    /// <summary>
    /// Static, so it is shared by every instance, and Reset does not clear it.
    /// </summary>
    public static bool SendWarpPacketFromTriggerBox = false;
		
	void OnTriggerEnter(Collider collider)
    {
        if ((bool)AssetBundleManager.Instance)
        {
	        if (QuestManager.Instans.IsTutorial)
		        return;

            EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
            if (myself != null)
            {
                if (myself.m_Collider == collider)
                {
                    if (!bSendWarpPacket)
                    {
                        int idx = GetWarpIndex(myself.target.position);
                        if (idx != -1)
                        {
                            // Return-home warps only show a message, and only when the current
                            // state object is named GameField. No packet is sent, and
                            // bSendWarpPacket stays false.
                            if (IsReturnHomeWarp(idx) == true)
                            {
                                Component currentState = Managers.Procedure.CurrentComponent;
                                if (currentState != null)
                                {
                                    switch (((UnityEngine.Object)Managers.Procedure.CurrentState).name)
                                    {
                                        case "GameField": GameField.ReturnHomeMessage(); break;
                                    }
                                }
                                
                            }
                            else
                            {
                                SendWarpPacket(idx);
                            }
                            
                        }
                    }                                                            
                }
            }
	   }
    }

    /// <summary>
    /// Checks again every physics step, so a player who enters the trigger outside an event area
    /// still warps after walking into one. Return-home warps are skipped here, so their message
    /// appears only on entry.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        if ((bool)AssetBundleManager.Instance)
        {
	        if (QuestManager.Instans.IsTutorial)
		        return;

            EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
            if (myself != null)
            {
                if (myself.m_Collider == collider)
                {
                    if (!bSendWarpPacket)
                    {
                        int idx = GetWarpIndex(myself.target.position);
                        if (idx != -1)
                        {
                            if (IsReturnHomeWarp(idx) == false)
                            {
                                SendWarpPacket(idx);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the guard flags before sending, so later enter and stay calls do nothing until Reset.
    /// </summary>
    void SendWarpPacket(int dwIndex)
    {
        bSendWarpPacket = true;
        SendWarpPacketFromTriggerBox = true;

        GameField.bWarpZoneFloor = true;
        
        AssetBundleManager.Instance.bWarpZoneChange = true;

        Managers.Packet.sendScheduleWarp(dwIndex);
    }

    /// <summary>
    /// Returns the warp index of the first matching row in table enumeration order, or -1 when no
    /// row matches.
    /// </summary>
    int GetWarpIndex(Vector3 vPos)
    {
	    GameTableStruct.EVENTS_TABLE _table;
        foreach (var kv in Managers.table.m_tbl_Event.Values)
        {
	        _table = kv;
	
            // Only rows for the current zone and event type 30000 are tested, on X and Z only;
            // height is ignored.
            if(_table.wZoneID == Managers.Procedure.sCurZoneID)
	        {
	            switch (_table.dwEventType1)
	            {
		            case 30000:
                            if( (_table.fMinX - fOffset <= vPos.x) && (_table.fMaxX + fOffset >= vPos.x) &&
						        (_table.fMinZ - fOffset <= vPos.z) && (_table.fMaxZ + fOffset >= vPos.z) )
				                return (int)_table.dwEventType2;
			                break;
	            }
	        }
        }

        return -1;
    }

    /// <summary>
    /// An index missing from the warp table counts as a normal warp.
    /// </summary>
    bool IsReturnHomeWarp(int idx)
    {
        GameTableStruct.WARP_TABLE warp = null;
        if(Managers.table.m_tbl_Warp.TryGetValue(idx, out warp) == true)
        {
            return warp.byGoHomeType == 1;
        }

        return false;
    }

    /// <summary>
    /// Lets this trigger warp again after a packet was sent.
    /// </summary>
    public void Reset()
    {
        bSendWarpPacket = false;
    }
}

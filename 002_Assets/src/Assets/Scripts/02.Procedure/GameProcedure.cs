/*
 * Keeps one active game-state object as a child of this component's GameObject and swaps it as the
 * game moves between states and zones. SetState passes the new state type to the packet layer and
 * starts the UI's state coroutine, then destroys the old state object and builds a fresh one
 * carrying a component of that type. Re-entering GameField is the exception: it re-runs Awake on
 * the existing component instead. ZoneChange maps a zone ID to a state type and scene name, loads
 * that scene, then calls SetState.
 */
using UnityEngine;
using System;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

public class GameProcedure : MonoBehaviour {
    private GameObject currentState = null;
    public Type CurrentStateType = null;
    public Type PreStateType = null;
    public short wZoneID;
    public short wRoomID;

    public short sCurZoneID;
    public byte byZoneFloorID;
    public byte byCurZoneFloorID;

	//For skip Scene Re-construction
	public bool bDontClear = false;

	public GameObject CurrentState
    {
        get
        {
            return currentState;
        }
    }

    /// <summary>
    /// Returns null when no state object exists; otherwise looks up the component of
    /// CurrentStateType on it.
    /// </summary>
    public Component CurrentComponent
    {
        get
        {
            if( CurrentState == null ) return null;
            return CurrentState.GetComponent( CurrentStateType );
        }
    }

    public void StartPMO()
    {
        Component comp = SetState( typeof( SessionLogin ) );
		KakaoManager.nSessionLevel = 1;
    }

    public Component SetState( Type newStateType )
    {
		Managers.Packet.SetState(newStateType);

		// For every state except GameRoom, bFireFX is set on the player's Event_Script child, but
		// only when both the entity and its GameObject exist.
		if ( newStateType != typeof( GameRoom ) )
		{
			EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
			if (myself != null && myself.entityGO != null )
			{
				Event_Script colScript = myself.entityGO.GetComponentInChildren<Event_Script>();
				if ( colScript )
				{
					colScript.bFireFX = true;
				}
			}
		}

        StartCoroutine(UIManager.Inst.SetState(newStateType));
        NGStatus.s_bInitStatus = false;

		if(newStateType == typeof( GameField ))
		{
	        // Same-type GameField re-entry keeps the existing object and resets it by calling
	        // Awake again, so PreStateType is left unchanged; if no GameField component is found,
	        // null is returned.
	        if (currentState != null && CurrentStateType == newStateType)
	        {
				GameField gmm = currentState.GetComponent<GameField>();
				if (gmm != null)
				{
					gmm.Awake();
					GameField.bGameBattleSceneChange = false;
					GameFieldBattle.bGameBattleCameraMove = true;
					Managers.bCheckFieldArea = false;
				}

				return gmm;
	        }
	        else
	        {
				if(currentState != null)
	            	Destroy(currentState);
		        // PreStateType is assigned before CurrentStateType so it holds the state being
		        // left.
		        PreStateType = CurrentStateType;
	            CurrentStateType = newStateType;
        

	            // The object is named with the type's ToString, which is the name getComponent
	            // compares against.
	            currentState = new GameObject((newStateType).ToString());
	            currentState.transform.parent = gameObject.transform;

	            Component retComponent = currentState.AddComponent(newStateType);
				return retComponent;
	        }
		}
		else
		{
	        if (currentState != null)
            	Destroy(currentState);
	        PreStateType = CurrentStateType;
            CurrentStateType = newStateType;
       

            currentState = new GameObject((newStateType).ToString());
            currentState.transform.parent = gameObject.transform;

            Component retComponent = currentState.AddComponent(newStateType);
			return retComponent;
		}
    }

	public void ZoneChange(short sZoneID, byte byZoneFloorID)
	{
		Type newType = TableHelper.GetZoneClassType( sZoneID );
		if(newType != null)
		{
			// Staying in the same zone sets bDontClear and only updates the floor ID.
			if(sCurZoneID == sZoneID)
			{
				bDontClear = true;
				if(byCurZoneFloorID != byZoneFloorID)
				{
					byCurZoneFloorID = byZoneFloorID;
				}
			}
			else
			{
				bDontClear = false;
				sCurZoneID = sZoneID;
				byCurZoneFloorID = byZoneFloorID;

				if(newType == typeof(GameField))
				{
					Managers.ClearGameFieldAreaObjLists();
    			}
			}

			// In zone 2, while the running event has index 1, a fixed scene and GameSchedule are
			// used instead of the zone's own type, returning before the normal scene load.
			if(sZoneID == 2)
			{
				if(Managers.eventMgr.m_Excuter.m_ExcuteEvent != null
					&& Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo != null
					&& Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex == 1)
				{
					AssetBundleManager.Instance.LoadScene("PMO_AR_Grave");
					Component comp = SetState(typeof(GameSchedule) );
					return;
				}
			}


			string strScene = TableHelper.GetSceneName(sZoneID);
			// With an empty scene name nothing loads and the state is unchanged, though the zone
			// fields above were already updated.
			if( strScene != string.Empty )
			{
				if( strScene == "MyRoom")
				{
					// When a gameRoom already exists, the Empty scene is loaded while curScene is
					// still recorded as MyRoom.
					if(AssetBundleManager.Instance.gameRoom != null)
					{
						AssetBundleManager.Instance.LoadScene("Empty");
						AssetBundleManager.Instance.curScene = "MyRoom";
					}
					else
					{
						AssetBundleManager.Instance.LoadScene(strScene);
					}
				}
				else
				{
					AssetBundleManager.Instance.LoadScene(strScene);
				}
				Component comp = SetState(newType);
			}
		}
	}

	public Component getComponent(string szStateName)
	{
		if(CurrentState != null)
		{
			if(CurrentState.name == szStateName)
				return CurrentComponent;
		}

		return null;
	}

    public void OnDestroy()
    {
        Destroy(currentState);
    }
}

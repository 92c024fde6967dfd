/*
 * Keeps a session socket and a game socket, only one of which is active as chosen by ServerType,
 * and sends all outgoing packets through that active socket. Each frame Update checks whether the
 * active socket is still connected. After a short delay it starts a reconnect, and after the
 * state's disconnect time it gives up and sets a disconnect message. A session connect that a game
 * connect hasn't replaced within five seconds opens a message box that quits the app. A game
 * reconnect runs reConnect, then DisConnectSocket with "reGame", then funcGameRDisConnect, and
 * half a second later reConnectGameServer, which reconnects and re-sends the character list and
 * version requests.
 */
using System;
using UnityEngine;

public partial class PacketHandler : MonoBehaviour
{
	/// <summary>
	/// Indexes into socket and the values ServerType takes.
	/// </summary>
	public const int	SESSION = 0;
	public const int	GAME	= 1;

	/// <summary>
	/// Selects the socket that SendPck uses and that CheckSocketConnect watches.
	/// </summary>
	public int			ServerType;

	private string		strErrorMsg = string.Empty;

	private float		ErrDspTime;

	public int			nPort_SS;											// [GAME server port]
	
	public bool			IsReConnect;
	public bool			IsDisConnect;
	public bool			IsRCGameStart;
	public bool			IsRCBattle;
	public bool			isGameseverConnect;
	
	private int			reSendRewardList;
	private bool		bIsScheduleReqPck;
	private bool		bApplicationQuit;
	public  static bool	pauseParser = false;
	/// <summary>
	/// Seconds the active socket has been seen disconnected; reset to zero while connected or once
	/// a disconnect is declared.
	/// </summary>
	public  float		fSocketCheckTime;
	private bool		bSessionNetworkCheck = false;
	
	public Vector3		vRCPos = Vector3.zero;
	public static bool	rcGField = false;
	private int			nRCGFIndex = 0;
	private bool		bRCAutoMove = false;
	
	private APISocket[]	socket = new APISocket[2];							// [SESSION:0/GAME:1]
	public RequestPck	reqPck = new RequestPck();

	public string		szIP_SS = string.Empty;

	public int			RCPlayerSID	= -1;
	public int			RCMonsterSID	= -1;
	public string		ReconnectMSG = string.Empty;
	private	GUIStyle	style = new GUIStyle();

	/// <summary>
	/// After this many disconnected seconds a reconnect is attempted; fDisConnectTime, set by
	/// SetState, is the limit before giving up.
	/// </summary>
	private float		fSocketDelayTime	= 5.0f;
	public  float		fDisConnectTime		= 20.0f;
	private float		fSessionNetworkCheckTime = 5.0f;

	/// <summary>
	/// Holds the latest packet sent to the game server while it was down, kept only while bsavedata
	/// is true; remainTaskPck sends it, and reConnect clears bsavedata so packets sent during a
	/// reconnect are dropped.
	/// </summary>
	byte[] saveSenddata = null;
	bool bsavedata = false;
	
	int nGamereConnectState = 0;
	int nTokenCheckCount = 0;

	static	PacketHandler	_packet = null;
		public static PacketHandler		Instance
	{
		get { return _packet; }
	}
	string szPresentAccount = string.Empty;
	sendPck_TalkManConnection pckTalkManData= null;
	sendPck_Diet			  pckDietdata	= null;
	sendPck_PocketMoney		  pckPocketMoneydata = null;
	sendPck_Preaching		  pckPreachingdata = null;

	void Awake()
	{
		// The last PacketHandler to wake becomes Instance.
		_packet = this;
		style.font = UICommon.fontBig;
		style.normal.textColor = Color.white;
		style.alignment = TextAnchor.MiddleCenter;
	}
	
	void OnDestroy()
	{
		if(socket[SESSION] != null)
			socket[SESSION].ShutDown();
		
		if(socket[GAME] != null)
			socket[GAME].ShutDown();
	}

	public void SocketRelese()
	{
		socket[SESSION].Close();
		socket[GAME].Close();
	}

	void FixedUpdate()
	{
		// 패킷 패처 
		PacketParser();
	}
	
	void Start()
	{
		CEncrypt.ASEInitKey();
	}
	

	/// <summary>
	/// Room, field and battle states give up after 10 seconds without a connection, every other
	/// state after 20.
	/// </summary>
	public void SetState(Type StateType)
	{
		if (StateType == typeof(GameRoom))
		{
			fDisConnectTime = 10f;
		}
		else if (StateType == typeof(GameField))
		{
			fDisConnectTime = 10f;
		}
		else if (StateType == typeof(GameFieldBattle))
		{
			fDisConnectTime = 10f;
		}
		else if (StateType == typeof(GameBattle))
		{
			fDisConnectTime = 10f;
		}
		else
		{
			fDisConnectTime = 20f;
		}
	}

	/// <summary>
	/// With fDisConnectTime 10, reConnect is called on every frame from just past 5 s while
	/// IsReConnect is false; past 10 s IsDisConnect is set and counting stops until ServerConnect
	/// clears it.
	/// </summary>
	void CheckSocketConnect()
	{
		if(bApplicationQuit) // 종료되면 체크 안함 
		{
			return;
		}

		if (ConnectedSocket(ServerType))
		{
			fSocketCheckTime = 0;
		}
		else
		{
			if (! IsDisConnect)
			{
				fSocketCheckTime += Time.deltaTime;
				if(fSocketCheckTime > fDisConnectTime)
				{
					fSocketCheckTime = 0;
					IsReConnect = false;
					IsDisConnect = true;
					ReconnectMSG = "서버와 접속이 끊겼습니다.";
				}
				else if (fSocketCheckTime > fSocketDelayTime && IsReConnect == false)
				{
					reConnect();
				}
			}
			else
			{
				fSocketCheckTime = 0;
			}
		}
		
		
	}

	void Update()
	{
		CheckSocketConnect();

		// Counts down only after a session connect; connecting to the game server clears
		// bSessionNetworkCheck and stops this.
		if(bSessionNetworkCheck && ServerType == SESSION)
		{
			fSessionNetworkCheckTime -= Time.deltaTime;
			if(fSessionNetworkCheckTime < 0.0f)
			{
				bSessionNetworkCheck = false;
				NGMessageBox.Inst.Open("알림", "네트워크가 불안정하여 접속에 실패하였습니다. 다시 실행 해주세요.", NGMessageBox.eMessageBoxType.OK, delegate(NGMessageBox.eMessageBoxType type)
				{
					Application.Quit();
				});
			}
		}
	}


#region Connect & Send

	/// <summary>
	/// Connecting one socket type disconnects the other, so only one stays live. Clearing
	/// IsDisConnect lets the connection watch resume.
	/// </summary>
	public void ServerConnect(string szIP, int port, int serverType, APISocket.FunctionConnect funConnect)
	{
		ServerType = serverType;
		// The session port passes through ConfigMgr.ServerPort first; the game port is used as
		// given.
		if (serverType == SESSION) port = ConfigMgr.ServerPort(port);

		if(serverType == GAME)
		{
			isGameseverConnect = true;
			DisConnectSocket(SESSION, "Session");
			ConnetServer(szIP, port, GAME, funConnect);
			bSessionNetworkCheck = false;
		}
		else if(serverType == SESSION)
		{
			DisConnectSocket(GAME, "Game");
			ConnetServer(szIP, port, SESSION, funConnect);

			if (Application.platform == RuntimePlatform.WindowsWebPlayer)
			{
				bool prefetchsock = UnityEngine.Security.PrefetchSocketPolicy("203.0.113.45", 12323);
			}
			bSessionNetworkCheck = true;
			fSessionNetworkCheckTime = 5.0f;
		}
		IsDisConnect = false;
	}

	/// <summary>
	/// Reports true for the inactive type or a socket not yet created, so the watch only counts
	/// time while the active socket exists and is down.
	/// </summary>
	public bool ConnectedSocket(int type)
	{
		if(ServerType == type)
		{
			if(socket[type] == null)
				return true;
			return socket[type].Connected();
		}

		return true;
	}

	/// <summary>
	/// The name picks the completion callback, and an unknown name returns without disconnecting.
	/// When the socket is already down the callback runs at once, so the reconnect chain still
	/// continues.
	/// </summary>
	public void DisConnectSocket(int type, string szTypeName)
	{
		if(socket[type] == null)
			return;

		APISocket.FunctionDisConnect FunDiscon = null;
		switch(szTypeName)
		{
		case "Session":	FunDiscon = new APISocket.FunctionDisConnect(funcSessionDisConnect);	break;
		case "Game":	FunDiscon = new APISocket.FunctionDisConnect(funcGameDisConnect);	break;
		case "reSession": FunDiscon = new APISocket.FunctionDisConnect(funcSessionRDisConnect);	break;
		case "reGame":	FunDiscon = new APISocket.FunctionDisConnect(funcGameRDisConnect);	break;
		default:		return;
		}

		if(socket[type].Connected())
			socket[type].DisConnect(FunDiscon);
		else
		{
			if(FunDiscon != null)
				FunDiscon();
		}
	}

	/// <summary>
	/// Unlike ConnectedSocket, this returns false for the inactive type or a missing socket.
	/// </summary>
	public bool ConnectedSocket2(int type)
	{
		if(ServerType == type)
		{
			if(socket[type] == null)
				return false;
			return socket[type].Connected();
		}

		return false;
	}
#endregion

#region FunctionCallBack
	void funcSessionDisConnect()
	{
	}
	void funcGameDisConnect()
	{
	}
	void funcSessionRDisConnect()
	{
		// Setting IsReConnect stops CheckSocketConnect from calling reConnect again while the
		// login runs.
		IsReConnect = true;
		SessionLogin.ServerConnect();
	}
	/// <summary>
	/// Restores the field position, destination and auto-move saved by funcGameRDisConnect.
	/// </summary>
	void funcRCField()
	{
		EntityMgr.Instance.GetEntityMySelf().PlayerSetPos(vRCPos.x, vRCPos.z);
		rcGField = false;
		EntityMyself.destIndex = nRCGFIndex;
		EntityMgr.Instance.GetEntityMySelf().entityGO.transform.position = new Vector3(vRCPos.x, vRCPos.y, vRCPos.z);

		if(bRCAutoMove)
		{
			EntityMyself.bAutoSchedule = true;
			EntityMgr.Instance.GetEntityMySelf().AutoMove(EntityMyself.destIndex);

			if (UIManager.Inst.ngFieldMenu != null)
			{
				UIManager.Inst.ngFieldMenu.goMenus[(int)NGFieldMenu.eHideMenus.AUTO_CANCEL].SetActive(true);
				UIManager.Inst.ngFieldMenu.goMenus[(int)NGFieldMenu.eHideMenus.MOVE].SetActive(false);
			}
		}
	}
	void funcGameRDisConnect()
	{
		// The rcGField flag makes the position save happen once per reconnect; funcRCField clears
		// it.
		if (Managers.Procedure.CurrentStateType == typeof(GameField) && ! rcGField)
		{
			EventScript.DialogEnd();
			vRCPos = EntityMgr.Instance.GetEntityMySelf().entityGO.transform.localPosition;
			rcGField = true;
			nRCGFIndex = EntityMyself.destIndex;
			bRCAutoMove = EntityMyself.bAutoSchedule;
			EntityMgr.Instance.ClearInput();
		}

		IsReConnect = true;
		Managers.eventMgr.ClearAll();

		Managers.FamilyData.child.buffList.Clear();// 패킷이 끊길 때 병원 이있을때 닫아준다.

		if (UIManager.Inst.ngTownHospital != null)
		{

			if (UIManager.Inst.ngTownHospital.gameObject.activeSelf)
			{
				UIManager.Inst.ngTownHospital.gameObject.SetActive(false);
				Managers.uiDialog.Active(false);
			}
		}

		if(UIManager.Inst.ngTownChurch != null)
		{
			if (UIManager.Inst.ngTownChurch.gameObject.activeSelf)
			{
				UIManager.Inst.ngTownChurch.gameObject.SetActive(false);
				Managers.uiDialog.Active(false);
			}
		}

		// Calls reConnectGameServer by name after 0.5 seconds.
		Invoke("reConnectGameServer", 0.5f);
	}
#endregion

	public bool SokectNULL(int type)
	{
		return socket[type] == null;
	}

	private void ConnetServer(string szIP, int port, int type, APISocket.FunctionConnect funConnect)
	{
		if(socket[type] == null)
		{
			socket[type] = new APISocket();
		}
		socket[type].funConnect = funConnect;
		bool success = socket[type].CreateAndConnect(szIP, port);
	}

	/// <summary>
	/// Data over 7000 bytes is only logged and is still sent. Nothing is sent while reqPck reports
	/// a blocking packet still outstanding. For a one-byte packet the sub-ID registered for the
	/// response is 0.
	/// </summary>
	public void SendPck(byte[] data)
	{
		if(data.Length > 7000)
		{
			GFDebug.Log ("Server로 전송하는 Data Size가 비정상입니다.// SendSize : "+ data.Length);
		}

		if(socket[ServerType] == null)
			return;

		if(! socket[ServerType].Connected())
		{
			if(ServerType == GAME && bsavedata)
				saveSenddata = data;

			return;
		}

		if(reqPck.IsRemainBlockPck())
			return;

		reqPck.SendPckResponsePck(data[0], data.Length > 1 ? data[1] : (byte)0);
		socket[ServerType].Send(data);
	}
	
	/// <summary>
	/// Turns on saving of unsent game packets and flushes the one already held.
	/// </summary>
	private void remainTaskPck()
	{
		bsavedata = true;
		if(saveSenddata != null)
		{
			socket[ServerType].Send(saveSenddata);
			saveSenddata = null;
		}
	}
	
	public void SendPacket(string szDebugMsg, byte packetID)
	{
		SendPacket(szDebugMsg, packetID, 0, null);
	}
	public void SendPacket(string szDebugMsg, byte packetID, byte pakcetSubID)
	{
		SendPacket(szDebugMsg, packetID, pakcetSubID, null);
	}
	/// <summary>
	/// A sub-ID of 0 builds a packet without a sub-ID, and an empty debug message skips the log.
	/// </summary>
	public void SendPacket(string szDebugMsg, byte packetID, byte pakcetSubID, object data)
	{
		if(szDebugMsg != string.Empty)
		{
			GFDebug.Log( "Send Packet [" + szDebugMsg + "]");
		}

		sendPacket pakcet;
		if(pakcetSubID == 0)
		{
			pakcet = new sendPacket(packetID);
		}
		else
		{
			pakcet = new sendPacket(packetID, pakcetSubID);
		}

		if( null != data)
		{
			pakcet.makeSendPacket(data);
		}

		SendPck(pakcet.Data);
	}

	public void reConnect()
	{
		NotifyDisConnect();

		// Packets sent from here until remainTaskPck runs are not saved for resending.
		bsavedata = false;
		reqPck.ResponsePckClear();

		if(ServerType == GAME)
		{
			DisConnectSocket(GAME, "reGame");
		}
	}
	
	void reConnectGameServer()
	{
		// Type 1 is GAME; it uses the stored game address and port, with SendCloseReq as the
		// connect callback. The version request follows 1 second later.
		Managers.Packet.ServerConnect(szIP_SS, nPort_SS, 1, new APISocket.FunctionConnect(SendCloseReq) );
		Invoke("reCharacterVersion", 1f);
	}

	/// <summary>
	/// RCPlayerSID becomes this client's socket ID; RCMonsterSID takes the first NPC or monster in
	/// enumeration order and stays unchanged if there is none.
	/// </summary>
	public void reConnectPr()
	{
		foreach(Entity tmp in EntityMgr.Instance.Mgr.Values)
		{
			RCPlayerSID = EntityMgr.Instance.MySocketID;

			if(tmp is EntityNpc || tmp is EntityMonster)// [Horse 제외]
			{
				RCMonsterSID = tmp.m_dwSocketID;	
				break;
			}
		}
	}
	
	void SendCloseReq()
	{
		// Payload is the user ID's length as one byte, then the ID string.
		sendPacket pakcet = new sendPacket((byte)(CG.CHARACTER), (byte)(CG_CHARACTER.CONNECT_CHARACTER_LIST));
		pakcet.InsertBYTE((byte)Managers.StrLength(Managers.FamilyData.Userid));
		pakcet.InsertString(Managers.FamilyData.Userid);

		SendPck(pakcet.Data);
	}
	
	public void reCharacterVersion()
    {
        sendPck_CharacterVersion pck = new sendPck_CharacterVersion();
        // Convert.ToByte throws OverflowException for an ID longer than 255 characters.
        pck._accountidLength = System.Convert.ToByte(SessionLogin.ID.Length);
        pck._accountid = SessionLogin.ID;
        pck._ver = SessionLogin.gamever;

        sendCharacterVersion(pck);
    }
}

// Stand-in for the session server: login, the server list and the game server's address.
public partial class GameServer
{
	[Packet(0x01, 0x01, session: true)]
	void SessionLogin(Conn c, revPacket packet)
	{
		var req = Read<sendPck_SessionLoginUserInfo>(packet);
		Account a = world.GetOrCreate(req._accountid);
		if (a.password == null) a.password = req._password;
		c.account = a;
		string cotp = a.password == req._password ? a.otp : "";
		Reply(c, 0x01, 0x01, new revPck_SessionLoginUserInfo { strOPTsize = Len(a.otp), strOPT = a.otp, strWebOPTsize = Len(a.otp), strWebOPT = a.otp, strCOPTsize = Len(cotp), strCOPT = cotp });
	}

	[Packet(0x01, 0x02, session: true)]
	void SessionServerList(Conn c, revPacket packet)
	{
		var list = new revPck_SessionLoginServerlist { nGroupCount = 1 };
		var group = new ServerGroup { servergroupid = 0, servergroupname = "Local", servergroupnameLength = Len("Local"), servercount = 1 };
		group.arServerlist.Add(new Serverlist { serverid = 0, servername = "127.0.0.1", servernameLength = Len("127.0.0.1"), usercount = world.accounts.Count, maxuser = 1000, service = 1 });
		list.arGroup.Add(group);
		Reply(c, 0x01, 0x02, list);
	}

	[Packet(0x01, 0x03, session: true)]
	void SessionGameServer(Conn c, revPacket packet)
	{
		var req = Read<sendPck_SessionLoginGameserver>(packet);
		// Whatever server index is asked for, the answer is the loopback address and this
		// process's GamePort; the index is only echoed back.
		Reply(c, 0x01, 0x03, new revPck_SessionLoginGameServer { byServerIndex = (byte)req._subidx, byIPLength = Len("127.0.0.1"), strIP = "127.0.0.1", nPort = GamePort });
	}
}

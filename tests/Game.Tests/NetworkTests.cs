/*
 * Checks the client's network layer and its recovery from lost connections. NetworkTests sends
 * packet objects through sendPacket and reads them back with revPacket, unpacks a hand-built
 * compressed batch, and exchanges packets between two APISockets over a loopback TCP listener.
 * ReconnectTests drives a player in her room while the server holds back a reply, drops her
 * connection or stays down. Each socket test polls in short sleeps because delivery happens on the
 * socket's side, and it runs EngineLoop.Frame when the PacketHandler has to act on what arrived.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The network layer (jobs 2:9, 1:36, 0:18): packet layouts, compression, the dispatcher and the socket.
public class NetworkTests : GameTest
{
	[Fact]
	public void MakeSendPacketReadsBackThroughMakeClass()
	{
		var start = new sendPck_GameStart { byDeviceType = 1, sTokenLen = 5, szToken = "token", byUserIdLen = 4, szUserId = "kim1",
			nClientId = 1234567890123L, byVerLen = 3, szVer = "1.0", byDeviceLength = 7, szDeviceID = "기기1" };
		var rank = new revPck_TotalRankUserInfo { dwCount = 2 };
		rank.TotalRankList.Add(new revPck_TotalRankUserInfo.TotalRankInfo { dwOrder = 1, dwRank = 3, byAccountLen = 1, szAccount = "a", dwScore = 900, bySex = 1, byGrade = 2, byUrlLen = 0, szUrl = "", byFNameLen = 3, szFName = "Kim" });
		rank.TotalRankList.Add(new revPck_TotalRankUserInfo.TotalRankInfo { dwOrder = 2, dwRank = 4, byAccountLen = 2, szAccount = "bb", dwScore = 800, byUrlLen = 4, szUrl = "http", byFNameLen = 3, szFName = "Lee" });
		var state = new revPck_MyInfoState { byObesity = 2, byLove = 9 };
		// Non-default entries in the state arrays, one of them negative, so that AssertSameFields
		// also compares array elements after the round trip.
		state.arState[30] = -5;
		state.arState2[3] = 48000;

		// Each object is written by makeSendPacket under sub ID 0x27 and read by makeClass into a
		// fresh instance of its own type.
		foreach (object sent in new object[] { start, rank, state })
		{
			var packet = new sendPacket(0x59, 0x27);
			packet.makeSendPacket(sent);
			var received = new revPacket(packet.Data);
			Assert.Equal(0x27, received.readSubID());
			object copy = Activator.CreateInstance(sent.GetType());
			received.makeClass(copy);
			AssertSameFields(sent, copy);
		}
	}

	/// <summary>
	/// Compares public fields recursively. A list or array is compared by count and then by
	/// element: primitives directly, and anything else, such as a TotalRankInfo, field by field.
	/// </summary>
	static void AssertSameFields(object expected, object actual)
	{
		foreach (var field in expected.GetType().GetFields())
		{
			object e = field.GetValue(expected), a = field.GetValue(actual);
			if (e is System.Collections.IList)
			{
				var el = (System.Collections.IList)e; var al = (System.Collections.IList)a;
				Assert.Equal(el.Count, al.Count);
				for (int i = 0; i < el.Count; i++)
				{
					if (el[i].GetType().IsPrimitive) Assert.Equal(el[i], al[i]);
					else AssertSameFields(el[i], al[i]);
				}
			}
			else
				Assert.Equal(e, a);
		}
	}

	[Fact]
	public void CompressedBatchSplitsIntoItsPackets()
	{
		var first = new sendPacket(0x08, 0x0A);
		first.InsertDWORD(777);
		var second = new sendPacket(0x4A, 0x4D);
		second.InsertDWORD(12);
		second.InsertDWORD(34);
		byte[] a = first.Data, b = second.Data;

		// batch: [len][packet] [len][packet] [len][packet] with the last two the same, LZF coded as a literal run and a back copy
		var batch = new List<byte>();
		foreach (byte[] p in new[] { a, b })
		{
			// Every packet is framed by its length as a 2-byte short from BitConverter, which uses
			// the machine's byte order.
			batch.AddRange(BitConverter.GetBytes((short)p.Length));
			batch.AddRange(p);
		}
		// The repeated tail is the last length prefix plus packet b, so half = 2 + b.Length bytes.
		int half = 2 + b.Length;
		// In LZF a control byte below 32 starts a literal run of control + 1 bytes, so this one
		// copies the whole batch as it is. That only works while the batch is at most 32 bytes.
		var lzf = new List<byte> { (byte)(batch.Count - 1) };
		lzf.AddRange(batch);
		// A back reference: length code 7 plus the extra byte (half - 9) plus LZF's implicit 2
		// gives half bytes, and offset (half - 1) + 1 reaches half bytes back, to b's length
		// prefix. This needs half to be at least 9.
		lzf.AddRange(new byte[] { (byte)(7 << 5 | (half - 1) >> 8), (byte)(half - 9), (byte)((half - 1) & 0xFF) });

		var compressed = new sendPacket(APISocket.PACKET_COMPRESS);
		compressed.InsertWORD((short)lzf.Count);
		// The uncompressed size: the literal batch plus the copied half.
		compressed.InsertWORD((short)(batch.Count + half));
		compressed.InsertBYTEArray(lzf.ToArray());

		var socket = new APISocket();
		new revPacket(compressed.Data).readCompress(ref socket);
		Assert.Equal(a, socket.GetPacket());
		Assert.Equal(b, socket.GetPacket());
		Assert.Equal(b, socket.GetPacket());
		Assert.Null(socket.GetPacket());
	}

	[Fact]
	public void APISocketSendsAndReceivesOverLoopback()
	{
		CEncrypt.ASEInitKey();
		// Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			bool connected = false;
			var client = new APISocket();
			client.funConnect = () => connected = true;
			Assert.True(client.CreateAndConnect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
			Assert.True(connected && client.Connected());
			// The accepted socket is wrapped in an APISocket so both ends use the same framing.
			var server = new APISocket(listener.AcceptSocket());

			var request = new sendPacket(0x01, 0x05);
			request.InsertDWORD(42);
			client.Send(request.Data);
			Assert.Equal(request.Data, WaitPacket(server));

			var reply = new sendPacket(0x01, 0x05);
			// A 5000-character payload checks that a long packet still arrives whole as one
			// packet.
			reply.InsertString(new string('x', 5000));
			server.Send(reply.Data);
			Assert.Equal(reply.Data, WaitPacket(client));

			server.Close();
			// Polls for up to 200 × 10 ms = 2 s for the client to notice that the server closed.
			for (int i = 0; i < 200 && client.Connected(); i++)
				System.Threading.Thread.Sleep(10);
			Assert.False(client.Connected());
		}
		finally { listener.Stop(); }
	}

	/// <summary>
	/// Polls about every 10 ms, 300 times, roughly 3 s. It returns null on timeout, so the caller's
	/// Assert.Equal fails instead of hanging.
	/// </summary>
	static byte[] WaitPacket(APISocket socket)
	{
		for (int i = 0; i < 300; i++)
		{
			byte[] packet = socket.GetPacket();
			if (packet != null)
				return packet;
			System.Threading.Thread.Sleep(10);
		}
		return null;
	}

	// A PacketHandler connected as the game socket to a loopback server socket.
	static PacketHandler ConnectHandler(TcpListener listener, out APISocket server)
	{
		var handler = new GameObject("KakaoManager").AddComponent<PacketHandler>();
		// One frame runs before connecting, so the new component has been through its first frame.
		EngineLoop.Frame();
		handler.ServerConnect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, PacketHandler.GAME, null);
		// AcceptSocket blocks until the handler's connection arrives, so it has to come after
		// ServerConnect.
		server = new APISocket(listener.AcceptSocket());
		return handler;
	}

	[Fact]
	public void PacketParserRoutesAPacketToItsParser()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			APISocket server;
			ConnectHandler(listener, out server);
			// Reset to 0 so that the loop below can tell when the packet has arrived.
			Managers.FamilyData.dwMailCount = 0;

			var coin = new sendPacket(0x4A, 0x4D);		// ParserGPSCoin: DWORD -> FamilyData.dwMailCount
			coin.InsertDWORD(7);
			server.Send(coin.Data);
			for (int i = 0; i < 300 && Managers.FamilyData.dwMailCount == 0; i++)
			{
				System.Threading.Thread.Sleep(10);
				EngineLoop.Frame();
			}
			Assert.Equal(7, Managers.FamilyData.dwMailCount);
		}
		finally { listener.Stop(); }
	}

	[Fact]
	public void RequestWaitsForItsReply()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			APISocket server;
			PacketHandler handler = ConnectHandler(listener, out server);
			handler.sendFriendInvitation("friend");		// 0x4A 0x44: watched until its reply
			// The bytes are main ID, sub ID, then the length 6 of "friend" followed by its six
			// characters.
			Assert.Equal(new byte[] { 0x4A, 0x44, 6, (byte)'f', (byte)'r', (byte)'i', (byte)'e', (byte)'n', (byte)'d' }, WaitPacket(server));
			Assert.False(handler.reqPck.IsResponsePckEmpty());

			var reply = new sendPacket(0x4A, 0x44);
			reply.InsertBYTE(1);					// ParserFriendInvitation: byResult 1
			server.Send(reply.Data);
			for (int i = 0; i < 300 && !handler.reqPck.IsResponsePckEmpty(); i++)
			{
				System.Threading.Thread.Sleep(10);
				EngineLoop.Frame();
			}
			Assert.True(handler.reqPck.IsResponsePckEmpty());
		}
		finally { listener.Stop(); }
	}
}

// 1:36, 0:18: a game connection dropped in the room comes back by itself (reconnect, character version, back to the
// room); a request the server leaves unanswered makes the game connect again; a server that stays down brings up the
// "tap to reconnect" overlay.
public class ReconnectTests : GameTest
{
	/// <summary>
	/// The game socket is connected and neither the reconnect flag nor the disconnect flag is set.
	/// </summary>
	static bool Back() { return Managers.Packet.ConnectedSocket(PacketHandler.GAME) && !Managers.Packet.IsReConnect && !Managers.Packet.IsDisConnect; }

	[Fact]
	public void ABuyLeftUnansweredForTenSecondsMakesTheGameConnectAgain()
	{
		Account a = EnterRoom(dataDir);
		// Packs 0x63 and 2 into 0x6302, the IDs of the request the server leaves unanswered.
		Player.server.hang = 0x63 << 8 | 2;
		Player.Click("RoomMenu(Clone)/Shop");
		Player.Click("Shop(Clone)/Tabs/Dress");
		// One frame so that the Dress tab's grid exists before a cell is clicked.
		Player.Frames(1);
		Player.Click("Shop(Clone)/Dress/Grid/02");
		Player.Click("Shop(Clone)/ItemInfo/Buy");
		Assert.False(Managers.Packet.reqPck.IsResponsePckEmpty());
		// No reconnect after 9 s but one within the next 2 s, which puts the timeout between 9 and
		// 11 s.
		Player.Wait(9f);
		Assert.False(Managers.Packet.IsReConnect);
		Assert.True(Until(() => Managers.Packet.IsReConnect, 2f));
		Assert.True(Until(Back, 20f));
		Assert.True(Managers.Packet.reqPck.IsResponsePckEmpty());
		Player.Wait(3f);
		Assert.Equal(typeof(GameRoom), Managers.Procedure.CurrentStateType);
		Assert.Equal(1000, a.gold);			// the buy never reached the server
	}

	[Fact]
	public void AnItemWornInTheStorageGetsTheAnswerTheWatchdogWaitsForSoNothingReconnects()
	{
		EnterRoom(dataDir, w => w.info.EquipList.Add(new EquipItem { sSlot = 0, byItemState = (byte)DEPOSITORY_TYPE.INVEN, dwItemID = 22021, sItemCount = 1 }));
		Player.Click("RoomMenu(Clone)/Storage");
		Player.Click("Storage(Clone)/Inven/Grid/000");
		Player.Click("Storage(Clone)/EquipButton");
		// 12 s is longer than the limit the buy test measures, so no reconnect means the equip's
		// reply cleared the watch.
		Assert.False(Until(() => Managers.Packet.IsReConnect, 12f));
		Assert.True(Managers.Packet.reqPck.IsResponsePckEmpty());
	}

	[Fact]
	public void AServerThatStaysDownBringsUpTapToReconnectAndATapComesBack()
	{
		Account a = EnterRoom(dataDir);
		// The server is kept down while the connection is dropped and reset in finally, so it can
		// answer once the player taps.
		Player.server.down = true;
		try
		{
			Player.server.Drop(a);
			Assert.True(Until(() => Shown("NGConnect(Clone)/Disconnect"), 40f));	// a try after 5 s, given up after 10 s in the room
		}
		finally { Player.server.down = false; }
		// Two more seconds without a retry show that the overlay waits for the tap.
		Player.Wait(2f);
		Assert.True(Shown("NGConnect(Clone)/Disconnect"));	// it waits for the tap
		Player.Click("NGConnect(Clone)/Disconnect/BG");
		Assert.False(Shown("NGConnect(Clone)/Disconnect"));
		Assert.True(Until(Back, 20f));
		Player.Wait(3f);
		Assert.Equal(typeof(GameRoom), Managers.Procedure.CurrentStateType);
		Assert.Contains(a.info.childName, Player.Show());
	}

	[Fact]
	public void ADroppedGameConnectionReconnectsAndStaysInTheRoom()
	{
		Account a = NewFamily(dataDir);
		Player.server.Drop(a);
		// First waits until the drop is seen, so the next wait really measures a reconnect.
		Assert.True(Until(() => !Managers.Packet.ConnectedSocket(PacketHandler.GAME), 5f));
		Assert.True(Until(() => Managers.Packet.ConnectedSocket(PacketHandler.GAME) && !Managers.Packet.IsDisConnect, 20f));
		Player.Wait(3f);
		Assert.Equal(typeof(GameRoom), Managers.Procedure.CurrentStateType);
		Assert.Contains(a.info.childName, Player.Show());
	}
}

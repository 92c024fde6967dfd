using System;
using System.Threading;
using UnityEngine;
using Xunit;

// A bare game connection to the in-process server stand-in, logged in as an account of its own with a daughter, for
// the rules the server applies to a request.
sealed class RawClient : IDisposable
{
	readonly APISocket socket = new APISocket();
	public readonly Account account;

	public RawClient()
	{
		// One server is shared by every test and client in the process, and only the first one
		// starts it.
		if (Player.server == null) Player.server = GameServer.Start(Application.dataPath);
		CEncrypt.ASEInitKey();
		Assert.True(socket.CreateAndConnect("127.0.0.1", Player.server.GamePort));
		// Twelve hex digits of a fresh GUID, so each client logs in as an account no other test
		// uses.
		string id = Guid.NewGuid().ToString("N").Substring(0, 12);
		Send(0x01, 0x01, new sendPck_CharacterVersion { _accountidLength = (byte)id.Length, _accountid = id });
		Next(0x01, 0x01);
		// The server's own threads also use the world, so it is read and changed only under its
		// lock.
		lock (Player.server.world)
		{
			account = Player.server.world.accounts[id];
			account.info = new revPck_MyInfoCharacter { childName = "딸" + id.Substring(0, 4), childAge = 10, szCFamilyName = "가" + id.Substring(0, 4), byFamilyRanking = 1 };
		}
	}

	public void Send(byte id, int sub, object pck = null, Action<sendPacket> raw = null)
	{
		var packet = new sendPacket(id, (byte)sub);
		if (pck != null) packet.makeSendPacket(pck);
		raw?.Invoke(packet);
		socket.Send(packet.Data);
	}

	// The next packet with this id and sub id (others before it are passed over), or null after two seconds.
	public revPacket Next(byte id, int sub)
	{
		// 400 tries with a 5 ms sleep on each empty read make about two seconds.
		for (int i = 0; i < 400; i++)
		{
			byte[] data = socket.GetPacket();
			if (data == null) { Thread.Sleep(5); continue; }
			var packet = new revPacket(data);
			// The sub id is read, and stored on the packet, only when the id already matches.
			if (packet.ID == id && (packet.SubID = packet.readSubID()) == sub) return packet;
		}
		return null;
	}

	public T Next<T>(byte id, int sub) where T : new()
	{
		revPacket packet = Next(id, sub);
		Assert.NotNull(packet);
		var pck = new T();
		packet.makeClass(pck);
		return pck;
	}

	public void Dispose() { socket.Close(); }
}

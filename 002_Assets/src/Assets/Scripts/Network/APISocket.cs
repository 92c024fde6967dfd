/*
 * Carries framed, encrypted packets over one TCP socket, either one it connects itself or one
 * accepted from a listener. StartReceive launches a background thread per socket. That thread
 * reassembles frames from the byte stream, decrypts them, trims them to their original length and
 * queues them, or unpacks compressed bundles into the queue. The main thread polls GetPacket. Send
 * builds the matching frame and writes it under a lock on the socket. Close clears the field
 * before closing, so the receive thread's resulting exception is not logged.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

// TCP 소켓. 한 패킷의 프레임 (Constants):
//   [AA][55][본문 길이 WORD][암호 모드][원문 길이 WORD] 본문(암호화된 [ID][SubID][값...]) [55][AA]
// 받은 패킷은 큐에 쌓이고 PacketHandler.PacketParser 가 메인 스레드에서 꺼낸다.
// 압축 묶음(ID PACKET_COMPRESS)은 revPacket.readCompress 가 풀어서 AddPacket 으로 큐에 넣는다.
public class APISocket
{
	public delegate void FunctionConnect();
	public delegate void FunctionDisConnect();

	/// <summary>
	/// When the first byte of a decrypted body equals this, the body is a bundle of several
	/// packets, not a single one.
	/// </summary>
	public const byte PACKET_COMPRESS = 0xFE;

	public FunctionConnect funConnect;

	Socket sock;
	/// <summary>
	/// The receive thread and the main thread both use this queue, so every access is locked.
	/// </summary>
	Queue<byte[]> packetQueue = new Queue<byte[]>();

	public APISocket()
	{
	}

	// 서버 쪽: 받아들인 소켓으로 같은 프레임을 주고받는다.
	public APISocket(Socket accepted)
	{
		// A socket passed in here starts receiving at once, but funConnect is not called for it.
		StartReceive(accepted);
	}

	public bool CreateAndConnect(string szIP, int port)
	{
		// Any earlier socket is closed and its queued packets are dropped before the new
		// connection is made.
		Close();
		Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		try
		{
			s.Connect(szIP, port);
		}
		catch (SocketException e)
		{
			Managers.DebugLog("Connect fail " + szIP + ":" + port + " " + e.SocketErrorCode);
			s.Close();
			return false;
		}
		// The receive thread is running before funConnect runs, so replies to anything funConnect
		// sends are not missed.
		StartReceive(s);
		if (funConnect != null)
			funConnect();
		return true;
	}

	void StartReceive(Socket s)
	{
		// Disabling Nagle's algorithm sends small frames immediately instead of batching them.
		s.NoDelay = true;
		sock = s;
		// The lambda captures `s`, not the field. A replaced socket's thread keeps reading its own
		// socket until that socket closes.
		Thread thread = new Thread(() => Receive(s));
		// A background thread does not keep the process alive on exit.
		thread.IsBackground = true;
		thread.Start();
	}

	public bool Connected()
	{
		return sock != null && sock.Connected;
	}

	public void Send(byte[] data)
	{
		// A local copy is taken because Close may null the field from another thread during the
		// send.
		Socket s = sock;
		if (s == null)
			return;

		byte crypt = Constants.DATA_CRYPT_SEND;
		byte[] body = CEncrypt.Encrypt(crypt, data);
		// The frame is the header, then the encrypted body, then the two end bytes. For example, a
		// 32-byte AES body gives PACKET_INFO_SIZE + 34 bytes.
		byte[] frame = new byte[Constants.PACKET_INFO_SIZE + body.Length + 2];
		frame[Constants.POS_PCK_START1] = Constants.PACKET_START1;
		frame[Constants.POS_PCK_START2] = Constants.PACKET_START2;
		Buffer.BlockCopy(BitConverter.GetBytes((short)body.Length), 0, frame, Constants.POS_PCK_LENTH, 2);
		frame[Constants.POS_PCK_CRYPT] = crypt;
		// The plaintext length is sent so the receiver can cut off cipher padding (see the
		// Array.Resize in Receive).
		Buffer.BlockCopy(BitConverter.GetBytes((short)data.Length), 0, frame, Constants.POS_PCK_CRYPT + 1, 2);
		Buffer.BlockCopy(body, 0, frame, Constants.PACKET_INFO_SIZE, body.Length);
		frame[frame.Length - 2] = Constants.PACKET_END1;
		frame[frame.Length - 1] = Constants.PACKET_END2;
		try
		{
			// The lock keeps frames sent from different threads from interleaving on the wire.
			lock (s)
				s.Send(frame);
		}
		catch (Exception e)
		{
			Managers.DebugLog("Send fail " + e.Message);
			// A failed send closes the socket, which also ends its receive thread.
			s.Close();
		}
	}

	void Receive(Socket s)
	{
		byte[] buffer = new byte[Constants.SOCKET_BUF_SIZE];
		int length = 0;
		try
		{
			while (true)
			{
				// The buffer doubles when full, so a frame larger than SOCKET_BUF_SIZE can still
				// be assembled.
				if (length == buffer.Length)
					Array.Resize(ref buffer, buffer.Length * 2);
				int read = s.Receive(buffer, length, buffer.Length - length, SocketFlags.None);
				// Zero bytes means the peer closed the connection.
				if (read <= 0)
					break;
				length += read;

				int pos = 0;
				while (length - pos >= Constants.PACKET_INFO_SIZE)
				{
					// Bytes before a start marker are skipped one at a time until the stream
					// resynchronises.
					if (buffer[pos] != Constants.PACKET_START1 || buffer[pos + 1] != Constants.PACKET_START2)
					{
						pos++;		// 프레임 시작을 찾는다
						continue;
					}
					// The ushort cast keeps lengths from 32768 to 65535 positive.
					int bodySize = (ushort)CVT.ToShort(buffer[pos + Constants.POS_PCK_LENTH], buffer[pos + Constants.POS_PCK_LENTH + 1]);
					int frameSize = Constants.PACKET_INFO_SIZE + bodySize + 2;
					// An incomplete frame stays in the buffer until more bytes arrive.
					if (length - pos < frameSize)
						break;

					byte[] body = new byte[bodySize];
					Buffer.BlockCopy(buffer, pos + Constants.PACKET_INFO_SIZE, body, 0, bodySize);
					byte[] data = CEncrypt.Decrypt(buffer[pos + Constants.POS_PCK_CRYPT], body);
					// Decrypted data is trimmed to the original length carried in the header,
					// which removes AES padding.
					Array.Resize(ref data, (ushort)CVT.ToShort(buffer[pos + Constants.POS_PCK_CRYPT + 1], buffer[pos + Constants.POS_PCK_CRYPT + 2]));
					pos += frameSize;

					if (data.Length > 0 && data[0] == PACKET_COMPRESS)
					{
						APISocket self = this;
						new revPacket(data).readCompress(ref self);
					}
					else
						AddPacket(data);
				}
				// Unparsed bytes are moved to the front, so the next Receive appends after them.
				Buffer.BlockCopy(buffer, pos, buffer, 0, length - pos);
				length -= pos;
			}
		}
		catch (Exception e)
		{
			// A socket dropped through Close no longer equals `sock`, so its expected exception is
			// not logged.
			if (sock == s)
				Managers.DebugLog("Receive end " + e.Message);
		}
		s.Close();
	}

	public void AddPacket(byte[] packet)
	{
		lock (packetQueue)
			packetQueue.Enqueue(packet);
	}

	// 받은 패킷 하나 ([ID][SubID][값...]), 없으면 null
	public byte[] GetPacket()
	{
		lock (packetQueue)
			return packetQueue.Count > 0 ? packetQueue.Dequeue() : null;
	}

	public void Close()
	{
		Socket s = sock;
		// The field is cleared before closing, so the receive thread sees `sock != s` and stays
		// quiet.
		sock = null;
		if (s != null)
			s.Close();
		lock (packetQueue)
			packetQueue.Clear();
	}

	public void DisConnect(FunctionDisConnect funDisConnect)
	{
		ShutDown();
		if (funDisConnect != null)
			funDisConnect();
	}

	public void ShutDown()
	{
		Socket s = sock;
		if (s != null && s.Connected)
		{
			// Shutdown can throw on a socket that is already broken. The exception is ignored so
			// Close still runs.
			try { s.Shutdown(SocketShutdown.Both); } catch (SocketException) { }
		}
		Close();
	}
}

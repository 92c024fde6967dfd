/*
 * Parses received packets. revPacket keeps a read cursor over one buffer: byte 0 is the ID, reads
 * start at 1, and readSubID moves the cursor to 2. Typed readers return the value at the cursor
 * and advance it. makeClass fills an object's public fields by reflection through ReadValue.
 * ReadValue records the last integer read (arCount), which sizes List fields, and the last type
 * read (pretype), which picks the string length width. readCompress splits a bundle into separate
 * packets for the socket. Constants holds the frame layout, and CVT joins two bytes low byte
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class revPacket  {
	/// <summary>
	/// Cursor into packetBuffer. It starts at 1 because byte 0 holds the ID.
	/// </summary>
	public byte[] packetBuffer;
	private int readPos;

	public byte		ID;
	public byte		SubID;

	private int arCount;

	private short originalSize;
	private short compressSize;

	/// <summary>
	/// An empty buffer leaves the ID at 0.
	/// </summary>
	public revPacket(byte[] revBuffer)
	{
		this.packetBuffer = revBuffer;
		readPos = 1;
		if(packetBuffer.Length>0) {
			ID = packetBuffer[0];
		}
	}

	//압축패킷 처리
	public bool readCompress(ref APISocket socket) {		
		
		compressSize = ReadWORD();
		originalSize = ReadWORD();		
				
		byte[] resultBuffer = new byte[(ushort)originalSize];
		if(compressSize == 0) {
			Managers.DebugLog("compress size 0");
			System.Buffer.BlockCopy( packetBuffer, readPos, resultBuffer, 0, (ushort)originalSize);
			readPos += (ushort)originalSize;
		} else {
			byte[] originalBuffer = new byte[(ushort)compressSize];
			System.Buffer.BlockCopy( packetBuffer, readPos, originalBuffer, 0, (ushort)compressSize);
			readPos += (ushort)compressSize;
			
			resultBuffer = CLZF.Decompress(originalBuffer);
		}

		int idx = 0;
		while(idx < resultBuffer.Length) {
			byte[] buffer = new byte[System.BitConverter.ToUInt16(resultBuffer, idx)];
			idx += 2;
			System.Buffer.BlockCopy( resultBuffer, idx, buffer, 0, buffer.Length);
			idx += buffer.Length;

			socket.AddPacket(buffer);
		}
		return true;
	}

	/// <summary>
	/// Returns the sub ID without storing it in SubID. A buffer shorter than 2 returns 0 and leaves
	/// the cursor unchanged.
	/// </summary>
	public byte readSubID() {
		if(packetBuffer.Length < 2) return 0x00;

	    readPos = 2;
	    return packetBuffer[1];
	}

	/// <summary>
	/// Each fixed-size reader returns the value at the cursor and advances by its width (1, 2, 4 or
	/// 8). BitConverter throws if the width runs past the end.
	/// </summary>
	public uint Readuint32() {
		var retValue = readPos;	
		readPos += 4;
		return System.BitConverter.ToUInt32( packetBuffer, retValue);
	}

	public byte ReadBYTE() {
		var retValue = readPos;	
		readPos += 1;
		return packetBuffer[retValue];
	}

	public float ReadFLOAT() {
		var retValue = readPos;	
		readPos += 4;
		return System.BitConverter.ToSingle( packetBuffer, retValue);
	}

	public short ReadWORD() {
		var retValue = readPos;	
		readPos += 2;
		return System.BitConverter.ToInt16( packetBuffer, retValue);
	}

	public int ReadDWORD() {
		var retValue= readPos;	
		readPos += 4;
		return System.BitConverter.ToInt32( packetBuffer, retValue);
	}

	public long ReadDINT64(){
		var retValue = readPos;
		readPos += 8;
		return System.BitConverter.ToInt64( packetBuffer, retValue);
	}

	/// <summary>
	/// The length is the byte just before the cursor, so it must be the value read immediately
	/// before this call. For example, after reading 03 from 03 61 62 63, this returns "abc" decoded
	/// as UTF-8 and moves the cursor 3 bytes.
	/// </summary>
	public string ReadSTRING_B() {
		var retIndex = readPos;
        readPos += packetBuffer [retIndex - 1]; // BYTE type size
        System.Text.Encoding enc = System.Text.Encoding.UTF8;
        return enc.GetString(packetBuffer, retIndex, packetBuffer[retIndex - 1]);
	}

	/// <summary>
	/// The length is the two bytes just before the cursor, low byte first.
	/// </summary>
	public string ReadSTRING_S() {
		var retIndex = readPos;
        readPos += CVT.ToShort(packetBuffer [retIndex - 2], packetBuffer [retIndex - 1]);
        System.Text.Encoding enc = System.Text.Encoding.UTF8;
        return enc.GetString(packetBuffer, retIndex, CVT.ToShort(packetBuffer [retIndex - 2], packetBuffer [retIndex - 1]));
	}

	/// <summary>
	/// Arrays named battleArr, arrAbility, equipItem and listFBuffData are replaced with 2, 20, 28
	/// and 2 new elements, each filled recursively. Any other array keeps its preallocated length
	/// and is read element by element. Its element type name is the array type name minus "[]", so
	/// an int[8] field takes 8 DWORD reads.
	/// </summary>
	public void makeClass(System.Object obj)
	{
		System.Reflection.FieldInfo[] fields = obj.GetType().GetFields();

		for(int i=0;i<fields.Length;i++) {
			if(fields[i].FieldType.IsArray) {
				System.Array objArray = (System.Array)fields[i].GetValue(obj);

				//arrCoinHistory[] 강제배열처리
				if(fields[i].Name == "battleArr") {
					BattleInfo[] arrCoinHistory = new BattleInfo[2];
					for(int arrcount=0; arrcount<2; arrcount++)
					{
						BattleInfo ch = new BattleInfo();
						makeClass(ch);
						arrCoinHistory[arrcount] = ch;
					}
					fields[i].SetValue(obj, arrCoinHistory);
				}
				else if(fields[i].Name == "arrAbility")
				{
					autoScheduleAbility[] arrCoinHistory = new autoScheduleAbility[20];
					for(int arrcount=0; arrcount<20; arrcount++)
					{
						autoScheduleAbility ch = new autoScheduleAbility();
						makeClass(ch);
						arrCoinHistory[arrcount] = ch;
					}
					fields[i].SetValue(obj, arrCoinHistory);
				}
				else if(fields[i].Name == "equipItem")
				{
					SimpleItemData[] arrCoinHistory = new SimpleItemData[28];
					for(int arrcount=0; arrcount<28; arrcount++)
					{
						SimpleItemData ch = new SimpleItemData();
						makeClass(ch);
						arrCoinHistory[arrcount] = ch;
					}
					fields[i].SetValue(obj, arrCoinHistory);
				}
				else if(fields[i].Name == "listFBuffData")
				{
					FBuffData[] arrCoinHistory = new FBuffData[2];
					for(int arrcount=0; arrcount<2; arrcount++)
					{
						FBuffData ch = new FBuffData();
						makeClass(ch);
						arrCoinHistory[arrcount] = ch;
					}
					fields[i].SetValue(obj, arrCoinHistory);
				}
				else
				{
					string type = objArray.GetType().Name;
					type = type.Remove(type.Length-2);
	
					for(int arrcount=0; arrcount<objArray.Length; arrcount++) {
						objArray.SetValue(ReadValue(type),arrcount);
					}
					fields[i].SetValue(obj, objArray);
				}
			} else {
				// A List<T> gets arCount new elements, using the integer read just before it, so
				// the count field must precede the list. Any other class field must already hold
				// an instance, which is filled in place.
				if(fields[i].FieldType.IsClass && fields[i].FieldType.Name != "String") {
					if(fields[i].FieldType.IsGenericType)
					{
						if(fields[i].FieldType.GetGenericTypeDefinition()
							== typeof(System.Collections.Generic.List<>))
						{
                            System.Type elementType = fields[i].FieldType.GetGenericArguments()[0];
                            System.Collections.IList list = (System.Collections.IList)System.Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(elementType));
                            for (int j = 0, fin = arCount; j < fin; ++j)   // arCount member variable
                            {
                                object elem = System.Activator.CreateInstance(elementType);
                                makeClass(elem);
                                int index = list.Add(elem);
                            }
							fields[i].SetValue(obj, list);
						}
					}
					else
					{
						makeClass(fields[i].GetValue(obj));
					}
				} else {
					fields[i].SetValue(obj, ReadValue(fields[i].FieldType.Name));
				}
			}
		}
	}

    /// <summary>
    /// The initial "Byte" means a string that is the first field read uses a one-byte length.
    /// </summary>
    string pretype = "Byte";
	public object ReadValue(string type) 
	{
		object obj = null;
		switch(type)
		{

		// The integer cases also store their value in arCount. Int64, Single and Double do not.
		case "Int32":
			obj = ReadDWORD();
			arCount = (int)obj;
			break;
		case "UInt32":
			obj = Readuint32();
			arCount = (int)(uint)obj;
			break;
		case "SByte":
			obj = (sbyte)ReadBYTE();
			arCount = (sbyte)obj;
			break;
		case "Int16":
			obj = ReadWORD();
			arCount = System.Convert.ToInt32((short)obj);
			break;
		case "Byte":
			obj = ReadBYTE();
			arCount = System.Convert.ToInt32((byte)obj);
			break;
		case "Int64":
			obj = ReadDINT64();
			break;
		case "Single":
			obj = ReadFLOAT();
			break;
		case "Double":
			obj = System.BitConverter.ToDouble(packetBuffer, readPos);
			readPos += 8;
			break;
		// The string reader depends on the previous type. After any type other than Byte or Int16,
		// this returns null and reads nothing.
		case "String":
			if(pretype == "Byte")
			{
				obj = ReadSTRING_B();
			}
			if(pretype == "Int16")
			{
				obj = ReadSTRING_S();
			}
			break;
		// C# evaluates the arguments left to right, so x, y and z are read in that order.
		case "Vector3":
			obj = new Vector3(ReadFLOAT(), ReadFLOAT(), ReadFLOAT());
			break;
		default:
			// An unknown type reads nothing and returns null.
			Managers.DebugLog("Undefine Type "+type);
			break;
		}
		// pretype is updated on every call, including for strings.
		pretype = type;
		return obj;
	}

	/// <summary>
	/// Decodes with Encoding.Default instead of UTF-8 and does not move the cursor.
	/// </summary>
	public string getString(byte[] byByte, int start, int size) {
		byte[] buffer = new byte[size];
		System.Buffer.BlockCopy( byByte, start, buffer, 0, size);
		return System.Text.Encoding.Default.GetString (buffer);
	}

	public byte[] ReadBYTEArray(int size) { 
	    var retIndex = readPos;
	    readPos += 1 * size;
		byte[] buffer = new byte[size];
		System.Buffer.BlockCopy( packetBuffer, retIndex, buffer, 0, size);
		return buffer;
	}

	/// <summary>
	/// Returns true only when exactly one byte remains unread.
	/// </summary>
	public bool isReadDone() {
	   return (readPos == packetBuffer.Length-1);
	}

	public override string ToString() {
	    return string.Format("ID: {0}(0x{0:x}), Sub: {1}(0x{1:x}), Size:{2}", ID, SubID, packetBuffer.Length);
	}
}




public class PacketLogin {
	private byte PacketID;
	private byte PacketSubID;
	private uint GameVersion;

	private string strAcountID;
}


/// <summary>
/// Frame header: start markers at offsets 0 and 1, length at 2, crypt mode at 4, with 7 fixed bytes
/// in total. Frames open with AA 55 and close with 55 AA.
/// </summary>
internal static class Constants
{
	//패킷 구조
	public const int POS_PCK_START1     = 0;  //Packet Start 1
	public const int POS_PCK_START2     = 1;  //Packet Start 2
	public const int POS_PCK_LENTH      = 2;  //Packet Length
	public const int POS_PCK_CRYPT      = 4;  //Packet Crypt

	
	public const int PACKET_INFO_SIZE   = 7;  //패킷의 가장 앞부분의 고정 정보 // Fixed Pack Size

	//패킷 시작,끝
	public const byte PACKET_START1	= 0xAA; // PACK_START_0; // 'â'
	public const byte PACKET_START2	= 0x55; // PACK_START_1; // '°'
    public const byte PACKET_END1 = 0x55; // PACK_END_0	 // 'à'
    public const byte PACKET_END2 = 0xAA; // PACK_END_1;   // ''

	//crypt mode
    public const byte DATA_CRYPT_XOR = 0x00;
    public const byte DATA_CRYPT_ASE = 0x01;
    public const byte DATA_CRYPT_NONE = 0x02;

	/// <summary>
	/// Both buffer sizes are 65536 bytes.
	/// </summary>
	public const int SOCKET_BUF_SIZE	= 4096*16;
	public const int PACKET_DATA_SIZE	= 4096*16;

	public const int SESSION_SERVER	= 0x00;
	public const int GAME_SERVER	= 0x01;


    public const byte DATA_DEFAULT_CRYPT = 0x01;
    /// <summary>
    /// These are static fields rather than constants, so the send and receive crypt modes can
    /// change at runtime. Both start at 0x01, the DATA_CRYPT_ASE value.
    /// </summary>
    public static byte DATA_CRYPT_SEND = 0x01;
    public static byte DATA_CRYPT_RECV = 0x01;
};

internal static class CVT
{
    /// <summary>
    /// byte1 is the low byte, so (0x34, 0x12) gives 0x1234. A high byte of 0x80 or above gives a
    /// negative result.
    /// </summary>
    public static short ToShort(byte byte1, byte byte2)
	{
		//시스템 타입 반전.
        return (short)((byte2 << 8) | byte1);
	}
}

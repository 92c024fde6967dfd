/*
 * Builds an outgoing packet in a memory stream, with the ID bytes first and then values in call
 * order; Data returns a copy of everything written so far. makeSendPacket walks an object's public
 * fields and writes each one by type, recursing into collections, Vector3 and nested objects.
 */
using UnityEngine;
using System.Collections;

// 보낼 패킷: [ID][SubID] 다음에 값을 순서대로 쓴다 (little endian). 프레임과 암호화는 APISocket.Send 가 한다.
public class sendPacket
{
	System.IO.MemoryStream stream = new System.IO.MemoryStream();

	public sendPacket(byte packetID)
	{
		InsertBYTE(packetID);
	}

	public sendPacket(byte packetID, byte packetSubID)
	{
		InsertBYTE(packetID);
		InsertBYTE(packetSubID);
	}

	public byte[] Data
	{
		get { return stream.ToArray(); }
	}

	public void InsertBYTE(byte value)
	{
		stream.WriteByte(value);
	}

	public void InsertWORD(short value)
	{
		// BitConverter follows the platform byte order, so on little-endian devices 0x1234 is
		// written as 34 12.
		InsertBYTEArray(System.BitConverter.GetBytes(value));
	}

	public void InsertDWORD(int value)
	{
		InsertBYTEArray(System.BitConverter.GetBytes(value));
	}

	public void InsertString(string value)
	{
		// No length prefix or terminator is written, so any length must come from an earlier
		// field.
		InsertBYTEArray(System.Text.Encoding.UTF8.GetBytes(value));
	}

	public void InsertBYTEArray(byte[] value)
	{
		stream.Write(value, 0, value.Length);
	}

	// revPacket.makeClass 의 반대: public 필드를 선언 순서대로 쓴다 (배열은 원소 전부, List 는 원소마다, 클래스는 그 필드들)
	public void makeSendPacket(object obj)
	{
		foreach (System.Reflection.FieldInfo field in obj.GetType().GetFields())
			InsertValue(field.GetValue(obj));
	}

	void InsertValue(object value)
	{
		// The string check comes before IEnumerable because a string is enumerable too. Otherwise
		// it would be split into chars, which no branch writes.
		if (value is string)		InsertString((string)value);
		else if (value is IEnumerable)
		{
			foreach (object elem in (IEnumerable)value)
				InsertValue(elem);
		}
		else if (value is int)		InsertDWORD((int)value);
		else if (value is uint)		InsertDWORD((int)(uint)value);
		else if (value is long)		InsertBYTEArray(System.BitConverter.GetBytes((long)value));
		else if (value is short)	InsertWORD((short)value);
		else if (value is byte)		InsertBYTE((byte)value);
		else if (value is sbyte)	InsertBYTE((byte)(sbyte)value);
		else if (value is float)	InsertBYTEArray(System.BitConverter.GetBytes((float)value));
		else if (value is double)	InsertBYTEArray(System.BitConverter.GetBytes((double)value));
		else if (value is Vector3)
		{
			Vector3 v = (Vector3)value;
			InsertValue(v.x); InsertValue(v.y); InsertValue(v.z);
		}
		else if (value != null)		makeSendPacket(value);
	}
}

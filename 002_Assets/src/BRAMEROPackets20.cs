/*
 * Declares the field layouts of packet bodies: outgoing requests for session login, server list,
 * game server choice, character version/load/create/recreate/select, region, movement, warp and
 * chat, and incoming chat payloads. Every string field is preceded by a length field. When
 * revPacket.makeClass fills an incoming class here, it reads the fields in order. It picks each
 * string's reader from the type of the field just before that string.
 */
using UnityEngine;
using System.Runtime.InteropServices;

// sendpackets
[StructLayout(LayoutKind.Sequential)]
public class sendPck_SessionLoginUserInfo
{
	/// <summary>
	/// The size fields directly precede the strings they measure, so the account id and password
	/// are each sent as a short length followed by the text.
	/// </summary>
	public short		_userinfo;
	public short		_accountidsize;
	public string		_accountid;
	public short		_passwordsize;
	public string		_password;
	public short		_tmp1;
	public short		_tmp2;
	public byte			_tmp3;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_SessionLoginServerlist
{
	/// <summary>
	/// The only field is the client version number.
	/// </summary>
	public int		dwVersion;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_SessionLoginGameserver
{
	public short	_idx;
	public short	_subidx;
	public byte		_premium;
}

/* sendpackets */
[StructLayout(LayoutKind.Sequential)]
public class sendPck_CharacterVersion
{
	public int		_ver;
	/// <summary>
	/// The length here is a byte, unlike the short lengths in the session login packet, so names in
	/// these character packets are limited to 255 length units.
	/// </summary>
	public byte		_accountidLength;
	public string	_accountid;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_CharacterLoad
{
	/// <summary>
	/// Flag and group bytes surround the version, so the byte order differs from
	/// sendPck_CharacterVersion even though both carry the version and account id.
	/// </summary>
	public byte		_sflag;            
	public int		_ver;
	public byte		_sgroup;            
	public byte		_accountidLength;
	public string	_accountid;
	public byte		_passLength;
	public string	_pass;
	public byte		_pcroomidLength;
	public string	_pcroomid;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_CharacterCreate
{
	public byte		roomidx;
	public byte		fnameLength;
	public string	fname;
	public byte		f2nameLength;
	public string	f2name;
	public byte		nameLength;
	public string	name;
	public byte		page;
	public byte		pmon;  
	public byte		pday;
	public byte		bg;
	public byte		mon;
	public byte		day;
	public byte		hairType;
	public byte		hairColor;
	public byte		skinColor;
	public byte		faceType;
	public byte		eyeColor;
	/// <summary>
	/// A four-byte int sits among single-byte appearance fields. The same run of fields appears in
	/// sendPck_CharacterReCreate.
	/// </summary>
	public int		TEndIndex;
	public byte		tatooType;
	public byte		bySex;
	public byte		byPrefer;
	public byte		byTutoSkip;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_CharacterReCreate
{
	public byte		nameLength;
	public string	name;
	public byte		blood;
	public byte		mon;
	public byte		day;
	public byte		hairType;
	public byte		hairColor;
	public byte		skinColor;
	public byte		faceType;
	public byte		eyeColor;
	public int		TEndIndex;
	public byte		tatooType;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_CharacterSelect
{
	public int		ucid;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_userRegion
{
	public short	x;
	public short	z;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_userMove
{
	public byte		byType;		//0:단독 이동, 1:파티 이동
	/// <summary>
	/// Both the start and the target position are sent, along with the speed and the facing yaw.
	/// </summary>
	public float	FromX;
	public float	FromY;
	public float	FromZ;
	public float	toX;
	public float	toY;
	public float	toZ;
	public float	fSpeed;
	public byte		byAfterMove;			//다음 이동에 특별 모션 걸려있나
	public float	fYaw2D;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_warpRequest
{
	public int type;	// 0번은 튜토리얼에서 워프 
						// 1 ~ 31번 까지 카페, 생일파티, 노래방, ....
						// 마지막 32번은 À̺¥Æ®
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_chatRegion
{
	/// <summary>
	/// A codepage int comes before the byte length and text in every chat request. The whisper
	/// variant adds a name length and name first.
	/// </summary>
	public int codepage;
	public byte	chatlen;
	public string strChat;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_chatCommand 
{
	public int codepage;
	public byte chatlen;
	public string strChat;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_chatPrivate 
{
	public int codepage;
	public byte namelen;
	public string strname;
	public byte chatlen;
	public string strChat;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_chatNotice 
{
	public int codepage;
	public byte chatlen;
	public string strChat;
}
[StructLayout(LayoutKind.Sequential)]
public class sendPck_chatShout
{
	public int codepage;
	public byte chatlen;
	public string strChat;
}

// recievepackets
[StructLayout(LayoutKind.Sequential)]
public class revPck_chat 
{
	/// <summary>
	/// These lengths are Int16, so makeClass reads each following string with ReadSTRING_S, taking
	/// a two-byte length from just before the cursor. If the length field had any other type, the
	/// string would come back null and no bytes would be consumed.
	/// </summary>
	public short dwAccountlen;
	public string szAccount;
	public short dwNamelen;
	public string szName;
	public byte bySex;
	/// <summary>
	/// The trailing channel int is read as Int32, which also sets the revPacket list counter to its
	/// value.
	/// </summary>
	public int dwChannel;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_chatMsg 
{
	public short dwAccountlen;
	public string szAccount;
	public short dwNamelen;
	public string szName;
	public byte bySex;
	public short dwMsglen;
	public string szMsg;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_chatAllMsg
{
	public short dwAccountlen;
	public string szAccount;
	public short dwNamelen;
	public string szName;
	public byte bySex;
	public byte byType;		// 1 : ±Ó¼Ó¸» 
							// 2 : ÆÄƼ¸», 
							// 0x10 : ¼º¹° º¸³½ ¸», 
							// 0xc : °øÁö¸», 
							// 6 : ¿©ÀÚ ä³Î¸Þ¼¼Áö, 
							// 10 : ³²ÀÚ ä³Î¸Þ¼¼Áö, 
							// 9 : ¼Ó»Ì±â À¯Ä¡¸»
							// 0: Ã¤ÆÃ¸í·É¾î ¸Þ¼¼Áö
							// 21: ¼Ó»Ì¾Æ¿ô ¸Þ¼¼Áö
							// Range : 0x4 ~ 0x6 and 0x9 ~ 0x11 and 0x15
	public int dwIndex;
};
 
[StructLayout(LayoutKind.Sequential)]
public class revPck_chatErr 
{
	/// <summary>
	/// The whole body is a single error-code byte.
	/// </summary>
	public byte byErrCode;
};

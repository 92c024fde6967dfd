using UnityEngine;
using System.Runtime.InteropServices;

/*
 * Receive Packets
 */
[StructLayout(LayoutKind.Sequential)]
public class revPck_SessionLoginGameServer
{
	public byte		byServerIndex;
	public byte		byIPLength;
	public string   strIP;
	public int		nPort;	
}

[StructLayout(LayoutKind.Sequential)]
public class revPck_SessionLoginUserInfo
{
	/// <summary>
	/// The first two option strings take byte lengths and the third takes a short. Only strCOPT can
	/// be longer than 255.
	/// </summary>
	public byte		strOPTsize;    
	public string	strOPT;	
	public byte		strWebOPTsize;
	public string	strWebOPT;
	public short	strCOPTsize;
	public string	strCOPT;
}

[StructLayout(LayoutKind.Sequential)]
public class ServerGroup
{
	public short	servergroupid;
	public short	servergroupnameLength;
	public string	servergroupname;
	public int		servercount;
	
	/// <summary>
	/// Marshal cannot handle a generic List field, so arServerlist is outside any marshalled
	/// layout. servercount carries how many entries it should hold.
	/// </summary>
	public System.Collections.Generic.List<Serverlist> arServerlist = new System.Collections.Generic.List<Serverlist>();
}

[StructLayout(LayoutKind.Sequential)]
public class Serverlist
{
	public short serverid;
	public short servernameLength;
	public string servername;
	public int usercount;
	public int maxuser;				// ; only if service==1
	public byte service;			// 0=offline, 1=online
}

[StructLayout(LayoutKind.Sequential)]
public class revPck_SessionLoginServerlist
{
	public byte		strPCroomInfo;
	public byte		strEventInfo;
	public short	PCroomIDLength;
	public string	strPCroomID;        
	/// <summary>
	/// nGroupCount comes before arGroup, and byMaintenance trails the whole group list rather than
	/// the count.
	/// </summary>
	public short	nGroupCount;

	public System.Collections.Generic.List<ServerGroup> arGroup = new System.Collections.Generic.List<ServerGroup>();

	public byte		byMaintenance;  // 0 = Normal, 1 = M = 정기점검중(서버 작동중지 또는 점검중), 2 = V = 서버 작업중(게임서버 점검 중)
}

[StructLayout(LayoutKind.Sequential)]			//0x02		char_version
public class revPck_CharacterVersion
{
	public byte		byState;			// 캐릭터 생성 2, 캐릭터 부화시키기 1, 캐릭터 생성 지연 0
};

[StructLayout(LayoutKind.Sequential)]
public class Daughter
{
	public byte	byRoomNum;				// 0~3의 값을 가진다. 자신이 몇번째 방인지를 나타내준다.
	public int	sUID;
	public byte byNameLength;
	public string strName;				// 딸 이름
	public short sZoneID;					// 딸이 어떠한 지역에 있는지. 여기서 0이라는 값이 있다면 이 방은 빈 방.
	public short sRoomID;					// ZoneID가 가리키는 지역의 어떠한 방에 있는지.
	public byte byDaughterAge;			// 딸의 나이(0~30) 0은 아기. 31은 50세인 엄마상태
	public int nEndingIndex;
	public byte byDeathState;				// 0: 생존, 1:사망, 2:가출
};

[StructLayout(LayoutKind.Sequential)]			/* load */
public class revPck_Characterload
{
	public short	sError;				// OK 0, 지연광고 CheckPcRoom 1, NotPayState 2, InvalidKind 3, TimeOut 4, KillGameServer 5
	public byte	byIsFamily;			// 0 생성 X, 1 생성 O
	public byte	byFamilyNameLength;
	public string	strFamilyName;		// 가족 이름
	public byte	parentAge;			// 어머니의 나이
	public byte parentM;				// 출생월
	public byte parentD;				// 출생일		
	public byte	bySlot1;				// 오른쪽 첫번째 방. 1이 비어있으면 2, 3, 4와는 상관없이 빈 것으로 나타난다.
	public byte bySex;					// 0 여자 1 남자
	public byte	byCharNum;				// NULL 이거나 1이 들어있다. 1일 경우 딸이 있다는 뜻.
	/// <summary>
	/// Same List rule: byCharNum precedes the entries, and byGStarAccount and everything after it
	/// follow all daughter entries.
	/// </summary>
	public System.Collections.Generic.List<Daughter> DaughterList = new System.Collections.Generic.List<Daughter>();
	
	public byte	byGStarAccount;		// 0 일반 1 계정. 해외에서만 작동하는 기능으로 보이나 우리는 항상 "1"로 작동하도록 한다.
	/// <summary>
	/// The array has exactly 8 elements. Writing index 8 or beyond throws IndexOutOfRangeException.
	/// </summary>
	public int[]	endingIndex			// 8개의 짝수 슬롯에 해당하는 앨범 별 엔딩 수. 9° 슬롯은 "1" 고정. 레이더를 뜻함.
    = new int[8];			
	public int		dwUCID;				// 조부모님의 UCiD
	public byte		byEndingCheck;			// 08.09.15일 패치 이후 추가된 "딸아이 출가 후 딸아이에게 부모가 드라이브중 사고로 사망함.' 엔딩 조건 부여여부 0 검사, 1 기부여
};

[StructLayout(LayoutKind.Sequential)]			/* create */
public class revPck_CharacterCreate
{
	public int		nUID;		// 어머니의 UCiD
	public byte		byFamilyNameLength;
	public string	strFamilyName;		// 가족 이름
	public byte		byNameLength;
	public string	strName;			// 딸 이름
};

[StructLayout(LayoutKind.Sequential)]			// 패킷 최초 배분시에 각 방에 있는 유저의 버프정보를 캐릭터 정보보다 먼저 받음
public class revPck_MyInfoBuff
{
	/// <summary>
	/// There is one buff per instance, with no count or list field of its own.
	/// </summary>
	public byte byType;
	public int dwBuffID; 
	public byte byCnt;

}; 
[StructLayout(LayoutKind.Sequential)]			// 2, 8
public class UserIn
{
	/// <summary>
	/// revPck_UserOut carries only this sid.
	/// </summary>
	public int sid;
	public int ucid;
	public byte namelen;
	public string strName;
	public byte daughterlen;
	public string strDaughter;
	public byte byFaceType;
	public byte byHairType;
	public byte byHairColor;
	public byte bySkinColor;
	public byte byEyeColor;
	public byte byPlayStep;
	public float fromX;
	public float fromY;
	public float fromZ;
	public float toX;
	public float toY;
	public float toZ;
	public float fSpeed;

	/// <summary>
	/// sItemCount precedes EquipList. The body block from dwBreastType on comes only after every
	/// equip entry.
	/// </summary>
	public short	sItemCount;
	public System.Collections.Generic.List<EquipItem> EquipList = new System.Collections.Generic.List<EquipItem>();

	public int dwBreastType; 
    public int dwHipType; 
    public int dwHeight; 
    public int dwWeight; 
    public byte bySick; 
    public byte byBad; 
    public byte byLove; 
    public short sStress;
    public int nEndingIdx;

	/// <summary>
	/// byTatooType through nFaceType match the tail of sendPck_ItemChangeFace in the same order.
	/// byFaceType earlier is a separate byte from the int nFaceType here.
	/// </summary>
	public byte byTatooType;
	public int	nCustomEyeShadow;
	public int	nCustomEyelashes;
	public int	nCustomBrush;
	public int	nCustomLib;
	public int	nFaceType;
	/// <summary>
	/// Five repeat slots always follow, whatever byAniRepeatSlotCnt holds.
	/// </summary>
	public byte	byAniRepeatSlotCnt;
	public byte	byAniRepeat1;
	public byte	byAniRepeat2;
	public byte	byAniRepeat3;
	public byte	byAniRepeat4;
	public byte	byAniRepeat5;
	public byte byAniRepeatPlayFlag;			// 0:BeginAni, 1:Repeat, 2:EndAni
}

[StructLayout(LayoutKind.Sequential)]			// 2
public class revPck_UserIn 
{
	/// <summary>
	/// byUserCount is a byte, so one packet lists at most 255 users.
	/// </summary>
	public byte byUserCount;
	public System.Collections.Generic.List<UserIn> UserInList = new System.Collections.Generic.List<UserIn>();
}


[StructLayout(LayoutKind.Sequential)]			// 2
public class revPck_UserOut 
{
	public int sid;
}

[StructLayout(LayoutKind.Sequential)]			// 2
public class revPck_CharacterStatusUpdate
{
	/// <summary>
	/// After the two ids, these fields mirror the body block of UserIn in the same order and
	/// widths. sStress is a short there too.
	/// </summary>
	public int dwSID;
	public int dwUCID;
	public int dwBreast;
	public int dwHip;
	public int dwHeight;
	public int dwWeight;
	public byte bySick;
	public byte byBad;
	public byte byLove;
	public short sStress;
};

[StructLayout(LayoutKind.Sequential)]			// 2
public class revPck_CharacterFamilyPoint
{
	public float fFamilyPoint;

	public float fSociality; // »çÈ¸¼º //ÃÊ´ë
	public byte byFamilyRank; // °¡Á·µî±Þ //º¸·ù //¼±Ãâ(Âù¹Þ¾Æ¿È)
};


/// <summary>
/// There are no fields, so this packet carries no payload.
/// </summary>
[StructLayout(LayoutKind.Sequential)]			// 2
public class revPck_CharacterLeave 
{
};

[StructLayout(LayoutKind.Sequential)]			// 2
public class revPck_CharacterReCreate 
{
	public int		dwUcid; //¸Ó´ÏÀÇ UCiD;
};

// recievepackets
[StructLayout(LayoutKind.Sequential)]			//  Á¶ÀÛÆÐÅ¶
public class revPck_UserMove 
{
	/// <summary>
	/// These are the movement fields of sendPck_userMove, with sid first to name the mover.
	/// </summary>
	public int sid;
	public byte byType;		//0:´Üµ¶ ÀÌµ¿, 1:ÆÄÆ¼ ÀÌµ¿
	public float fromX;
	public float fromY;
	public float fromZ;
	public float toX;
	public float toY;
	public float toZ;
	public float fSpeed;
	public byte byAfterMove;			// ´ÙÀ½ ÀÌµ¿¿¡ ÆÐÅÏÀÌ ‹­ÇÈ° ŒÒÇÏŽÂÁö ¿ÏÄªÆÄ¾ò
	public float fYaw2D;
};

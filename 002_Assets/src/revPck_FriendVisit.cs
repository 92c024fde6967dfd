/*
 * A visited home's full data: family name, title and rank, the daughter's birth, condition and
 * look fields, body sizes, stats and equipment, visit counters, and a pet list. Strings come after
 * their length bytes, and the arrays and list are created with the object.
 */
using System.Collections.Generic;

// 친구 집 방문: 가족, 딸의 모습과 능력치, 장비, 펫, 방명록 정보
public class revPck_FriendVisit
{
	public byte byAccountLen;
	public string strAccount;
	public byte byNameLen;
	public string strName;
	public byte byDNameLen;
	public string szDName;
	public byte byTitleLen;
	public string strTitle;
	public byte bySex;
	public byte byEmblem;
	public byte byFamilyRank;
	public byte byAge;
	public byte byMonth;
	public byte byDay;
	public byte byCMonth;
	public byte byCDay;
	public byte byBlood;
	public byte byhoroscope;
	public byte byBodyType;
	public byte byDietType;
	public byte byDisease;
	public byte byMisdeed;
	public byte byHairType;
	public byte byHairColor;
	public byte byEyeColor;
	public byte bySkinColor;
	public byte byTatooType;
	public int nCustomEyeShadow;
	public int nCustomEyelashes;
	public int nCustomBrush;
	public int nCustomLib;
	public int nFaceType;
	public int dwChest;
	public int dwHip;
	public int dwHeight;
	public int dwWeight;
	public int dwTargetEnding;
	public short wPersonalConnection;
	public short wEndDaughterCount;
	/// <summary>
	/// 30 short stat values, allocated when the object is created.
	/// </summary>
	public short[] wStat = new short[30];
	/// <summary>
	/// 28 equipment entries, allocated when the object is created.
	/// </summary>
	public SimpleItemData[] equipItem = new SimpleItemData[28];
	public int dwTotalVisit;
	public int dwTodayVisitFriend;
	public int dwTodayVisitGuest;
	public int dwTotalVisitTextCount;
	public byte byPetSlot;
	public byte byPetCount;
	/// <summary>
	/// The pet list starts empty; this code does not tie it to byPetCount.
	/// </summary>
	public List<FriendPetInfo> listFriendPetInfo = new List<FriendPetInfo>();
}

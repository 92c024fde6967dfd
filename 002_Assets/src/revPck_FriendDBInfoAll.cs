// 앨범의 딸 (다른 딸) 정보
public class revPck_FriendDBInfoAll
{
	/// <summary>
	/// Account and daughter name, then birth, condition and look bytes, custom face ints, and body
	/// sizes.
	/// </summary>
	public byte byAccountLen;
	public string strAccount;
	public byte byDNameLen;
	public string szDName;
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
	/// <summary>
	/// 30 short stat values, allocated when the object is created.
	/// </summary>
	public short[] wStat = new short[30];
	/// <summary>
	/// 28 equipment entries in one array allocated when the object is created.
	/// </summary>
	public SimpleItemData[] equipItem = new SimpleItemData[28];
}

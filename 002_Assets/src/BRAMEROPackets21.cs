/*
 * Declares the outgoing request bodies for item handling: moving items between storages, breaking,
 * using, gambling, roulette, face and option changes, buying coins and slots, and pet upgrade,
 * compose, placement and summon. Storage locations are given as a type byte plus a short slot,
 * often with the item id alongside. Several classes declare no fields.
 */
using UnityEngine;
using System.Runtime.InteropServices;




/*
 * Send Packets
 */
//item use, get, drop
//1pkt_subID_move_item
[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemMove
{
	/// <summary>
	/// The source and target are each given as a storage type, a slot and the item id expected in
	/// that slot.
	/// </summary>
	public byte fromType;
	public short fromSlot;
	public int	fromItemID;
    public byte toType;
	public short toSlot;
	public int	toItemID;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemBreak
{
	/// <summary>
	/// The count is a short, so a partial stack can be named by slot and item id.
	/// </summary>
	public short sSlot;
	public int nItemID;
	public short sCount;
	public byte byType;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemUse
{
	public short sSlot;
	public int nItemID;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemGamble
{
	public byte byGambleType;
	public byte byLevel;	//0은 초기 페이지, 1~5는 초급(1~5), 6~9는 중급(1~4), 10~11은 고급(1~2), 12 는 왕(1)
};

/// <summary>
/// This class has no fields.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemRullet
{
	//없음
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemChangeFace
{
	public byte byHairType;
	public byte byHairColor;
	public byte byEyeColor;
	public byte bySkinColor;
	public byte byTatooType;
	public int	nCustomEyeShadow;
	public int	nCustomEyelashes;
	public int	nCustomBrush;
	public int	nCustomLib;
	public int	nFaceType;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemChangeOption
{
	/// <summary>
	/// Unlike sendPck_ItemMove, only the target carries a storage type; the source has just a slot
	/// and an item id.
	/// </summary>
	public short fromSlot;
	public int	fromItemID;
    public byte toType;
	public short toSlot;
	public int	toItemID;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemBuyGambleCoin
{
	//없음
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemBuyRulletCoin
{
	/// <summary>
	/// The count is a single byte, so at most 255 can be requested at once.
	/// </summary>
	public byte byCount;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemBuyAddMaxInvenSlot
{
	public byte byType;	// - 0:커피샾, 1:보일러실, 2:지하실, 3:백보드방, 4:항아리, 5:토끼인형
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemBuyAddMaxEndingSlot
{
	public byte byAddAlbum;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemPetUpgrade
{
	public byte byStorageType;
	public byte byRuby;
	public short wSlot;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemPetCompose
{
	public byte byStorageType;
	/// <summary>
	/// Both slots share the single storage type byte.
	/// </summary>
	public short wSlot;
	public short wSlot2;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemPetPosition
{
	/// <summary>
	/// The slot here is a byte, while the other pet packets use short slots. The position is sent
	/// as two ints.
	/// </summary>
	public byte bySlot;
	public int nPosX;
	public int nPosY;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemAddPetSlot
{
	//없음
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemPetSummon
{
	public int dwItem;
	public byte bySlot;
}

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemUseAll
{
	public byte byType;
};

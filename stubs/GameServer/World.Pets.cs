// Stand-in for the game's servers: the pets each account keeps (the pet window, the egg, the food bowls, friends' help).
using System;
using System.Collections.Generic;

public partial class Account
{
	public readonly SortedDictionary<short, EquipItem> pets = new SortedDictionary<short, EquipItem>();	// 펫 창 (DEPOSITORY_TYPE.PET): 칸 -> 펫
	public byte eggLevel = 1;
	public int eggExp;
	public readonly Dictionary<byte, PetFood> petFoods = new Dictionary<byte, PetFood>();	// 펫 칸 -> 먹고 있는 먹이
	public readonly List<PetHelp> petHelps = new List<PetHelp>();				// 내 펫을 도와준 친구 (확인 전)
	public readonly List<string> petHelpAsked = new List<string>();			// 내가 펫 도움을 청한 친구
	public readonly List<string> petHelpAskedBy = new List<string>();		// 나에게 펫 도움을 청한 친구

	public byte PetSlotMax { get { return info != null ? info.byPetInvenSlot : (byte)0; } }
	public byte EquipPetSlot { get { return info != null ? info.byEquipPetSlot : (byte)100; } }

	// 강화 단계와 방 안 위치가 한 값에 (x*100 은 100000 자리, y*100 은 100 자리, 강화는 두 자리): 클라이언트가 그렇게 푼다.
	// 방 가운데 왼쪽 (x < 0) 은 값 전체가 음수: 클라이언트는 0 쪽으로 잘라 x 를 풀고 y 는 음수로 푸니, 그쪽 y 는 0 (바닥)
	public static int PosEnchant(int posX, int posY, int enchant)
	{
		int value = Math.Abs(posX) * 100000 + (posX < 0 ? 0 : Math.Min(Math.Max(posY, 0), 999)) * 100 + enchant;
		return posX < 0 ? -value : value;
	}
	public static int Enchant(int posEnchant) { return Math.Abs(posEnchant % 100); }
}

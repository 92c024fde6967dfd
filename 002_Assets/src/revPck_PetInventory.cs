/*
 * Pet items as EquipItem entries, laid out the same way revPck_Inventory is.
 */
using System.Collections.Generic;

public class revPck_PetInventory
{
	public short sItemCount;
	public List<EquipItem> EquipList = new List<EquipItem>();
}

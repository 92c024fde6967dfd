/*
 * An item list of EquipItem entries preceded by a short item count.
 */
using System.Collections.Generic;

public class revPck_Inventory
{
	public short sItemCount;
	public List<EquipItem> EquipList = new List<EquipItem>();
}

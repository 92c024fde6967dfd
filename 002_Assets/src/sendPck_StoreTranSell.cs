/*
 * A byte count precedes the StoreSellItem entries, so it can express at most 255.
 */
using System.Collections.Generic;

public class sendPck_StoreTranSell
{
	public byte byCount;
	public List<StoreSellItem> storeSellList = new List<StoreSellItem>();
}

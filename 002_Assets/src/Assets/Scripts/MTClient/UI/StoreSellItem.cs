/*
 * Plain record holding a storage type byte, a slot index byte and a short count.
 */
using System;

public class StoreSellItem
{
	public byte byStorageType;
	public byte byIndex;
	public short wCount;
}

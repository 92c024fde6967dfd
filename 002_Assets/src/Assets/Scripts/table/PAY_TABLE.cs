/*
 * Payment product row; wPayPrice is a float read with invariant culture, so it takes a dot
 * decimal.
 */
using System;

namespace GameTableStruct
{
	// 결제 상품
	[Serializable]
	public class PAY_TABLE
	{
		public uint	dwID;
		public string	sProductID;
		public float	wPayPrice;
		public uint	dPayPriceKRW;
		public uint	dPayCount;
		public uint	dPayIconID;
		public string	sBonus;
	}
}

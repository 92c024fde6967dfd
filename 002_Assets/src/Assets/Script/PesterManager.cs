using System;

// 조르기 종류 (sendGiftRequest 의 종류 값과 같다)
public class PesterManager
{
	public enum ePesterType : byte
	{
		PT_HEART = 6,
		PT_TIARA = 7
	}
}

using System;

// 아이템 정보 갱신 종류 (펫 아이템 사용)
public enum eItemInfoType : byte
{
	ITEM_INFO_USE = 1
}

// ePROTOCOL.C2W_SYSTEM 의 Sub ID (literal 0x24, 0x25, 0x30, 0x35, 0x3C 와 겹치지 않는다)
public enum SYSTEM_TYPE : byte
{
	ALIVE = 0x20,
}

// CG.CHARACTER 의 Sub ID (literal 로 쓰는 1~5, 0x1E, 0x20, 0x22, 0x28~0x2B 와 겹치지 않는다)
public enum CG_CHARACTER : byte
{
	CONNECT_CHARACTER_LIST = 0x2C,
	BLOCK_ACCOUNT = 0x2D,
}

// 스케줄 중 미니게임 종류
public enum E_MINIGAME : byte
{
	/// <summary>
	/// Byte-backed; NONE means this schedule step has no minigame.
	/// </summary>
	NONE = 0,
	SWORD = 1,
}

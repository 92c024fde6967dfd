/// <summary>
/// Buff kinds: NONE is 0, CURE 1, BOMB 2.
/// </summary>
public enum eBuff
{
	NONE = 0,
	CURE,
	BOMB,
}

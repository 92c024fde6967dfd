// 레이어 이름
public static class Layers
{
	/// <summary>
	/// Being const, these strings are copied into callers at compile time.
	/// </summary>
	public const string GUI = "GUI";
	public const string MiniMap = "MiniMap";
}

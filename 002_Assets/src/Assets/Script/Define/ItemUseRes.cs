// revPck_ItemUse.byResult
public class ItemUseRes
{
	/// <summary>
	/// Only the success value is named; other results have no member.
	/// </summary>
	public enum enum_ItemUseRes
	{
		eSUCCESS = 1,
	}
}

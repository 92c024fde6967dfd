/// <summary>
/// A level byte and an experience total as a 32-bit integer.
/// </summary>
public class revPck_ItemEgg
{
	public byte byLevel;
	public int dwExp;
}

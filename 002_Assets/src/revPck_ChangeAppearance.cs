/// <summary>
/// Appearance change reply that holds only a result byte.
/// </summary>
public class revPck_ChangeAppearance
{
	public byte byResult;
}

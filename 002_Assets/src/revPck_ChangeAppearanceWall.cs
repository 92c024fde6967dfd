/// <summary>
/// Wall appearance change reply that holds only a result byte.
/// </summary>
public class revPck_ChangeAppearanceWall
{
	public byte byResult;
}

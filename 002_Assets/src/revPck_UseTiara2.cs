/// <summary>
/// One int tiara value, mirroring revPck_UseTiara1.
/// </summary>
public class revPck_UseTiara2
{
	public int dwTiara2;
}

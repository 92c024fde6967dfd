/// <summary>
/// One int tiara value; revPck_UseTiara2 mirrors it.
/// </summary>
public class revPck_UseTiara1
{
	public int dwTiara1;
}

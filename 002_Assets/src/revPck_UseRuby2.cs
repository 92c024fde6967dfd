/// <summary>
/// One int ruby value, shaped like revPck_UseRuby1.
/// </summary>
public class revPck_UseRuby2
{
	public int dwRuby2;
}

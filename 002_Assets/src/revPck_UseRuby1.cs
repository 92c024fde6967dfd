/// <summary>
/// One int ruby value; revPck_UseRuby2 has the same shape.
/// </summary>
public class revPck_UseRuby1
{
	public int dwRuby1;
}

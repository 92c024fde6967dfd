/// <summary>
/// A single int of event sociality, nothing more.
/// </summary>
public class revPck_Sociality
{
	public int dwEventSociality;
}

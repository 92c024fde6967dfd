/// <summary>
/// A single rank byte for the family.
/// </summary>
public class revPck_ScheduleFamilyRank
{
	public byte byRank;
}

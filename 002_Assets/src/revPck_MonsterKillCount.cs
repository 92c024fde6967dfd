/// <summary>
/// Running kill total that the battle code sends after each monster beaten outside festival bouts.
/// </summary>
public class revPck_MonsterKillCount
{
	public int dwCount;
}

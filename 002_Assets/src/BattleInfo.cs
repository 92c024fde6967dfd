// 전투 유닛 상태 (BATTLE_NEW_UNIT): [0] 내 캐릭터, [1] 상대
public class BattleInfo
{
	/// <summary>
	/// makeClass reads these fields in declaration order, so the order must match the packet.
	/// </summary>
	public int dwSid;
	public int dwTableID;
	public int dwCurHP;
	public int dwMaxHP;
	public int dwCurMP;
	public int dwMaxMP;
	public int dwFighting;
}

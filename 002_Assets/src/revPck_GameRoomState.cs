// 게임방 보상 상태
public class revPck_GameRoomState
{
	/// <summary>
	/// Five reward entries, which stay zero until set.
	/// </summary>
	public int[] dwReward = new int[5];
}

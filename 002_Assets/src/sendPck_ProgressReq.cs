// 스케줄 진행 요청 (byType*10000 + byKind*100 + byKind2)
public class sendPck_ProgressReq
{
	/// <summary>
	/// Example key: byType 1, byKind 2, byKind2 5 gives 10205. Above 99, byKind or byKind2 collides
	/// with the next digit pair.
	/// </summary>
	public byte byType;
	public byte byKind;
	public byte byKind2;
}

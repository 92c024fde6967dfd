// 스케줄 종료 후 실행할 이벤트 대사 (priority 오름차순)
public class EventDialogInfo
{
	public int dwEventID;
	public int dwNpcID;
	/// <summary>
	/// Compared only against other entries; the smallest value runs first.
	/// </summary>
	public int priority;
}

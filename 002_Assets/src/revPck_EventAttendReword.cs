/// <summary>
/// Attendance reward reply: a result byte and the item id.
/// </summary>
public class revPck_EventAttendReword
{
	public byte byResult;
	public int dwItemID;
}

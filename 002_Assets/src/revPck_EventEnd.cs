/// <summary>
/// Event end reply: the event index, then a result byte.
/// </summary>
public class revPck_EventEnd
{
	public int dwEventIndex;
	public byte byResult;
}

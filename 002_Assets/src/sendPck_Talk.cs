/// <summary>
/// One talk type byte; revPck_Talk also carries a byTalkType.
/// </summary>
public class sendPck_Talk
{
	public byte byTalkType;
}

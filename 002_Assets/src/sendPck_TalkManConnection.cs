/// <summary>
/// One talk type byte; revPck_TalkManConnection holds byPrince and sValue beside its result.
/// </summary>
public class sendPck_TalkManConnection
{
	public byte byTalkType;
}

// 대화
public class revPck_Talk
{
	public byte byResult;
	/// <summary>
	/// A talk type byte, the same field that sendPck_Talk sends.
	/// </summary>
	public byte byTalkType;
}

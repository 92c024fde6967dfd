/// <summary>
/// Animation-repeat set reply: a result byte and five slot bytes.
/// </summary>
public class revPck_AniRepeatSet
{
	public byte byResult;
	public byte bySlot1;
	public byte bySlot2;
	public byte bySlot3;
	public byte bySlot4;
	public byte bySlot5;
}

/// <summary>
/// Animation-repeat slot reply: a result byte and the slot count.
/// </summary>
public class revPck_AniRepeatSlot
{
	public byte byResult;
	public byte bySlotCount;
}

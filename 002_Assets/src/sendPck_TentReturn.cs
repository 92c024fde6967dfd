/// <summary>
/// Only a slot as a short; revPck_Tent also names an sSlot.
/// </summary>
public class sendPck_TentReturn
{
	public short sSlot;
}

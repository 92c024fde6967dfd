/// <summary>
/// A single selection byte, the packet's only content.
/// </summary>
public class sendPck_ScheduleLoveResult
{
	public byte bySelect;
}

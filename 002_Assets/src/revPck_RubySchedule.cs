/// <summary>
/// Carries only a result byte and no remaining ruby count.
/// </summary>
public class revPck_RubySchedule
{
	public byte byResult;
}

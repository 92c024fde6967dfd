/// <summary>
/// Carries only a result byte; no pet details come with it.
/// </summary>
public class revPck_ItemPetCompose
{
	public byte byResult;
}

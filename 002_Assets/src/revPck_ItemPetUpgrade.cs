/// <summary>
/// Holds both a result byte and a separate success byte.
/// </summary>
public class revPck_ItemPetUpgrade
{
	public byte byResult;
	public byte bySuccess;
}

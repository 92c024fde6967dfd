/// <summary>
/// Event picture packet that holds one byte value.
/// </summary>
public class revPck_EventPicture
{
	public byte byValue;
}

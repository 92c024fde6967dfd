// cPmoPacketHeader.CmdHead.Request 의 Sub ID
public static class cPmoPacketBody
{
	public enum Request : byte
	{
		CharacterNurture = 0x02,
	}
}

/// <summary>
/// Chat notice text whose length field is a short, not a byte.
/// </summary>
public class revPck_ChatNotice
{
	public short wChatLen;
	public string strChat;
}

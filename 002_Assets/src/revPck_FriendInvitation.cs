/// <summary>
/// Friend invitation reply that holds only a result byte.
/// </summary>
public class revPck_FriendInvitation
{
	public byte byResult;
}

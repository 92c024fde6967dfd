/// <summary>
/// 초대 받은 친구 정보
/// </summary>
public class InviteFriend
{
    public string userId = string.Empty;
    public string daughterName = string.Empty;

    /// <summary>
    /// The fields start empty, but arguments are stored as given, null included.
    /// </summary>
    public InviteFriend(string _userId, string _daughterName)
    {
        userId = _userId; daughterName = _daughterName;
    }
}

/*
 * Keeps the daughters invited to the room in two maps keyed by invite number, one for saved info
 * and one for appearance. Changes to the info are sent to the server through PacketHandler.
 * ReCreateInviteFriends rebuilds characters from the stored appearances. Clear empties both maps
 * and resets the received flag.
 */
using System.Collections.Generic;

// 내 방에 초대한 딸들 (내 앨범의 딸, 친구의 딸) : 초대 번호별 정보와 겉모습
public class RoomInvite
{
	public const int MAX_MY_DAUGHTER = 5;		// 초대 번호 0 ~ 4 : 내 딸
	public const int MAX_FRIEND_DAUGHTER = 5;	// 5 ~ 9 : 친구 딸

	public bool bRecvData = false;	// 서버에서 초대 목록을 받았다
	Dictionary<int, InviteDaughterInfo> dicInvite = new Dictionary<int, InviteDaughterInfo>();
	Dictionary<int, InviteDaughterFeature> dicFeature = new Dictionary<int, InviteDaughterFeature>();

	public void Clear()
	{
		dicInvite.Clear();
		dicFeature.Clear();
		bRecvData = false;
	}

	public void SetInvite(int inviteNum, InviteDaughterInfo info)
	{
		dicInvite[inviteNum] = info;
	}

	public void SetDaughterFeature(int inviteNum, InviteDaughterFeature feature)
	{
		dicFeature[inviteNum] = feature;
	}

	public InviteDaughterInfo GetInvitedDaughter(int inviteNum)
	{
		InviteDaughterInfo info = null;
		dicInvite.TryGetValue(inviteNum, out info);
		return info;
	}

	/// <summary>
	/// Linear scan that matches only when both the account and the daughter name are equal.
	/// </summary>
	public bool IsInvitedDaughter(string account, string daughterName)
	{
		foreach (InviteDaughterInfo info in dicInvite.Values)
		{
			if (info.strAccount == account && info.strDaughter == daughterName)
				return true;
		}
		return false;
	}

	// 비어 있는 초대 번호, 없으면 -1
	public int GetEmptyInviteNum(bool bMyDaughter)
	{
		// For a friend's daughter this scans 5 to 9 and returns the first number missing from the
		// info map, or -1 when all five are taken; the appearance map is not checked.
		int start = bMyDaughter ? 0 : MAX_MY_DAUGHTER;
		int end = bMyDaughter ? MAX_MY_DAUGHTER : MAX_MY_DAUGHTER + MAX_FRIEND_DAUGHTER;
		for (int i = start; i < end; i++)
		{
			if (!dicInvite.ContainsKey(i))
				return i;
		}
		return -1;
	}

	public void DeleteInvitedDaughter(int inviteNum)
	{
		// Does nothing for a number that is not invited; otherwise both maps drop the entry before
		// the server is told.
		InviteDaughterInfo info = GetInvitedDaughter(inviteNum);
		if (info == null)
			return;
		dicInvite.Remove(inviteNum);
		dicFeature.Remove(inviteNum);
		PacketHandler.Instance.SendInviteRoomListDelete(inviteNum, info.strAccount, info.strDaughter);
	}

	// 옮긴 자리와 반복 재생 여부를 저장한다
	public void UpdateInvitedAniRepeat(int inviteNum, float x, float z, bool bAniRepeat)
	{
		InviteDaughterInfo info = GetInvitedDaughter(inviteNum);
		if (info == null)
			return;
		info.fPoint1 = x;
		info.fPoint2 = z;
		info.byPlayAni = (byte)(bAniRepeat ? 1 : 0);
		SendInviteRoomListUpdate(inviteNum);
	}

	public void SendInviteRoomListUpdate(int inviteNum)
	{
		// Sends the whole stored entry together with my account and daughter name, not just the
		// changed fields.
		InviteDaughterInfo info = GetInvitedDaughter(inviteNum);
		if (info == null)
			return;
		InviteDaughterUpdateInfo data = new InviteDaughterUpdateInfo();
		data.strMyAccount = Managers.FamilyData.Userid;
		data.strMyDaughter = Managers.FamilyData.child.name;
		data.byInviteNum = (byte)inviteNum;
		data.byMyDaughter = info.byMyDaughter;
		data.strAccount = info.strAccount;
		data.strFamilyName = info.strFamilyName;
		data.strDaughter = info.strDaughter;
		data.fPoint1 = info.fPoint1;
		data.fPoint2 = info.fPoint2;
		data.byPlayAni = info.byPlayAni;
		PacketHandler.Instance.SendInviteRoomListUpdate(data);
	}

	// 방에 다시 들어왔을 때 받아 둔 겉모습으로 초대 캐릭터를 다시 만든다
	public void ReCreateInviteFriends()
	{
		foreach (KeyValuePair<int, InviteDaughterFeature> pair in dicFeature)
		{
			InviteDaughterInfo info = GetInvitedDaughter(pair.Key);
			// Skips numbers that have no info and numbers that already have a character in
			// EntityMgr.
			if (info == null || EntityMgr.Instance.dicInviteChar.ContainsKey(pair.Key))
				continue;
			// Reserves the number in EntityMgr with a null entry before the character is built.
			EntityMgr.Instance.InsertInviteChar(pair.Key, null);
			EntityInvitePlayer entityInvitePlayer = new EntityInvitePlayer();
			entityInvitePlayer.InviteCharBuild(pair.Value);
			entityInvitePlayer.AniRepeat = info.byPlayAni == 1;
			entityInvitePlayer.m_strFamilyName = info.strFamilyName;
		}
	}
}

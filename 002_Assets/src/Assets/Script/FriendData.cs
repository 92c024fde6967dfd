/*
 * Holds one friend's profile, social flags, scores and Kingdom Festival results. Set copies only
 * the profile fields from a KakaoProfile and leaves the rest as they were. The festival arrays are
 * indexed by eKFGameType, and both getters work out the Sum case from the two game slots instead
 * of reading the Sum slot.
 */
using UnityEngine;

// 친구(카카오 / 게임 / GPS / 랭킹) 한 명의 정보
public class FriendData
{
	// friendType 값 (1 카카오, 2 게임)
	public static class eFriendType
	{
		public const byte NoTask = 3;	// 킹덤 페스티벌을 아직 안 한 사람
	}

	public string szUserID = string.Empty;
	/// <summary>
	/// Alias for szUserID with no separate storage.
	/// </summary>
	public string szAccount { get { return szUserID; } }
	public string familyName = string.Empty;
	public string szImgUrl = string.Empty;
	public Texture2D image;
	public bool bBlockMsg;
	public bool bSupportDevice = true;
	public bool bInviteMsg = true;	// 초대 메시지를 보낼 수 있다 (초대 목록에 있으면 false)

	public byte friendType;
	public byte bySex;
	public byte byGrade;
	public string szGrade = string.Empty;
	public byte byPrefer;
	public byte byTiaraFlag;
	public byte byLoginState;
	public int dwLastPlayTime;
	public int dwWakeupTime;

	public int dwWeeklyScore;
	public int dwAccrueScore;
	public int dwEndingScore;
	public int nTotalRank;
	public int nTotalOrder;

	public bool sendBF;
	public bool revBF;
	public bool bAssistor;
	public bool bPesterRuby = true;
	public bool bPesterTiara = true;
	public bool bSendTiara;
	public int dwSendTiaraTime;

	// 킹덤 페스티벌 : [eKFGameType] (0 = 합계)
	public int[] dwKF_Score = new int[3];
	public string[] strKF_BestGirlName = { string.Empty, string.Empty, string.Empty };
	public int[] dwKF_FriendRank = new int[3];
	public int dwKF_TotalRank;
	public int dwKF_LastTotalRank;
	public int dwKF_LastTotalRankIndex;
	public int dwKF_DBTotalRank;
	public int dwKF_DBTotalOrder;

	public void Set(KakaoProfile kp)
	{
		szUserID = kp.szUserID;
		familyName = kp.familyName;
		szImgUrl = kp.szImgUrl;
		bBlockMsg = kp.bBlockMsg;
		bSupportDevice = kp.bSupportDevice;
	}

	public int GetKFScore(eKFGameType type)
	{
		if (type == eKFGameType.Sum)
			return dwKF_Score[(int)eKFGameType.PangPang] + dwKF_Score[(int)eKFGameType.SeSeSe];
		return dwKF_Score[(int)type];
	}

	// 합계면 점수가 높은 쪽 게임의 딸
	public string GetKFBestGirl(eKFGameType type)
	{
		if (type == eKFGameType.Sum)
			type = dwKF_Score[(int)eKFGameType.SeSeSe] > dwKF_Score[(int)eKFGameType.PangPang] ? eKFGameType.SeSeSe : eKFGameType.PangPang;
		return strKF_BestGirlName[(int)type];
	}
}

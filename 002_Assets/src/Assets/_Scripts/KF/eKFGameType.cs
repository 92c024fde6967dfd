// 킹덤 페스티벌 점수 종류: FriendData.dwKF_Score 의 칸 (0 = 합계), KingdomFestival.game[type - 1]
public enum eKFGameType
{
	Sum = 0,
	PangPang = 1,
	SeSeSe = 2,
}

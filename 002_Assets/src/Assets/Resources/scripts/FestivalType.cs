// 수확제 종목 (1~4 는 서버의 종목 번호 = FESTIVAL_TYPE Sub ID), Select 는 종목 고르는 중
public enum FestivalType
{
	NONE = 0,
	BATTLE = 1,
	PICTURE = 2,
	DANCE = 3,
	COOKING = 4,
	FESTIVAL_ALRIMI = 5,
	Select = 6,
}

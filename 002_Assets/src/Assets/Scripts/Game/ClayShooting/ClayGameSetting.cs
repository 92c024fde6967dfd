// 클레이 사격 설정 (ClayPP_TableManager 가 표에서 읽는다, 없으면 이 기본값)
public class ClayGameSetting
{
	public int[] hitScore = { 0, 10, 20, 30, 50 };	// [eHit] Miss, Normal, Good, Great, Perfect
	public float fIncreaseSpecialGauge = 5f;		// 맞힐 때마다 피버 게이지 +
	public int nMultiCount = 5;						// 이 콤보부터 콤보 점수
	public float fMultiply = 2f;					// 콤보 점수 = 콤보 수 * fMultiply
	public float fPlayTime = 60f;
	public int nMaxHp = 5;
	public int nDynamiteCount = 1;
	public float fFeverTime = 5f;
	public float fShootInterval = 1.2f;
}

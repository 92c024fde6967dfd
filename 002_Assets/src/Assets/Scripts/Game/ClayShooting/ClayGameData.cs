// 클레이 사격 한 판의 진행 값
public class ClayGameData
{
	public int Score;
	public int comboScore;
	public int hp;
	public int maxHp;
	public float feverChance;
	public int dynamiteCount;

	/// <summary>
	/// Resets a round: score, combo and fever to zero, HP full.
	/// </summary>
	public void Init(int nMaxHp, int nDynamite)
	{
		Score = 0;
		comboScore = 0;
		maxHp = nMaxHp;
		hp = nMaxHp;
		feverChance = 0f;
		dynamiteCount = nDynamite;
	}
}

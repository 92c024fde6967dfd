// 룰렛 결과: 멈출 칸 (RULLET_TABLE 번호) 과 남은 코인
public class revPck_ItemRullet
{
	public byte byResult;
	public byte byRulletCoin;
}

// 클레이 판정 (gameSetting.hitScore 의 순서)
public enum eHit
{
	Miss,
	Normal,
	Good,
	Great,
	Perfect,
}

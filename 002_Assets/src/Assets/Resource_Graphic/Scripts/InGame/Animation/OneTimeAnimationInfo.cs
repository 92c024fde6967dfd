// 한 번 재생할 동작을 불러올 때 넘기는 체형 정보
public class OneTimeAnimationInfo
{
	public int height;
	public int weight;
	public int breast;
	public CharacterScale.SCALE_STATE scale;
}

// 클레이를 쏘아 올리는 쪽 (왼쪽 클레이는 왼쪽 조준, 오른쪽은 오른쪽 조준이 맡는다)
public enum _ClayShooter
{
	LEFT_SHOOTER,
	RIGHT_SHOOTER,
}

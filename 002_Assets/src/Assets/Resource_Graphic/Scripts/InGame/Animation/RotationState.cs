// 방에서 캐릭터를 돌릴 때의 방향
public enum RotationState
{
	eLeftRight,
	eRightLeft,
}

// 펫 말풍선 위치
public enum eSNGDialogState
{
	Left,
	Right,
}

// 대화 실행 방법: 새로 / 뒤에 추가 / 지금 것 다음에 끼움 / 강제로 지금 실행
public enum DialogExcuteType
{
	NewExcute,
	AddExcute,
	InsertExcute,
	ForceExcute,
}

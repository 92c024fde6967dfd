// 대사 테이블의 szDataType (이름으로 읽는다)
public enum DialogDataType
{
	/// <summary>
	/// Values are matched by name against table text, so renaming a member breaks existing rows.
	/// </summary>
	Speech,
	SpeechLarge,
	SpeechLetter,
	SpeechDelay,
	SpeechTbl,
	Message,
	MessageDecoB,
	Question,
	Delay,
	Function,
	Link,
	Insert,
	Image,
	Scene,
	ShowBG,
	NGUIBG,
	EndingBG,
	FadeIn,
	FadeOut,
	RewardBox,
}

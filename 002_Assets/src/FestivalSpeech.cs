// 축제 대사 한 줄 (FESTIVALSPEECH_TABLE 에서 LoadSpeech 가 종목별로 고른다)
public class FestivalSpeech
{
	public int wNpcID;
	public string szSpeechType;
	public string szText;
	public string szAnimation;
	public string szVoice;

	/// <summary>
	/// Parameters follow the field order. All are strings except the first, so a swapped pair still
	/// compiles.
	/// </summary>
	public FestivalSpeech(int wNpcID, string szSpeechType, string szText, string szAnimation, string szVoice)
	{
		this.wNpcID = wNpcID;
		this.szSpeechType = szSpeechType;
		this.szText = szText;
		this.szAnimation = szAnimation;
		this.szVoice = szVoice;
	}
}

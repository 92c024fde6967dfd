// 수확제 참가자 한 명: 대진표(탈락 여부) 또는 순위표(점수) 한 줄
public class Athlete
{
	public int id;
	public string name;
	public string faceName;
	public byte dead;
	public int score;		// 최종 점수 (댄스는 기술 + 예술)
	public int score1;		// 댄스 기술 점수
	public int score2;		// 댄스 예술 점수
	public int picIndex;	// 미술 대회 그림 등급
	public string title;	// 요리 대회 칭호

	public Athlete(int id, string name, string faceName, byte dead)
	{
		this.id = id;
		this.name = name;
		this.faceName = faceName;
		this.dead = dead;
	}

	public Athlete(int id, string name, string faceName, int score)
	{
		this.id = id;
		this.name = name;
		this.faceName = faceName;
		this.score = score;
	}

	public Athlete(int id, string name, string faceName, int techniqueScore, int artScore)
		: this(id, name, faceName, techniqueScore + artScore)
	{
		score1 = techniqueScore;
		score2 = artScore;
	}
}

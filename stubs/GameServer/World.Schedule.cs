// Stand-in for the game's servers: what the world keeps for schedules, quests, events and endings of an account.
using System;
using System.Collections.Generic;

public partial class Account
{
	public int[] schedules = new int[3];	// this month's three schedules (0 once run)
	public int curSchedule;					// the one being run
	public bool monthEnded;					// all three run: the month ends when she is back home
	public int dayIndex = 1;				// the calendar table's key for today
	public Dictionary<int, int> scheduleRuns = new Dictionary<int, int>();	// schedule type -> runs
	public List<revPck_MainQuestInfo> mainQuests = new List<revPck_MainQuestInfo>();
	public int mainQuestsDone;
	public Dictionary<int, revPck_CurrQuest> quests = new Dictionary<int, revPck_CurrQuest>();	// quest table key -> state
	public HashSet<int> completedQuests = new HashSet<int>();
	public HashSet<int> endings = new HashSet<int>();	// ending table keys reached
	public List<Album> albums = new List<Album>();		// grown daughters kept in the album
	public HashSet<int> events = new HashSet<int>();	// events started and not ended
	public string helper;					// the friend helping this month
	public int months;						// months lived through
	public revPck_Ending ending;			// the ending chosen at the ending age
	public bool left;						// the daughter released to raise a new one

	public byte Age { get { return info == null ? (byte)10 : info.childAge; } set { if (info != null) info.childAge = value; } }

	// The abilities as parserMyInfoState maps the state arrays (1-30 current in arState4, base in arState; 75 in arState;
	// 31-45 and 61-70 in arState3; 71-74 in arState2; 77 obesity).
	public int GetAbility(int index)
	{
		if (index >= 1 && index <= 30) return state.arState4[index - 1];
		if (index >= 31 && index <= 45) return state.arState3[index - 31];
		if (index >= 61 && index <= 70) return state.arState3[index - 46];
		if (index >= 71 && index <= 74) return state.arState2[index - 71];
		if (index == 75) return state.arState[30];
		if (index == 77) return state.byObesity;
		return 0;
	}

	public void AddAbility(int index, int delta)
	{
		if (index == 10) delta = Math.Max(delta, -GetAbility(10));	// stress stops at 0
		int value = GetAbility(index) + delta;
		short s = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, value));
		if (index >= 1 && index <= 30) { state.arState4[index - 1] = s; state.arState[index - 1] = (short)(state.arState[index - 1] + delta); }
		else if (index >= 31 && index <= 45) state.arState3[index - 31] = s;
		else if (index >= 61 && index <= 70) state.arState3[index - 46] = s;
		else if (index >= 71 && index <= 74) state.arState2[index - 71] = value;
		else if (index == 75) state.arState[30] = s;
		else if (index == 77) state.byObesity = (byte)Math.Max(0, value);
	}
}

// A grown daughter in the album: her ending and the scores it was judged by.
public class Album
{
	public string name;
	public int endingId;
	public int score;
	public byte age;
	public bool read;
	public revPck_MyInfoState state;	// her abilities at the ending
	public byte[] birth;				// her birthday (month, day), blood type and star sign
}

/*
 * Runs one clay shooting round and reports its score. Awake wires the buttons to ClayShooting and
 * to this class. Start removes the loading image and calls GameReStart, which stops any running
 * play, resets the shared ClayState data, HP, fever and combo, sets the play time and shows
 * "ready". The start button calls GameStart, which starts ClayShooting. Update then counts the
 * time down and tells ClayShooting to end with success at zero. Once ClayShooting reports play
 * over, Update sends the result a single time.
 */
using UnityEngine;

// 클레이 사격(팡팡) 한 판의 진행: 준비 (시작 버튼을 누를 때까지) → 시작 → 시간(설정 + 보상 옵션 초)이 다 되면 성공, HP 가 0 이면 실패.
// 판이 끝나면 점수(기본 + 콤보 + 콤보 보너스 %)를 킹덤 페스티벌 기록으로 보내고, 나가면 로비로
public class ClayGame : MonoBehaviour
{
	public GameObject btStart;
	public GameObject btFireLeft;
	public GameObject btFireRight;
	public GameObject btDynamite;
	public GameObject btRestart;
	public GameObject btExit;

	ClayShooting clayShooting;
	NUIMain nuiMain;
	NUIResult nuiResult;
	/// <summary>
	/// Seconds left in the round: the setting plus optType5 bonus seconds, e.g. 60 + 10 = 70.
	/// </summary>
	float fPlayTime;
	/// <summary>
	/// True from GameStart until the result is sent; it blocks a second start and a repeated
	/// SendResult.
	/// </summary>
	bool bPlaying;

	void Awake()
	{
		clayShooting = GetComponent<ClayShooting>();
		nuiMain = GetComponent<NUIMain>();
		nuiResult = GetComponent<NUIResult>();

		if (btStart) UIEventListener.Get(btStart).onClick = go => GameStart();
		if (btFireLeft) UIEventListener.Get(btFireLeft).onClick = clayShooting.FireLeft;
		if (btFireRight) UIEventListener.Get(btFireRight).onClick = clayShooting.FireRight;
		if (btDynamite) UIEventListener.Get(btDynamite).onClick = go => clayShooting.Dynamite();
		if (btRestart) UIEventListener.Get(btRestart).onClick = go => GameReStart();
		if (btExit) UIEventListener.Get(btExit).onClick = OnExit;
	}

	void Start()
	{
		Managers.kingdomFestival.DestroyLoadingImg();
		GameReStart();
	}

	public void GameReStart()
	{
		// A round still in play is stopped before its data is reset.
		if (clayShooting.bGamePlay)
			clayShooting.GameStop();

		ClayGameSetting setting = clayShooting.gameSetting;
		ClayState.Inst.gameData.Init(setting.nMaxHp, setting.nDynamiteCount);
		clayShooting.Hp = setting.nMaxHp;
		clayShooting.FeverChance = 0f;
		clayShooting.ClayCombo(false);
		clayShooting.clayReward.SetRewardIcon();
		fPlayTime = setting.fPlayTime + Managers.kingdomFestival.optType5;
		bPlaying = false;

		nuiResult.Show(false);
		nuiMain.Show(true);
		nuiMain.GameText(true, "ready", 0f);
		if (btStart) btStart.SetActive(true);
	}

	// ClayShooting.GameStart 는 버튼이 부른다: 클레이는 시작을 누른 뒤에야 날아온다
	void GameStart()
	{
		if (bPlaying)
			return;
		if (btStart) btStart.SetActive(false);
		nuiMain.GameText(true, "start", 1f);
		clayShooting.GameStart();
		bPlaying = true;
	}

	void Update()
	{
		if (!bPlaying)
			return;

		// ClayShooting clears bGamePlay when the round ends. bPlaying is cleared before sending so
		// the result goes out only once.
		if (!clayShooting.bGamePlay)
		{
			bPlaying = false;
			SendResult();
			return;
		}

		fPlayTime -= Time.deltaTime;
		if (fPlayTime <= 0f)
			clayShooting.GameEndResult(true);
	}

	void SendResult()
	{
		ClayGameData data = ClayState.Inst.gameData;
		// Combo gets the optType6 percent bonus, truncated: comboScore 200 with option 10 gives
		// 200 + 20 = 220, added to Score.
		int combo = data.comboScore + (int)(data.comboScore * (Managers.kingdomFestival.optType6 * 0.01f));
		Managers.kingdomFestival.Send_GameResult(eKFGameType.PangPang, data.Score + combo);
	}

	void OnExit(GameObject go)
	{
		ClaySoundManager.Inst.Play("click");
		Managers.kingdomFestival.Go_Lobby();
	}
}

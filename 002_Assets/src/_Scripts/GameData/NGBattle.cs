/*
 * Shows HP and MP labels and an HP bar for two sides, indexed by PLAYER (0) and MONSTER (1), using
 * unit state from battle packets. It also shows a result text, and a non-empty result makes the
 * close button visible too. Awake publishes the instance in Inst.
 */
using UnityEngine;

// 전투 화면: 내 캐릭터(PLAYER)와 몬스터(MONSTER)의 HP/MP/전투력
public class NGBattle : MonoBehaviour
{
	public const int PLAYER = 0;
	public const int MONSTER = 1;

	public class UserData
	{
		public int viewHP;
		public int maxHP;
		public int viewMP;
		public int maxMP;
		public int viewFighting;
	}

	public static NGBattle Inst;
	public UserData[] userData = { new UserData(), new UserData() };
	public UILabel[] labelHP = new UILabel[2];
	public UILabel[] labelMP = new UILabel[2];
	public UISlider[] sliderHP = new UISlider[2];
	public UILabel labelResult;			// 전투 결과 (승리/패배, 보상)
	public GameObject btnClose;

	void Awake()
	{
		Inst = this;
		if (btnClose != null)
			UIEventListener.Get(btnClose).onClick = delegate { gameObject.SetActive(false); };
	}

	public void ShowResult(string text)
	{
		if (labelResult != null)
		{
			labelResult.text = text;
			labelResult.gameObject.SetActive(text != string.Empty);
		}
		if (btnClose != null)
			btnClose.SetActive(text != string.Empty);
	}

	// 전투 패킷의 유닛 상태(BattleInfo)를 화면에 넣는다.
	public void SetUnit(int side, BattleInfo info)
	{
		UserData data = userData[side];
		data.viewHP = info.dwCurHP;
		// The maximum is raised to the current value so the bar never goes past full: current 120
		// with max 100 shows 120/120.
		data.maxHP = Mathf.Max(info.dwMaxHP, info.dwCurHP);
		data.viewMP = info.dwCurMP;
		data.maxMP = Mathf.Max(info.dwMaxMP, info.dwCurMP);
		data.viewFighting = info.dwFighting;

		if (labelHP[side] != null)
			labelHP[side].text = string.Format("{0}/{1}", data.viewHP, data.maxHP);
		if (labelMP[side] != null)
			labelMP[side].text = string.Format("{0}/{1}", data.viewMP, data.maxMP);
		if (sliderHP[side] != null)
			sliderHP[side].value = data.maxHP > 0 ? Mathf.Clamp01((float)data.viewHP / data.maxHP) : 0.0f;
	}
}

/*
 * Runs the monthly reward box during dialog. RewardRequest clears the three slots and asks the
 * server for candidates, and ParserRewardList shows them and unlocks clicking. A click sends the
 * matching selection packet once, and ParserRewardResult clears the monthly flag and shows the
 * result through NGReward. The bSelectable flag blocks clicks before the list arrives and after a
 * choice. The dialog resumes at once when there is nothing to claim, or otherwise after the reward
 * window closes.
 */
using System.Collections;
using UnityEngine;

// 월말 보상 상자: 서버가 준 보상 후보를 보이고, 상자 하나를 고르면 받은 보상을 NGReward 로 보여준다.
public class NGRewardBox : MonoBehaviour
{
	const int MONTHLY_BOX = 1;

	public UIEventListener[] listenerBox = new UIEventListener[3];
	public UISprite[] sprReward = new UISprite[3];
	public UILabel[] labelReward = new UILabel[3];

	bool bSelectable;

	void Awake()
	{
		for (int i = 0; i < listenerBox.Length; i++)
			listenerBox[i].onClick = OnClickBox;
	}

	/// <summary> 월말 대사에서 호출. 받을 상자가 없으면 대사를 이어간다. </summary>
	public void RewardRequest(bool bShow)
	{
		if (!bShow || !Managers.FamilyData.MonthlyRewardBox)
		{
			gameObject.SetActive(false);
			Managers.uiDialog.NextData();
			return;
		}
		gameObject.SetActive(true);
		bSelectable = false;
		for (int i = 0; i < sprReward.Length; i++)
		{
			sprReward[i].spriteName = null;
			labelReward[i].text = null;
		}
		Managers.Packet.SendRewardList(MONTHLY_BOX);
	}

	static RewardInfo MakeInfo(byte byType, int dwValue)
	{
		RewardType type = (RewardType)byType;
		// Item and pet rewards carry an item ID in dwValue, so their count is fixed at 1 and the
		// ID goes through SetItem; other types use dwValue as the amount.
		if (type != RewardType.eItem && type != RewardType.eItemPet)
			return new RewardInfo(type, dwValue);
		RewardInfo info = new RewardInfo(type, 1);
		info.SetItem(dwValue);
		return info;
	}

	/// <summary> 보상 후보 </summary>
	public void ParserRewardList(revPck_RewardList pck)
	{
		ShowCandidate(0, pck.byType1, pck.dwValue1);
		ShowCandidate(1, pck.byType2, pck.dwValue2);
		ShowCandidate(2, pck.byType3, pck.dwValue3);
		bSelectable = true;
	}

	void ShowCandidate(int i, byte byType, int dwValue)
	{
		RewardInfo info = MakeInfo(byType, dwValue);
		sprReward[i].spriteName = info.spriteName;
		labelReward[i].text = string.Format("{0} x{1}", info.szText, info.dwValue);
	}

	void OnClickBox(GameObject go)
	{
		if (!bSelectable)
			return;
		bSelectable = false;
		// A listener that is not in the array gives -1 and falls through to the third box.
		int index = System.Array.IndexOf(listenerBox, go.GetComponent<UIEventListener>());
		if (index == 0)
			Managers.Packet.SendRewardSelect1();
		else if (index == 1)
			Managers.Packet.SendRewardSelect2();
		else
			Managers.Packet.SendRewardSelect3();
	}

	/// <summary> 고른 상자의 보상 </summary>
	public void ParserRewardResult(revPck_RewardResult pck)
	{
		Managers.FamilyData.MonthlyRewardBox = false;
		StartCoroutine(ShowResult(pck));
	}

	// 다른 보상 창이 떠 있으면 그 창이 닫힌 뒤에 보인다 (떠 있는 창은 새 보상을 보이지도, 끝을 알리지도 않는다)
	IEnumerator ShowResult(revPck_RewardResult pck)
	{
		NGReward reward = UIManager.Inst.ngReward;
		// Polls each frame until an open reward window closes, because that window would neither
		// show this reward nor call back.
		while (reward.gameObject.activeSelf)
			yield return null;
		switch ((RewardType)pck.byType)
		{
		case RewardType.eGold: reward.AddGold(pck.dwValue); break;
		case RewardType.eTiara: reward.AddTiara(pck.dwValue); break;
		case RewardType.eRuby: reward.AddRuby(pck.dwValue); break;
		case RewardType.eSociality: reward.AddSociality(pck.dwValue); break;
		case RewardType.eRouletteCoin: reward.AddRouletteCoin(pck.dwValue); break;
		case RewardType.eExp: reward.AddExp(pck.dwValue); break;
		default: reward.AddItem(pck.dwValue); break;
		}
		reward.ShowReward("보상", OnRewardEnd);
	}

	void OnRewardEnd()
	{
		gameObject.SetActive(false);
		Managers.uiDialog.NextData();
	}
}

/*
 * The three sorters are filled once, on the first open, with one item per app friend and the
 * player's own data first. Every open re-sorts all three and shows the list for the current tab.
 * oldScene names the game just left, and only that game's sorter gets the lobby ranking and sort
 * index for its sort event. oldScene is then reset to LOBBY, so later opens sort plainly. Starting
 * a game goes through StartGame, which refuses when the tiara count is zero or less.
 */
using UnityEngine;
using System.Collections.Generic;

// 킹덤 페스티벌 로비의 이번 달 친구 순위판: 종합/팡팡/세세세 탭, 항목 선택, 게임 시작 (티아라가 있어야 한다)
// 게임에서 돌아오면 그 게임 탭을 내 순위가 오르는 연출과 함께 다시 정렬한다
public class UIKFRanking : NUIBase
{
	public UIToggle tabSum;
	public UIToggle tabPangPang;
	public UIToggle tabSesese;
	public UIKFRankingSorter sorterSum;
	public UIKFRankingSorter sorterPangPang;
	public UIKFRankingSorter sorterSesese;
	public UIButton bt_Start;
	public UIButton bt_VS;
	public UIKFVS1 uiVs1;
	public NUIMessagePopup nuiMessagePopup;
	public UICharacterInfo uiCharacterInfo;	// 딸의 평가 능력치와 게임별 보상 단계 (순위판 옆)

	[HideInInspector] public KFScoreItem select;
	[HideInInspector] public eKFGAME oldScene = eKFGAME.MYROOM;

	int nSelectIndex = 1;	// 1 종합, 2 팡팡, 3 세세세
	bool bMakeItems;

	public override void Start()
	{
		base.Start();
		EventDelegate.Add(tabSum.onChange, OnTab);
		EventDelegate.Add(tabPangPang.onChange, OnTab);
		EventDelegate.Add(tabSesese.onChange, OnTab);
		EventDelegate.Set(bt_Start.onClick, OnStart);
		EventDelegate.Set(bt_VS.onClick, OnVS);
	}

	public override void OnOpenEvent()
	{
		// bMakeItems stops later opens from adding a second copy of every item.
		if (!bMakeItems)
		{
			bMakeItems = true;
			MakeItems(sorterSum);
			MakeItems(sorterPangPang);
			MakeItems(sorterSesese);
			uiCharacterInfo.StartInit();
		}

		sorterSum.Sort(UIKFRankingSorter.eSortType.SUM);

		// 방금 한 게임의 순위판은 로비에서 받은 예전 순위부터 올라가는 연출
		SortGame(sorterPangPang, UIKFRankingSorter.eSortType.PANGPANG, oldScene == eKFGAME.PANGPANG ? Managers.kingdomFestival.game[0] : null);
		SortGame(sorterSesese, UIKFRankingSorter.eSortType.SESESE, oldScene == eKFGAME.SESESE ? Managers.kingdomFestival.game[1] : null);
		oldScene = eKFGAME.LOBBY;
		ShowList();
	}

	void SortGame(UIKFRankingSorter sorter, UIKFRankingSorter.eSortType type, stKFGame game)
	{
		// The event flag follows whether lobby data was passed, so plain sorts reset it too.
		sorter.bAbleSortEvent = game != null;
		if (game != null)
			sorter.Sort(type, game.lobbyRanking, game.lobbySortIndex);
		else
			sorter.Sort(type);
	}

	// 친구들과 나로 순위 항목을 만든다
	void MakeItems(UIKFRankingSorter sorter)
	{
		UIScrollControler list = sorter.uiScrollControler;
		list.baseItem.gameObject.SetActive(false);

		List<FriendData> friends = new List<FriendData>(Managers.FriendsData.dicAppFriendData.Values);
		// Inserting at index 0 makes the player's own item the first child created.
		friends.Insert(0, Managers.FriendsData.myData);
		foreach (FriendData fd in friends)
		{
			GameObject go = NGUITools.AddChild(list.gameObject, list.baseItem.gameObject);
			go.SetActive(true);
			go.GetComponent<KFScoreItem>().SetData(fd);
			UIEventListener.Get(go).onClick = OnSelectItem;
		}
	}

	void OnTab()
	{
		// Toggles fire onChange when switched off too, so only the one switched on sets the index;
		// any tab other than PangPang or SeSeSe maps to 1.
		if (!UIToggle.current.value)
			return;
		nSelectIndex = UIToggle.current == tabPangPang ? 2 : (UIToggle.current == tabSesese ? 3 : 1);
		ShowList();
	}

	void ShowList()
	{
		sorterSum.uiScrollControler.gameObject.SetActive(nSelectIndex == 1);
		sorterPangPang.uiScrollControler.gameObject.SetActive(nSelectIndex == 2);
		sorterSesese.uiScrollControler.gameObject.SetActive(nSelectIndex == 3);
		if (nSelectIndex == 1)
			uiCharacterInfo.HideLevel();
		else
			uiCharacterInfo.ShowLevel();
	}

	public int GetSelectIndex()
	{
		return nSelectIndex;
	}

	public void OnSelectItem(GameObject go)
	{
		select = go != null ? go.GetComponent<KFScoreItem>() : null;
	}

	void OnStart()
	{
		ClaySoundManager.Inst.Play("click");
		GetComponent<UIGameChoice>().Show(true);
	}

	void OnVS()
	{
		ClaySoundManager.Inst.Play("click");
		uiVs1.Show(true);
	}

	// 티아라(행동력)가 없으면 들어갈 수 없다
	public void StartGame(eKFGAME type)
	{
		if (Managers.kingdomFestival.GetTiria() <= 0)
		{
			nuiMessagePopup.ShowMessage(StringDefine.Get(1106), 0f, NUIMessagePopup.BT.OK);
			return;
		}
		Managers.kingdomFestival.Send_GameStart(type);
	}
}

/*
 * Shows the shop frame: currency labels, tiara and bag counters, and the tab switching between
 * PanelShopItem panels. Each ShopToggleInfo registers itself through AddToggleInfo, which groups
 * the toggles by group type and keeps one PanelShopItem per tab. SetTab then shows only that tab's
 * panel and only the toggles of that panel's group. OnEnable refreshes the gold and ruby labels
 * once and restarts one-second repeats for the tiara and bag displays. Opening the Event tab sets
 * a flag so that closing the shop first returns to the Event tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelShop : MonoBehaviour {

	/// <summary>
	/// One sprite per acting-power point. Sprite i is white while ActingPower is greater than i,
	/// and gray otherwise.
	/// </summary>
	public UISprite[] uiSpriteTiarra = new UISprite[5];

	public UILabel labelGold;
	public UILabel labelRuby;
	public UILabel labelTiarra;
	public UILabel labelBag;

	public UIEventListener listenerClose;	
	public UIEventListener listenerGold;
	public UIEventListener listenerRuby;
	public UIEventListener listenerTiarra;  
	public UIEventListener listenerBag;
	public UIEventListener listenerStorage;  

	NGShop.eShopTab curOpenTab;

	/// <summary>
	/// Set by SetTab(Event). While it is set and another tab is open, Close goes back to Event
	/// instead of hiding the shop.
	/// </summary>
	bool isOpenEventTab = false;
	public bool IsOpenEventTab
	{
		get{return isOpenEventTab;}
		set{isOpenEventTab = value;}
	}

	/// <summary>
	/// Toggles grouped by group type. Only the group of the current tab is shown.
	/// </summary>
	Dictionary<NGShop.eGroupType, List<ShopToggleInfo>> groupDic = new Dictionary<NGShop.eGroupType, List<ShopToggleInfo>>();
	/// <summary>
	/// Only the first PanelShopItem registered for a tab is kept.
	/// </summary>
	Dictionary<NGShop.eShopTab, PanelShopItem> shopItemList = new Dictionary<NGShop.eShopTab, PanelShopItem>();

	public NGShop.eShopTab GetCurOpenTab()
	{
		return curOpenTab;
	}

	void Awake()
	{
		InitPanelShop();
	}

	void InitPanelShop()
	{
		listenerClose.onClick = OnClickClose;
		listenerGold.onClick = OnClickGold;
		listenerRuby.onClick = OnClickRuby;
		listenerTiarra.onClick = OnClickTiarra;
		listenerBag.onClick = OnClickBag;
        listenerStorage.onClick = OnClickStorage;
	}

	void OnEnable()
	{
		UpdateInfo();
	}

	void OnClickClose(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// Example: open Event, then switch to Gold. The first Close returns to Event. The second
		// Close clears the flag and hides the shop.
		if(isOpenEventTab == true && curOpenTab != NGShop.eShopTab.Event)
		{
			UIManager.Inst.ngShop.Show(NGShop.eShopTab.Event);
			return;
		}

		if(isOpenEventTab == true)
		{
			isOpenEventTab = false;
		}

		UIManager.Inst.ngShop.Show(false);
	}

	void OnClickGold(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		// The button sound always plays, but the tab changes only while the current procedure
		// state is named "GameRoom".
		if(Managers.Procedure.CurrentState.name != "GameRoom")
		{
			return;
		}
		SetTab(NGShop.eShopTab.Gold);
	}

	void OnClickRuby(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		
		if(Managers.Procedure.CurrentState.name != "GameRoom")
		{
			return;
		}
		SetTab(NGShop.eShopTab.Ruby);
	}

	void OnClickTiarra(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		if(Managers.Procedure.CurrentState.name != "GameRoom")
		{
			return;
		}
		SetTab(NGShop.eShopTab.Tiara);
	}

	void OnClickBag(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		UIManager.Inst.LoadShopPopup(true);
	}

	void OnClickStorage(GameObject go)
	{
		// The shop is hidden only when no close callback is set; otherwise it stays open under the
		// storage panel.
		if(UIManager.Inst.ngShop.callbackShopClose == null)
			UIManager.Inst.ngShop.Show(false);

		UIManager.Inst.ngStorage.Show(true);
	}

	public void AddToggleInfo(ShopToggleInfo info)
	{
		if(groupDic.ContainsKey(info.groupType) == true)
		{
			// The same info is never added twice to a group.
			if(groupDic[info.groupType].Contains(info) == false)
			{
				groupDic[info.groupType].Add(info);
			}
		}
		else
		{
			groupDic.Add(info.groupType, new List<ShopToggleInfo> (){ info });
		}

		if(shopItemList.ContainsKey(info.tabType) == false)
		{
			shopItemList.Add(info.tabType, info.shopItem);
		}
	}

	public void UpdateInfo()
	{
		labelGold.text = string.Format("{0:N0}", Managers.FamilyData.gold);
		labelRuby.text = string.Format("{0:N0}", Managers.FamilyData.ruby);

		// The repeat is cancelled first so that repeated enables never stack several repeats. The
		// first run is immediate, then it repeats every second.
		CancelInvoke("UpdateTiarra");
		InvokeRepeating("UpdateTiarra", 0, 1);

		CancelInvoke("UpdateBag");
		InvokeRepeating("UpdateBag", 0, 1);
	}

	void UpdateTiarra()
	{
		Color grayColor = new Color(0.6f , 0.6f , 0.6f, 1f);

		for(int i = 0; i < 5; ++i)
		{
            // Example with ActingPower 3: sprites 0 to 2 are white and 3 to 4 are gray. The color
            // is assigned only when it differs.
            if (NGStatus.ActingPower <= i &&
                uiSpriteTiarra[i].color != grayColor)
                uiSpriteTiarra[i].color = grayColor;
            else if (NGStatus.ActingPower > i &&
                uiSpriteTiarra[i].color != Color.white)
                uiSpriteTiarra[i].color = Color.white;
		}
		
		string szTime = string.Empty;
        // Below the maximum with time left, the remaining seconds show as minutes and seconds, for
        // example 125 gives "02:05". At the maximum the label shows "MAX". Above the maximum, or
        // with no time left, it shows "x" followed by the value.
        if (NGStatus.ActingPower < NGStatus.MaxActingPower)
        {
            if (NGStatus.RemainSec > 0)
            {
                szTime = string.Format("{0:0#}:{1:0#}",
                             (int)NGStatus.RemainSec / 60,
                             (int)NGStatus.RemainSec % 60);
            }
            else
                szTime = "x" + NGStatus.ActingPower;
        }
        else if (NGStatus.ActingPower == NGStatus.MaxActingPower)
        {
            szTime = "MAX";
        }
        else
            szTime = "x" + NGStatus.ActingPower;

		labelTiarra.text = szTime;
	}

	void UpdateBag()
	{
		// Shows the item count against maxInvenSlot + 1.
		labelBag.text = string.Format("{0}/{1}", EntityMgr.Instance.playerInventory.InvenList.Count, Managers.FamilyData.maxInvenSlot + 1);
	}

	public void SetTab(NGShop.eShopTab tab)
	{
		curOpenTab = tab;

		if(tab == NGShop.eShopTab.Event)
		{
			isOpenEventTab = true;
		}

		NGShop.eGroupType group = NGShop.eGroupType.Normal;

		// A tab with no registered panel keeps the Normal group.
		if(shopItemList.ContainsKey(tab) == true)
		{
			group = shopItemList[tab].gropType;
		}

		// GiftRuby and GiftTiara always use the Gift group, whatever their panel says.
		if(tab == NGShop.eShopTab.GiftRuby || tab == NGShop.eShopTab.GiftTiara)
		{
			group = NGShop.eGroupType.Gift;
		}

		// Activates only the selected tab's panel. If the tab is not registered, every panel is
		// hidden.
		foreach(KeyValuePair<NGShop.eShopTab, PanelShopItem> item in shopItemList)
		{
			if(item.Key == tab)
			{
				item.Value.gameObject.SetActive(true);
			}
			else
			{
				item.Value.gameObject.SetActive(false);
			}
		}

		foreach(KeyValuePair<NGShop.eGroupType, List<ShopToggleInfo>> item in groupDic)
		{
			// In the matching group all toggles are shown and only the selected tab's toggle is
			// on. Every other group is hidden and switched off.
			if(item.Key == group)
			{
				foreach(ShopToggleInfo info in item.Value)
				{
					if(info.tabType == tab)
					{
						info.toggle.value = true;
					}
					else
					{
						info.toggle.value = false;
					}

					info.gameObject.SetActive(true);
				}
			}
			else
			{
				foreach(ShopToggleInfo info in item.Value)
				{
					info.toggle.value = false;
					info.gameObject.SetActive(false);
				}
			}
		}
	}
}

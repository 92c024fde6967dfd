/*
 * Each shop tab registers itself with panelShop in Awake, which needs panelShop assigned
 * beforehand, and a click opens its tabType.
 */
using UnityEngine;

public class ShopToggleInfo : MonoBehaviour
{
	public NGShop.eGroupType 	groupType;
	public NGShop.eShopTab		tabType;
	public PanelShopItem		shopItem;

	[HideInInspector]
		public UIToggle				toggle;
	
	public PanelShop			panelShop;		

	void Awake()
	{
		toggle = gameObject.GetComponent<UIToggle>();
		panelShop.AddToggleInfo(this);
	}

	// 탭을 누르면 그 탭을 연다
	void OnClick()
	{
		panelShop.SetTab(tabType);
	}
}

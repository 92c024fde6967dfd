/*
 * Asks the player through a confirm box whether to get more rubies, and opens the shop on its Ruby
 * tab when OK is chosen. Each RefillRubyCount overload remembers the calling window and clears the
 * other reference, and RefillRuby clears both. GoStore hides whichever window was remembered
 * before showing the shop.
 */
using UnityEngine;

public class UIRubyManager
{
    UIWindow uiCurrent;
    GameObject goCurrent;

    public void RefillRuby() 
	{
		// Both references are cleared, so a later GoStore hides no window.
		uiCurrent = null;
		goCurrent = null;
		
		NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1059), NGMessageBox.eMessageBoxType.okeycancel, (param) => { if (param == NGMessageBox.eMessageBoxType.okey) UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby); });
	}
	
	public void RefillRubyCount(UIWindow window, int refillCount)
	{
		// Only one of the two references is held at a time; the GameObject reference is cleared
		// here.
		uiCurrent = window;
		goCurrent = null;
		
		NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1058), NGMessageBox.eMessageBoxType.okeycancel, (param) => { if (param == NGMessageBox.eMessageBoxType.okey) UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby); });
	}
	
	public void RefillRubyCount(GameObject window, int refillCount)
	{
		uiCurrent = null;
		goCurrent = window;
		
        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1058), NGMessageBox.eMessageBoxType.okeycancel, (param) => { if (param == NGMessageBox.eMessageBoxType.okey) UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby); });
	}
	
	public void GoStore(UIStore.TabType tabtype, int nTab, int nSubType)
	{
		// Hides the UIWindow through its active flag, while a plain GameObject is hidden with
		// SetActive.
		if (uiCurrent != null)
			uiCurrent.active = false;
		
		if (goCurrent != null)
			goCurrent.SetActive(false);
		
		UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
	}
}

/*
 * Remembers the pet slot and state set by its opener and shows the menu text for that state. A
 * click opens the pet dialog in food mode for a hungry pet or in help mode while the pet is
 * eating, then hides the menu.
 */
using UnityEngine;

// 방 펫 말풍선을 누르면 뜨는 메뉴 (Pet_SNGMenu): 배고프면 먹이 주기, 먹는 중이면 친구 도움 요청
public class NGPetSNGMenu : MonoBehaviour
{
	public UIEventListener listenerMenu;
	public UIEventListener listenerClose;
	public UILabel uiLabelMenu;

	private short sPetSlot;
	private ePetState menuState;

	void Awake()
	{
		if (listenerMenu) listenerMenu.onClick = funcMenu;
		if (listenerClose) listenerClose.onClick = funcClose;
	}

	public void SetSlot(short slot)
	{
		sPetSlot = slot;
	}

	public void SetPosition(Vector3 vParentPos, Vector3 vSNGPos, bool bFlyingPet)
	{
		gameObject.SetActive(true);
		// Flying pets get the menu 0.4 above the bubble, others 0.2.
		gameObject.transform.position = new Vector3(vSNGPos.x, vSNGPos.y + (bFlyingPet ? 0.4f : 0.2f), vSNGPos.z);
	}

	public void SetMenuState(ePetState state)
	{
		menuState = state;
		if (uiLabelMenu)
			uiLabelMenu.text = StringDefine.Get(state == ePetState.Hungry ? 1413 : 1412);
	}

	// 먹이 고르기(Default) 또는 도움 요청(Ing) 말풍선을 연다
	public void funcMenu(GameObject go)
	{
		NGPetSNGDialog dialog = UIManager.Inst.ngPetSNGDialog;
		if (dialog != null && (menuState == ePetState.Hungry || menuState == ePetState.Ing))
		{
			dialog.SetData(sPetSlot, menuState == ePetState.Hungry ? ePetState.Default : ePetState.Ing);
			dialog.SetPosition(gameObject.transform.localPosition);
		}
		// Closes in every case, even for states that open no dialog.
		funcClose(go);
	}

	public void funcClose(GameObject go)
	{
		gameObject.SetActive(false);
	}
}

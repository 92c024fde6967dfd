/*
 * Shows either the two food buttons with current stock or the help and delete buttons, depending
 * on the state. Each button sends a request or opens the help list and then closes the parent pet
 * dialog. Food counts come from the player's inventory each time the menu opens.
 */
using UnityEngine;

// 펫 말풍선 대화의 선택지 (왼쪽/오른쪽): 먹이 두 가지 (개수 표시) 또는 친구 도움 요청, 먹이 버리기
public class NGPetSNGMenuSelect : MonoBehaviour
{
	private const int PET_FOOD_INDEX_1 = 2005004;	// 유기농펫사료
	private const int PET_FOOD_INDEX_2 = 2005005;	// 펫사료떡밥

	public GameObject goFood;
	public GameObject goHelp;
	public UILabel uiLabelFoodCount1;
	public UILabel uiLabelFoodCount2;
	public UIEventListener listenerFood1;
	public UIEventListener listenerFood2;
	public UIEventListener listenerHelp;
	public UIEventListener listenerDelete;

	private short sPetSlot;

	void Awake()
	{
		if (listenerFood1) listenerFood1.onClick = funcFood1;
		if (listenerFood2) listenerFood2.onClick = funcFood2;
		if (listenerHelp) listenerHelp.onClick = funcHelp;
		if (listenerDelete) listenerDelete.onClick = funcDelete;
	}

	public void SetMenu(short slot, ePetState state)
	{
		sPetSlot = slot;
		gameObject.SetActive(true);
		// Default shows food and Ing shows help; any other state hides both groups.
		if (goFood) goFood.SetActive(state == ePetState.Default);
		if (goHelp) goHelp.SetActive(state == ePetState.Ing);
		UpdateFoodCount();
	}

	public void UpdateFoodCount()
	{
		if (uiLabelFoodCount1) uiLabelFoodCount1.text = GetFoodCount(PET_FOOD_INDEX_1).ToString();
		if (uiLabelFoodCount2) uiLabelFoodCount2.text = GetFoodCount(PET_FOOD_INDEX_2).ToString();
	}

	int GetFoodCount(int itemID)
	{
		EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem(itemID);
		// An item not found in the inventory counts as 0.
		return item != null ? item.sItemCount : 0;
	}

	void GiveFood(int itemID)
	{
		// Without the item a message box opens and the dialog stays open; otherwise the inventory
		// slot, item id and pet slot go to the server.
		EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem(itemID);
		if (item == null)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1414), NGMessageBox.eMessageBoxType.okey, null);
			return;
		}
		Managers.Packet.SendAddPetFood((byte)item.sSlot, itemID, (byte)sPetSlot);
		CloseDialog();
	}

	void funcFood1(GameObject go) { GiveFood(PET_FOOD_INDEX_1); }
	void funcFood2(GameObject go) { GiveFood(PET_FOOD_INDEX_2); }

	void funcHelp(GameObject go)
	{
		if (UIManager.Inst.ngPetHelpList != null)
			UIManager.Inst.ngPetHelpList.ActiveHelpList();
		CloseDialog();
	}

	void funcDelete(GameObject go)
	{
		Managers.Packet.SendPetFoodDelete((byte)sPetSlot);
		CloseDialog();
	}

	void CloseDialog()
	{
		// Closing goes through the parent dialog, passing this object.
		if (UIManager.Inst.ngPetSNGDialog != null)
			UIManager.Inst.ngPetSNGDialog.funcClose(gameObject);
	}
}

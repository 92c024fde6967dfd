/*
 * Fills in the name, big icon, level and experience for a pet item id and floats the window above
 * the pet, higher for flying pets. The close button only hides it.
 */
using UnityEngine;

// 방 펫을 눌렀을 때 뜨는 상태 창 (Pet_Status): 이름, 레벨, 경험치
public class NGPetStatus : MonoBehaviour
{
	public UISprite uiSpriteIcon;
	public UILabel uiLabelName;
	public UILabel uiLabelLevel;
	public UILabel uiLabelExp;
	public UIEventListener listenerClose;

	void Awake()
	{
		if (listenerClose) listenerClose.onClick = funcClose;
	}

	public void SetStatus(int itemID, byte byLevel, int dwExp)
	{
		GameTableStruct.ITEM_TABLE table = null;
		if (uiLabelName)
			uiLabelName.text = Managers.table.m_tbl_Item.TryGetValue(itemID, out table) ? table.szName : string.Empty;
		if (uiSpriteIcon)
			uiSpriteIcon.spriteName = NGPetPanel.GetBigIcon(itemID);
		if (uiLabelLevel)
			uiLabelLevel.text = string.Format("Lv.{0}", byLevel);
		if (uiLabelExp)
			uiLabelExp.text = dwExp.ToString();
	}

	public void SetPosition(Vector3 vPetPos, bool bFlyingPet)
	{
		gameObject.transform.position = new Vector3(vPetPos.x, vPetPos.y + (bFlyingPet ? 2.0f : 1.6f), vPetPos.z);
	}

	public void funcClose(GameObject go)
	{
		gameObject.SetActive(false);
	}
}

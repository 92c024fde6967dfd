/*
 * Shows a speech-bubble dialog for one pet slot, with a title, text and a select menu on the left
 * or the right side. SetData stores the slot and state and fills the labels; SetPosition then
 * keeps the bubble on screen, picks the side, activates it and resets child scales. SetData should
 * run first, because the chosen menu receives the stored slot and state.
 */
using UnityEngine;

public class NGPetSNGDialog : MonoBehaviour {
	public NGPetSNGMenuSelect ngMenuSelectLeft; 
	public NGPetSNGMenuSelect ngMenuSelectRight;
	
	public UILabel uiLabelTitle; 
	public UILabel uiLabelText;
		
	private short sPetSlot;
	
	private ePetState state;
	
	private eSNGDialogState dialogState = eSNGDialogState.Right;
	
	public void SetData(short slot, ePetState parentState) {
		sPetSlot = slot;
		state = parentState;
		
		// 말풍선 글자 수정 // 스트링 데이터
		if (state == ePetState.Ing) {
			SetStringMenu();
		} else if (state == ePetState.Default) {
			SetStringFood();
		}
	}
	
	private void SetStringMenu() {
		if (uiLabelTitle != null) {
			uiLabelTitle.text = StringDefine.Get(1411);
		}
		
		if (uiLabelText != null) {
			uiLabelText.text = StringDefine.Get(1412);
		}
	}
	
	private void SetStringFood() {
		if (uiLabelTitle != null) {
			uiLabelTitle.text = StringDefine.Get(1411);
		}
		
		if (uiLabelText != null) {
			uiLabelText.text = StringDefine.Get(1413);
		}
	}
	
	public void SetPosition(Vector3 vPos) {
		vPos = SetPosOffset(vPos);
		SetMenu(vPos);
		
		gameObject.transform.position = vPos;
		gameObject.SetActive(true);
		SetScale();
	}
	
	private void SetScale() {
		// GetComponentsInChildren includes this object's own transform, so the root is reset to
		// scale 1 too.
		Transform[] trans = gameObject.transform.GetComponentsInChildren<Transform>();
		foreach (Transform tran in trans) {
			if (tran != null)
				tran.gameObject.transform.localScale = Vector3.one;
		}
	}
	
	private Vector3 SetPosOffset(Vector3 vPos) {
		// Example: (500, 200) becomes (430, 160), and SetMenu then picks the left menu because 430
		// is above 130.
		if (vPos.x < -430) {
			vPos = new Vector3(-430, vPos.y, vPos.z);
		} else if (vPos.x > 430) {
			vPos = new Vector3(430, vPos.y, vPos.z);
		}
		
		if (vPos.y > 160) {
			vPos = new Vector3(vPos.x, 160, vPos.z);
		} else if (vPos.y < -100) {
			vPos = new Vector3(vPos.x, -100, vPos.z);
		}
		
		return vPos;
	}
	
	private void SetMenu(Vector3 vPos) {
		if (vPos.x > 130) {
			SetLeftMenu();
		} else {
			SetRightMenu();
		}
	}
	
	private void SetLeftMenu() {
		dialogState = eSNGDialogState.Left;
		
		if (ngMenuSelectLeft != null) {
			ngMenuSelectLeft.SetMenu(sPetSlot, state);
		}
		
		if (ngMenuSelectRight != null) {
			ngMenuSelectRight.gameObject.SetActive(false);
		}
	}
	
	private void SetRightMenu() {
		dialogState = eSNGDialogState.Right;
		
		if (ngMenuSelectRight != null) {
			ngMenuSelectRight.SetMenu(sPetSlot, state);
		}
		
		if (ngMenuSelectLeft != null) {
			ngMenuSelectLeft.gameObject.SetActive(false);
		}
	}
	
	public void funcClose(GameObject go) {
		// After hiding, the pet's badge is found through the pet container and returned to its
		// state from before the menu.
		gameObject.SetActive(false);
		if(EntityMgr.Instance.petContainer != null) {
			PetContainerInfo info  = EntityMgr.Instance.petContainer.GetPetInfo(sPetSlot);
			if(info != null) {
				if(info.petSNGObj) {
					NGPetSNG sng = info.petSNGObj.GetComponent<NGPetSNG>();
					if(sng != null) {
						sng.funcClose(gameObject);
					}
				}
			}
		}
	}
	
	public void UpdateFoodCount() {
		// Only the side picked by the last SetPosition is refreshed.
		if (dialogState == eSNGDialogState.Left) {
			if (ngMenuSelectLeft != null) {
				ngMenuSelectLeft.UpdateFoodCount();
			}
		} else if (dialogState == eSNGDialogState.Right) {
			if (ngMenuSelectRight != null) {
				ngMenuSelectRight.UpdateFoodCount();
			}
		}
	}
}

/*
 * Switches ending mode: activating this object hides the room menu and status UI, and the stored
 * flag reports the mode.
 */
using UnityEngine;

public class NGEndingCollider : MonoBehaviour {
	bool	bEndingMode;
	public NGEndingCollider () {
	}
	public void SetEndingMode (bool bEnding) {
		gameObject.SetActive (bEnding);
		bEndingMode = bEnding;
		
		//°ÔŔÓ ¸Ţ´ş UI°ü·Ă
		UIManager.Inst.ngRoomMenu.gameObject.SetActive (!bEnding);
		UIManager.Inst.ngStatus.gameObject.SetActive (!bEnding);
	}
	public bool IsEnding () {
		return bEndingMode;
	}
}

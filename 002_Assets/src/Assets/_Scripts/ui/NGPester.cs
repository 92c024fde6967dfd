/*
 * Popup that lets the player ask a friend for a tiara or a ruby. SetData must run first: it stores
 * the friend and sets whether each button takes clicks from the friend's pending flags. Each click
 * opens an OK/Cancel box. On OK the flag is cleared on the stored FriendData and on its entry in
 * dicFriendData, and then a message goes out through KakaoManager along with a gift request.
 */
using UnityEngine;

public class NGPester : MonoBehaviour {
	public UIButton btnPesterTiara;
	public UIButton btnPesterRuby;

	FriendData friendData;

	public void OnClose() {
		gameObject.SetActive(false);
	}

	public void OnClickRuby() {
		NGMessageBox.Inst.Open(string.Empty,
		                       string.Format(StringDefine.Get(15024), friendData.familyName),
		                       NGMessageBox.eMessageBoxType.okeycancel,
		                       (param) => {
			if( param == NGMessageBox.eMessageBoxType.okey ) {
				friendData.bPesterRuby = false;
				SyncEnable(btnPesterRuby.gameObject, friendData.bPesterRuby);
				// The dictionary indexer throws KeyNotFoundException if the friend's user ID is
				// not a key.
				Managers.FriendsData.dicFriendData[friendData.szUserID].bPesterRuby = false;
				KakaoManager.Instance.CallSendMessage(friendData.szUserID, string.Format(StringDefine.Get(15026), Managers.FamilyData.szName), 2);
				Managers.Packet.sendGiftRequest(friendData.szUserID, 6);
			}
		});
	}

	public void OnClickTiara() {
		NGMessageBox.Inst.Open(string.Empty, 
		                       string.Format(StringDefine.Get(15023), friendData.familyName), 
		                       NGMessageBox.eMessageBoxType.okeycancel, 
		                       (param) => {
			if( param == NGMessageBox.eMessageBoxType.okey ) {
				friendData.bPesterTiara = false;
				SyncEnable(btnPesterTiara.gameObject, friendData.bPesterTiara);
				Managers.FriendsData.dicFriendData[friendData.szUserID].bPesterTiara = false;
				KakaoManager.Instance.CallSendMessage(friendData.szUserID, string.Format(StringDefine.Get(15025), Managers.FamilyData.szName), 1);
				Managers.Packet.sendGiftRequest(friendData.szUserID, 7);
			}
		});
	}

	public void SetData( FriendData fd ) {
		friendData = fd;
		SyncEnable(btnPesterTiara.gameObject, friendData.bPesterTiara);
		SyncEnable(btnPesterRuby.gameObject, friendData.bPesterRuby);
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// The BoxCollider decides whether the button takes clicks. Turning the object off and on runs
	/// its OnDisable and OnEnable handlers, and the object always ends active whatever _enabled is.
	/// </summary>
	void SyncEnable( GameObject gameObject, bool _enabled ) {
		BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
		if( boxCollider ) boxCollider.enabled = _enabled;
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}
}

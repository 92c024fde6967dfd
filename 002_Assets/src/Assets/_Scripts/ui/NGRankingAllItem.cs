/*
 * One row of the ranking list, filled by SetData from a zero-based index and a friend record.
 */
using UnityEngine;

public class NGRankingAllItem : MonoBehaviour {
	public UILabel labelRank;
	public UITexture texImage;
	public UILabel labelScore;
	public UIImageButton btnMessage;
	public UIEventListener listenerMessage;

	int index;
	FriendData friendData;
	
	bool btnEnable = true;
	
	void Start() {
		listenerMessage.onClick = OnClickMessage;
	}

	void OnClickMessage( GameObject o ) {
		Managers.Audio.PushButtonSnd();
	}
	
	public void SetData( int idx, FriendData fd ) {
		// The rank is idx + 1, so entry 0 shows rank 1 and its object is renamed Item 1.
		index = (idx+1);
		friendData = fd;
		
		name = "Item " + index;
		labelRank.text = index.ToString();

		// Uses the cached profile image when there is one. Otherwise it shows the placeholder and
		// swaps it when the fetch calls back with the user ID.
		if( KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID) )
			texImage.mainTexture =  KakaoManager.Instance.GetProfileImg(friendData.szUserID);
		else {
			texImage.mainTexture = KakaoManager.Instance.tempImg;
			KakaoManager.Instance.GetProfileImg(friendData.szUserID, (param) => {
				texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
			});
		}
		
		gameObject.SetActive(true);
		     
		// Groups thousands: 1234567 shows as 1,234,567 and 0 shows as 0.
		labelScore.text = string.Format("{0:###,###,##0}", friendData.dwAccrueScore);

		// False for the player's own row, matched by user ID.
		btnEnable = !IsMyData(friendData.szUserID);
	}
	public static bool IsMyData(string sid) {
		return Managers.FamilyData.Userid == sid;
	}
}

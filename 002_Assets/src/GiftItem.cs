/*
 * Shows one friend in a gift list. SetData names the object after the family name and shows the
 * Kakao profile image, or a placeholder until the download callback returns. It then activates the
 * row, while Start sets the gift label and wires the click.
 */
using UnityEngine;

public class GiftItem : MonoBehaviour {

	public UITexture texImage = null;
	public UILabel labelFamilyName = null;
	public UILabel labelGift = null;
	public UIEventListener listenerGift = null;

	private FriendData friendData = null;

	void Start()
	{
		this.listenerGift.onClick = OnClickGift;
		this.labelGift.text = StringDefine.Get(15008);
	}

	// 선물하기
	void OnClickGift(GameObject o)
	{
	}

	/// <summary>
	/// 셋팅
	/// </summary>
	public void SetData(FriendData fd)
	{
		friendData = fd;

		this.name = "Item " + friendData.familyName;

		if(KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID) == true) {
			this.texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
		}
		else {
			this.texImage.mainTexture = KakaoManager.Instance.tempImg;
			// The callback swaps the placeholder for whatever GetProfileImg returns for the ID it
			// is given.
			KakaoManager.Instance.GetProfileImg(friendData.szUserID, (param) => {
				this.texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
			});
		}

		this.gameObject.SetActive(true);
		this.labelFamilyName.text = friendData.familyName;
	}
}

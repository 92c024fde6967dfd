/*
 * Shows one friend's row in an ending-score ranking. SetData fills the name, grade, gender,
 * profile image and score, and SetRanking then sets the rank badge and renames the object by rank.
 * SetRanking reads friendData, so it must follow SetData, and its name overrides the one SetData
 * gave. Clicking any row except the player's own moves the selected background, which is shared
 * through a static sprite across all ERCardItem instances.
 */
using UnityEngine;

public class ERCardItem : MonoBehaviour 
{
	public UILabel labelRanking;
	public UILabel labelGrade;
	public UILabel labelFamilyName;
	public UILabel labelXP;
	public UITexture texImage;
	public UISprite sprBackground;
	public UISprite sprGender;
	public UISprite sprRankingBG;
	public UISprite sprFamilyGrade;
    public UIEventListener listenerFriend;

	public FriendData friendData;

	static UISprite sprSelectedItem;

	bool isMyData = false;

	#region 자랑하기 아이템

	void Awake()
	{
		listenerFriend.onClick = OnClickFriend;
	}

	void OnClickFriend(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		if (isMyData)
		{
			return;
		}
		
		// 기존
		if (sprSelectedItem != null)
		{
			sprSelectedItem.spriteName = "Mui_rankarea02";
		}

		sprSelectedItem = this.sprBackground;

		if (sprSelectedItem != null)
		{
			sprSelectedItem.spriteName = "Mui_rankarea01";
		}
	}

	public void SetData(FriendData fd)
	{
		this.friendData = fd;

		isMyData = (Managers.FamilyData.Userid == friendData.szUserID);
		if (isMyData)
		{
			this.gameObject.name = "Item";
			sprBackground.spriteName = "Mui_rankarea01";
		}
		else
		{
			this.gameObject.name = string.Format("Item {0:D7}", friendData.nTotalRank);
			sprBackground.spriteName = "Mui_rankarea02";
		}

		if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
		{
			texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
		}
		else
		{
			texImage.mainTexture = KakaoManager.Instance.tempImg;			
			KakaoManager.Instance.GetProfileImg(friendData.szUserID, friendData.szImgUrl, (string param)=>
			{
				texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
			});
		}
		
		labelFamilyName.text = friendData.familyName;
		labelGrade.text = Managers.FriendsData.GetStringGrade(this.friendData.byGrade);

		sprFamilyGrade.spriteName = string.Format("MUI_markfamily{0:D2}", friendData.byGrade);
		
		sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", this.friendData.bySex);

        // Formats the score with group separators and no decimals, e.g. 12345 shows as "12,345"
        // under a culture that uses commas.
        labelXP.text = string.Format("{0:N0}", friendData.dwEndingScore);
	}

	public void SetRanking(int rank)
	{
		// A zero score gets the plain badge and a dash, whatever rank is passed in.
		if (friendData.dwEndingScore == 0)
		{
			sprRankingBG.spriteName = "MUI_f_rankmark04";
			labelRanking.text = "-";
		}
		else
		{
			// Ranks below 4 use their own badge sprite with no number, e.g. rank 2 gives
			// "MUI_f_rankmark02". Higher ranks share badge 04 and show the number as text.
			if (rank < 4)
			{
				sprRankingBG.spriteName = string.Format("MUI_f_rankmark{0:D2}", rank);
				labelRanking.text = null;
			}
			else
			{
				sprRankingBG.spriteName = "MUI_f_rankmark04";
				labelRanking.text = rank.ToString();
			}
		}

		// 정렬
		this.gameObject.name = string.Format("Item {0:D7}", rank);
	}

	#endregion
}

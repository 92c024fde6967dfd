/*
 * Shows one mail letter as a list row and handles reading it. Set picks the reward icon and grade
 * frame, the sender portrait and gender sprite, a title chosen by letter.wType, and the remaining
 * time. It then schedules UpdateExpireTime to count the expiry down an hour at a time. OnRead
 * opens the message view for notice letters and a gift shop tab for types 6 and 7, then deletes
 * the letter from the mail list.
 */
using System;
using UnityEngine;

public class MailItem : MonoBehaviour
{
	[HideInInspector]
	public Letter letter;

	public GameObject goFace;

	public UITexture texImage;

	public UISprite spriteSystem;

	public UISprite spriteSex;

	public UILabel labelTitle;

	public UILabel labelTime;

	public UISprite sprItem;

	public UISprite sprGrade;

	public GameObject goView;

	public void Set(Letter letter)
	{
		this.letter = letter;
		string itemName = string.Empty;
		// Notice letters (byNotice 1) show the view button instead of a reward icon.
		if (letter.byNotice == 1)
		{
			this.goView.SetActive(true);
			this.sprItem.gameObject.SetActive(false);
		}
		else
		{
			this.goView.SetActive(false);
			this.sprItem.gameObject.SetActive(true);
			this.sprGrade.spriteName = null;
			// These checks are not exclusive, so the last non-zero one wins: ruby beats social,
			// social beats money, and money beats tiara. dwItem1 is only looked at when dwRuby is
			// 0.
			if (letter.dwTiara != 0u)
			{
				this.sprItem.spriteName = "5020001";
			}
			if (letter.dwMoney != 0u)
			{
				this.sprItem.spriteName = "5010001";
			}
			if (letter.dwSocial != 0u)
			{
				this.sprItem.spriteName = "MUI_Reward3B";
			}
			if (letter.dwRuby != 0u)
			{
				this.sprItem.spriteName = "5000000";
			}
			else if (letter.dwItem1 != 0u)
			{
				GameTableStruct.ITEM_TABLE itemTable = null;
				if (Managers.table.m_tbl_Item.TryGetValue(letter.dwItem1, out itemTable))
				{
					itemName = itemTable.szName;
					this.sprItem.spriteName = itemTable.dwIconNumber.ToString();
					// Rates 1 to 4 map to grade frames 00 to 03; any other rate leaves sprGrade
					// cleared from above.
					switch (itemTable.bItemRate)
					{
					case 1:
						this.sprGrade.spriteName = "MUI_itemgrade00";
						break;
					case 2:
						this.sprGrade.spriteName = "MUI_itemgrade01";
						break;
					case 3:
						this.sprGrade.spriteName = "MUI_itemgrade02";
						break;
					case 4:
						this.sprGrade.spriteName = "MUI_itemgrade03";
						break;
					}
				}
			}
		}
		FriendData friendData = null;
		// The sender is looked up among friends by account. Failing that, a sender name equal to
		// the family parent's name means the player's own data is used.
		if (Managers.FriendsData.dicFriendData.ContainsKey(letter.strSenderAccount))
		{
			friendData = Managers.FriendsData.dicFriendData[letter.strSenderAccount];
		}
		else if (Managers.FamilyData.parent.name == letter.strSenderName)
		{
			friendData = Managers.FriendsData.myData;
		}
		// A sender account equal to this fixed string gets no portrait and no gender sprite.
		if (letter.strSenderAccount == "운영자")
		{
			this.texImage.mainTexture = null;
			this.spriteSex.spriteName = string.Empty;
		}
		else if (friendData != null)
		{
			this.goFace.SetActive(true);
			if (friendData.image != null)
			{
				this.texImage.mainTexture = friendData.image;
			}
			else
			{
				this.texImage.mainTexture = KakaoManager.Instance.tempImg;
			}
			this.spriteSex.spriteName = string.Format("MUI_rankfriend{0:D2}", friendData.bySex);
		}
		string title = string.Empty;
		switch (letter.wType)
		{
		case 1:
			title = string.Format(StringDefine.Get(4528), letter.strSenderName);
			break;
		case 3:
			title = string.Format(StringDefine.Get(4521), Managers.FamilyData.szName, letter.dwMoney);
			break;
		case 4:
			title = string.Format(StringDefine.Get(4523), letter.strSenderName, letter.dwRuby);
			break;
		case 5:
			title = string.Format(StringDefine.Get(4522), letter.strSenderName, letter.dwTiara);
			break;
		case 6:
			title = string.Format(StringDefine.Get(4526), letter.strSenderName);
			// Types 6 and 7 store the title as the message, so OnRead passes it to the read view.
			letter.strMsg = title;
			break;
		case 7:
			title = string.Format(StringDefine.Get(4527), letter.strSenderName);
			letter.strMsg = title;
			break;
		case 12:
			title = string.Format(StringDefine.Get(4522), letter.strSenderName, letter.dwTiara);
			break;
		case 15:
			// itemName is only set when the letter has a known dwItem1 and no ruby.
			title = string.Format(StringDefine.Get(4530), letter.strMsg, itemName);
			UICommon.Postposition(ref title);
			break;
		case 20:
			title = StringDefine.Get(20017);
			break;
		case 21:
			title = "쿠폰이 도착 하였습니다.";
			break;
		case 100:
			title = letter.strMsg;
			break;
		case 110:
			title = StringDefine.Get(20003);
			break;
		case 111:
			if (letter.dwTiara != 0u)
			{
				title = StringDefine.Get(20004);
			}
			else if (letter.dwRuby == 10u)
			{
				title = StringDefine.Get(20076);
			}
			else if (letter.dwRuby == 20u)
			{
				title = StringDefine.Get(20007);
			}
			else if (letter.dwRuby == 30u)
			{
				title = StringDefine.Get(20077);
			}
			else if (letter.dwItem1 != 0u)
			{
				title = StringDefine.Get(20079);
			}
			break;
		case 112:
			title = "리뷰 이벤트 보상";
			break;
		case 113:
			title = letter.strMsg;
			break;
		case 114:
			title = StringDefine.Get(20036);
			break;
		case 115:
			title = "왕성수확제 순위 상승 보상";
			break;
		case 116:
			title = "왕성수확제 주간 보상";
			break;
		case 117:
			title = "오락실 보상";
			break;
		case 118:
			title = string.Format(StringDefine.Get(1410), letter.strSenderName);
			break;
		case 119:
			title = StringDefine.Get(34003);
			break;
		case 120:
			title = StringDefine.Get(34004);
			break;
		case 121:
			title = StringDefine.Get(200111);
			break;
		case 122:
			title = StringDefine.Get(200112);
			break;
		default:
			title = "Type " + letter.wType;
			break;
		}
		this.labelTitle.text = title;
		this.labelTime.text = KakaoManager.szRemainTime(letter.dwExpireTime);
		// dwExpireTime is in minutes, e.g. 1500 gives 1 day 1 hour. An hour count of 0 is shown as
		// 1.
		TimeSpan timeSpan = new TimeSpan(0, letter.dwExpireTime, 0);
		this.labelTime.text = timeSpan.Days + "일 " + (timeSpan.Hours + ((timeSpan.Hours != 0) ? 0 : 1)) + "시간";
		// The first tick waits for the minutes beyond whole hours, in seconds: 125 minutes gives
		// 7500 % 3600 = 300 s, while a whole-hour count gives a delay of 0.
		base.Invoke("UpdateExpireTime", (float)((int)(letter.dwExpireTime * 60u % 3600u)));
	}

	public void OnRead()
	{
		if (this.goView.activeSelf)
		{
			UIManager.Inst.ngMailSend.Read(this.letter.strSenderName, this.letter.strSenderAccount, this.letter.strMsg);
			// Types 6 and 7 also open the shop on the ruby or tiara gift tab.
			if (this.letter.wType == 6 || this.letter.wType == 7)
			{
				NGMailSend mailSend = UIManager.Inst.ngMailSend;
				NGShop.eShopTab shopTab;
				if (this.letter.wType == 6)
				{
					shopTab = NGShop.eShopTab.GiftRuby;
				}
				else
				{
					shopTab = NGShop.eShopTab.GiftTiara;
				}
				mailSend.ShowShop(shopTab);
			}
		}
		// Runs for every letter, with or without the read view, so the row is removed once opened.
		UIManager.Inst.ngMail.DeleteLetter(this.letter.dwID);
	}

	public void UpdateExpireTime()
	{
		// Takes off one hour, clamped so the value can't drop below 0.
		this.letter.dwExpireTime = Mathf.Clamp(this.letter.dwExpireTime - 60, 0, this.letter.dwExpireTime);
		TimeSpan timeSpan = new TimeSpan(0, this.letter.dwExpireTime, 0);
		this.labelTime.text = timeSpan.Days + "일 " + (timeSpan.Hours + ((timeSpan.Hours != 0) ? 0 : 1)) + "시간";
		// Rescheduling stops once the time reaches 0.
		if (this.letter.dwExpireTime != 0u)
		{
			base.Invoke("UpdateExpireTime", 3600f);
		}
	}
}

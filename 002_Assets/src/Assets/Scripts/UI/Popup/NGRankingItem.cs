/*
 * Shows one row of a weekly friend ranking and handles its four buttons. SetData fills the labels,
 * profile image and button states from a FriendData, and it must run before any click because each
 * handler reads friendData. The tiara handlers send packets through Managers.Packet, mostly after
 * an okey on an NGMessageBox, then disable the tiara button and stamp btnTiaraClickTime. Update
 * re-enables that button later. IsMyData decides for each row whether the own-user or the
 * other-user behaviour applies.
 */
using System;
using UnityEngine;


public class NGRankingItem : MonoBehaviour
{
    public UILabel labelRank;
    public UITexture texImage;
    public UILabel labelFamilyName;
    public UILabel labelGrade;
    public UILabel labelScore;
	public GameObject tiaraOnObj;
	public GameObject tiaraOffObj;

    public UIImageButton btnTiara;
    public UIImageButton btnBestFriend;
    public UIImageButton btnFriendRoom;
    public UIImageButton btnMessage;

    public UIEventListener listenerTiara;
    public UIEventListener listenerBestFriend;
    public UIEventListener listenerFriendRoom;
    public UIEventListener listenerMessage;

    /// <summary>
    /// One-based rank set by SetData, used for the rank label, the GameObject name and the rank
    /// colour.
    /// </summary>
    private int index;
    private FriendData friendData;
    private bool btnEnable = true;

	bool btiarabtn;	
	/// <summary>
	/// Time.time of the last tiara action; Update keeps the button disabled for at least 5 seconds
	/// after it.
	/// </summary>
	float btnTiaraClickTime;

    void Start()
    {
        listenerTiara.onClick = OnClickTiara;
        listenerBestFriend.onClick = OnClickBestFriend;
        listenerFriendRoom.onClick = OnClickFriendRoom;
        listenerMessage.onClick = OnClickMessage;
    }

	void Update()
	{
		// Re-enables a disabled tiara button only when no tiara is pending: there is no data,
		// bSendTiara is false, or GetRemainTime for dwSendTiaraTime plus 3600 is below zero. It
		// also waits 5 seconds after the last click, so a click at 10.0 keeps the button off until
		// Time.time passes 15.0.
		if(btnTiara.isEnabled == false && (friendData == null || friendData.bSendTiara == false || KakaoManager.GetRemainTime(friendData.dwSendTiaraTime + 3600) < 0)) 
		{		
			if(Time.time > btnTiaraClickTime + 5f)
			{
				UIManager.SetBtnEnable(btnTiara,true);
			}
		}
	}
    void OnClickTiara(GameObject o)
    {
        Managers.Audio.PushButtonSnd();
		// On the own row the button toggles byTiaraFlag between 0 and 1 and sends the new value.
		// On another row it asks first, then sends a tiara to that user.
		if(IsMyData( this.friendData.szUserID) == true)		// 나의 티아라 정보일때.
		{
			if(friendData.byTiaraFlag == 0 )       // 장착
			{
				friendData.byTiaraFlag = 1;
			}
			else                                    // 미장착
			{
				friendData.byTiaraFlag = 0;

                // When the flag is turned off while bBlockMsg is set, a box asks for confirmation
                // and an okey sends flag 0 again. The send below does not wait for that answer.
                if (friendData.bBlockMsg == true)
                {
                    NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20051), NGMessageBox.eMessageBoxType.okeycancel,
                    delegate(NGMessageBox.eMessageBoxType param) {
                        if (param == NGMessageBox.eMessageBoxType.okey) {
                            Managers.Packet.sendTiaraFlag(0);
                        }
                    });
                }
            }

            btnTiaraClickTime = Time.time;
            UIManager.SetBtnEnable(btnTiara, false);
            Managers.Packet.sendTiaraFlag(friendData.byTiaraFlag);
		}
		else 										// 다른이의 티아라 정보일때.
		{
            int messageKey = 0;
            // friendType 1 picks message 15014 and any other type picks 200210; both are formatted
            // with the friend's familyName.
            if (friendData.friendType == 1)
            {
                messageKey = 15014;
            }
            else
            {
                messageKey = 200210;
            }
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(messageKey), this.friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel,
				delegate(NGMessageBox.eMessageBoxType param) {
					if(param == NGMessageBox.eMessageBoxType.okey) {
                        btnTiaraClickTime = Time.time;
                        UIManager.SetBtnEnable(btnTiara, false);
						Managers.Packet.sendSendTiara(friendData.szUserID);
					}	
				});
		}

		//티아라 버튼 활성/비활성
		if(friendData.byTiaraFlag == 1 )
		{
			// Flag 1 shows the off object and hides the on object; flag 0 does the reverse.
			// SetData uses the same rule.
			tiaraOnObj.SetActive(false);
			tiaraOffObj.SetActive(true);
		}
		else
		{
			tiaraOnObj.SetActive(true);
			tiaraOffObj.SetActive(false);
		}
    }

    void OnClickBestFriend(GameObject o)
    {
        Managers.Audio.PushButtonSnd();
		// Both branches show a one-button box with a different message. On okey each reads sendBF
		// again, removing the best friend when it is true and adding one otherwise.
		if(friendData.sendBF == true) 			// 친구로 추가 되어 있으면
		{
            NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15015), this.friendData.familyName), NGMessageBox.eMessageBoxType.okey,
                delegate (NGMessageBox.eMessageBoxType param) {
                    if (param == NGMessageBox.eMessageBoxType.okey) {
                        if (friendData.sendBF == true)
                            Managers.Packet.sendRemoveBF(friendData.szUserID);
                        else
                            Managers.Packet.sendAddBF(friendData.szUserID);
                    }
                });
		}
		else 									// 친구로 추가되어 있지 않으면
		{
            NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15002), this.friendData.familyName), NGMessageBox.eMessageBoxType.okey,
                delegate (NGMessageBox.eMessageBoxType param) {
                    if (param == NGMessageBox.eMessageBoxType.okey) {
                        if (friendData.sendBF == true)
                            Managers.Packet.sendRemoveBF(friendData.szUserID);
                        else
                            Managers.Packet.sendAddBF(friendData.szUserID);
                    }
                });
		}
    }

    void OnClickFriendRoom(GameObject o)
    {
        Managers.Audio.PushButtonSnd();
        NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15000), this.friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel,
            delegate(NGMessageBox.eMessageBoxType param) {
                if (param == NGMessageBox.eMessageBoxType.okey) {
					NGFriendInfo.szVisitButtonID = friendData.szUserID;
                    Managers.Packet.sendFriendVisit(friendData.szUserID);
                }
			});
    }

    void OnClickMessage(GameObject o)
    {
        Managers.Audio.PushButtonSnd();
        UIManager.Inst.ngMailSend.Write(this.friendData.familyName, this.friendData.szUserID, String.Empty);
    }

    public void SetData(int idx, FriendData fd)
    {
        // Friend RankInfo SetData
        this.index = idx + 1;
        this.friendData = fd;
        this.name = "Item " + this.index;
        this.labelRank.text = this.index.ToString();

        // idx is zero-based, so idx 0 becomes rank 1, is named "Item 1" and is coloured yellow.
        // Ranks 2 and 3 are white and red, and all others are black.
        if(this.index == 1)
        {
            this.labelRank.color = Color.yellow;
        }
        else if(this.index == 2)
        {
            this.labelRank.color = Color.white;
        }
        else if(this.index == 3)
        {
            this.labelRank.color = Color.red;
        }
        else
        {
            this.labelRank.color = Color.black;
        }


        // A cached profile image is used at once. Otherwise the placeholder tempImg is shown until
        // the fetch calls back with the user ID and the texture is replaced.
        if(KakaoManager.Instance.dicProfileImg.ContainsKey(this.friendData.szUserID))
        {
            this.texImage.mainTexture = KakaoManager.Instance.GetProfileImg(this.friendData.szUserID);
        }
        else
        {
            this.texImage.mainTexture = KakaoManager.Instance.tempImg;

            KakaoManager.Instance.GetProfileImg(this.friendData.szUserID, (string param) => {
                this.texImage.mainTexture = KakaoManager.Instance.GetProfileImg(param);
            });
        }


        this.gameObject.SetActive(true);

        this.labelFamilyName.text = this.friendData.familyName;
        this.labelGrade.text = this.friendData.szGrade;
        // Groups thousands and keeps at least one digit, so 1234567 becomes "1,234,567" and 0
        // becomes "0".
        this.labelScore.text = string.Format("{0:###,###,##0}", this.friendData.dwWeeklyScore);

		//티아라 보내기 버튼 비활성 하기 위한 기본 예외처리
		if(friendData.bSendTiara == true) 
		{
            // A tiara already sent to this user disables the button; Update re-enables it under
            // its timing rules.
            btnTiara.isEnabled = btiarabtn = false;
		}

        //본인 티아라 받기 버튼 비활성 하기 위한 기본 예외처리
        if (IsMyData(friendData.szUserID) == false)
        {
            // On another user's row, a byTiaraFlag of 1 also disables the button.
            if (friendData.byTiaraFlag == 1)
            {
                btnTiara.isEnabled = false;
            }
        }

        //티아라 버튼 활성/비활성
		if(friendData.byTiaraFlag == 1 )
		{
			tiaraOnObj.SetActive(false);
			tiaraOffObj.SetActive(true);
		}
		else
		{
			tiaraOnObj.SetActive(true);
			tiaraOffObj.SetActive(false);
		}

        // 베프 등록 버튼

        // 본인이 아닐때만.
        btnEnable = !IsMyData(friendData.szUserID);
        // The best-friend and message buttons are disabled only on the own row.
        UIManager.SetBtnEnable(btnBestFriend, btnEnable);
        btnEnable = true;

        // 방문 버튼 
        //본인이거나 ID가 같으면 비활성
        btnEnable = true;
        // Visiting is disabled for the ID held in NGRanking.szVisitButtonID, for the own row, and
        // whenever ending mode is on.
        if (this.friendData.szUserID == NGRanking.szVisitButtonID || IsMyData(friendData.szUserID) == true)
        {
            btnEnable = false;
        }
		if(Managers.FamilyData.bEndingMode == true)
		{
			btnEnable = false;
		}

        UIManager.SetBtnEnable(btnFriendRoom, btnEnable);

        // 쪽지쓰기 버튼 
        btnEnable = true;

        // 본인이 아닐때만.
        btnEnable = !IsMyData(friendData.szUserID);
        UIManager.SetBtnEnable(btnMessage, btnEnable);
        btnEnable = true;
    }

	// 해당 데이터가 나의 데이터 인가~
	public static bool IsMyData(string sid)
	{
		return 	(Managers.FamilyData.Userid == sid ) ? true : false;		
	} 
}

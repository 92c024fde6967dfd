/*
 * Shows one friend row in a friend list and sends the friend actions chosen on it. SetData takes a
 * FriendData and works out whether the row is the player's own entry. It then fills the labels,
 * sprites, the picture and the button states. The click handlers wired in Awake open NGMessageBox
 * prompts, and their OK callbacks send packets through Managers.Packet or PacketHandler. Waiting
 * times are polled with InvokeRepeating, UpdateTiaraBtn every 5 seconds and InvokeWakeup every 10
 * seconds, and each one stops itself when its wait is over. SendTiaraResult takes the reply to a
 * tiara send and starts that polling again.
 */
using System;
using UnityEngine;

public class FriendItem : MonoBehaviour {

	public enum eFriendType
	{
		Game = 0,
		Kakao,
	}

	/// <summary>
	/// This is 1,209,600 seconds. SetData shows the wake-up button only when a Kakao friend's time
	/// since last play is longer than this.
	/// </summary>
	public const int WAKEUP_CHECK_TIME = 3600 * 24 * 14;	// 2주일
	/// <summary>
	/// This is 86,400 seconds. It is added to dwWakeupTime to get the moment from which the next
	/// wake-up may be sent.
	/// </summary>
	public const int WAKEUP_SEND_TIME = 3600 * 24;	// 1일

	eFriendType friendType = eFriendType.Game;
	/// <summary>
	/// This is static, so every FriendItem shares it. It holds the one row background that
	/// OnClickFriendRoom has highlighted, so picking a new row can put the old one back.
	/// </summary>
	static UIButton btnSelectedItem = null;

	public UILabel labelGrade = null;
	public UILabel labelFamilyName = null;
	public UILabel labelXP = null;
	public UILabel labelWakeUp = null;
	public UITexture texImage = null;
	public UIButton btnTiara = null;
	public UIButton btnBestFriend = null;
	public UIButton btnCancelFriend = null;
	public UIButton btnWakeUp = null;
	public UISprite sprBtnTiara = null;
	public UILabel labelBtnTiara = null;
	public UISprite sprBtnBestFriend = null;

	public UIEventListener listenerTiara = null;
	public UIEventListener listenerBestFriend = null;
	public UIEventListener listenerCancelFriend = null;
	public UIEventListener listenerFriendRoom = null;
	public UIEventListener listenerWakeUp = null;

	public UISprite sprGender = null;
	public UISprite sprBestFriend = null;
	public UISprite sprFriendType = null;
	public UISprite sprFamilyGrade = null;
	
	public UILabel labelConnect;					// 접속중
	public UILabel labelDisconnect;					// 접속끊어짐

	/// <summary>
	/// This is the UIButton on this row's own GameObject, found in Awake. Its normalSprite is the
	/// row highlight.
	/// </summary>
	private UIButton btnBackground = null;

	public FriendData friendData = null;

	/// <summary>
	/// This is true when the row's user ID matches the logged-in user's. It makes a tiara click
	/// toggle the player's own flag instead of sending, and it hides the buttons meant for friends.
	/// </summary>
	private bool isMyData = false;		// 자기자신 표시

	/// <summary>
	/// 초기화
	/// </summary>
	void Awake()
	{
		// These four listeners are used with no null check, so they must be set on the prefab.
		// Only listenerWakeUp may be missing.
		this.listenerTiara.onClick = OnClickTiara;
		this.listenerBestFriend.onClick = OnClickBestFriend;
		this.listenerCancelFriend.onClick = OnClickCancelFriend;
		this.listenerFriendRoom.onClick = OnClickFriendRoom;
		if(this.listenerWakeUp != null) {
			this.listenerWakeUp.onClick = OnClickWakeUp;
		}
		btnBackground = GetComponent<UIButton>();
	}

	/// <summary>
	/// 티아라 보내기 버튼
	/// </summary>
	void BtnTiaraEnable()
	{
		// This runs 0.1 seconds after a tiara click has disabled the button. On the own row it
		// redraws the flag sprite and turns the button back on. On a friend's row it hands over to
		// UpdateTiaraBtn, so a running wait keeps the button off.
		if(isMyData == true) {
			if(this.friendData.byTiaraFlag == 1) {
				this.btnTiara.normalSprite = "MUI_friendbtn06";
			}
			else {
				this.btnTiara.normalSprite = "MUI_friendbtn05";
			}

			if(this.btnTiara.isEnabled == false) {
				UIManager.SetBtnEnable(this.btnTiara, true);
				this.labelBtnTiara.text = string.Empty;
			}
		}
		else {
			UpdateTiaraBtn();
		}
	}

	// 티아라 보내기/받기
	void OnClickTiara(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// On the own row, a click toggles byTiaraFlag between 0 and 1 and sends the new value.
		// When the flag goes to 0 while bBlockMsg is set, a message box is also shown, and its OK
		// also sends flag 0.
		if(isMyData == true) {
			if(this.friendData.byTiaraFlag == 0) {
				this.friendData.byTiaraFlag = 1;
			}
			else {
				this.friendData.byTiaraFlag = 0;
				if(this.friendData.bBlockMsg == true) {
					NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(20051), NGMessageBox.eMessageBoxType.okey, (param) => {
						if(param == NGMessageBox.eMessageBoxType.okey) {
							Managers.Packet.sendTiaraFlag(0);
						}
					});
				}
			}

			// The button is turned off at once and BtnTiaraEnable turns it back on. This blocks
			// repeated clicks during those 0.1 seconds.
			UIManager.SetBtnEnable(this.btnTiara, false);
			Invoke("BtnTiaraEnable", 0.1f);

			Managers.Packet.sendTiaraFlag(this.friendData.byTiaraFlag);
		}
		else {
			// On a friend's row, the click asks first, with a different text when friendType is 1.
			// The tiara is sent only on OK.
			NGMessageBox.Inst.Open(string.Empty,
				string.Format(StringDefine.Get(this.friendData.friendType == 1 ? 15014 : 200210), this.friendData.familyName),
				NGMessageBox.eMessageBoxType.okeycancel,
				(param) => {
					if(param == NGMessageBox.eMessageBoxType.okey) {
						UIManager.SetBtnEnable(this.btnTiara, false);
						Invoke("BtnTiaraEnable", 0.1f);

						Managers.Packet.sendSendTiara(this.friendData.szUserID);
					}
				});
		}
	}
	
	// 베스트프랜드
	void OnClickBestFriend(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// Both branches differ only in the prompt text. Each callback checks sendBF again when OK
		// is pressed: it sends remove when sendBF is set and add when it is not.
		if(this.friendData.sendBF) {		// 베스트프렌드 사용중 (해제로 보여짐)
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15015), this.friendData.familyName), NGMessageBox.eMessageBoxType.okey, (param) => {
				if(param == NGMessageBox.eMessageBoxType.okey) {
					if(this.friendData.sendBF == true) {
						Managers.Packet.sendRemoveBF(this.friendData.szUserID);
					}
					else {
						Managers.Packet.sendAddBF(this.friendData.szUserID);
					}
				}
			});
		}
		else {
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15002), this.friendData.familyName), NGMessageBox.eMessageBoxType.okey, (param) => {
				if(param == NGMessageBox.eMessageBoxType.okey) {
					if(this.friendData.sendBF == true) {
						Managers.Packet.sendRemoveBF(this.friendData.szUserID);
					}
					else {
						Managers.Packet.sendAddBF(this.friendData.szUserID);
					}
				}
			});
		}
	}

	// 친구 관계취소
	void OnClickCancelFriend(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// 20061 친구 관계를 끊으시겠습니까, %s님과 친구 관계를 끊으시겠습니까 -> 친구관계를 끊을 경우 관련된 서비스는 해지됩니다.
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(20061), this.friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, (param) => {
			if(param == NGMessageBox.eMessageBoxType.okey) {
				Managers.Packet.SendFriendDelete(this.friendData.szUserID);
			}
		});
	}

	// 농장보기
	void OnClickFriendRoom(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// The own row has no room to visit, so the highlight does not change.
		if(isMyData == true) {
			return;
		}

		// 이전 선택 버튼 원상 복귀
		if(btnSelectedItem != null) {
			// The old row's sprite is restored before this row becomes the selected one. The
			// shared static changes even if the visit prompt is then cancelled.
			btnSelectedItem.normalSprite = "Mui_rankarea02";
		}
		btnSelectedItem = btnBackground;
		if(btnSelectedItem != null) {
			btnSelectedItem.normalSprite = "Mui_rankarea01";
		}

		// 15000 %s님의 가족방으로 이동 하시겠습니까
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15000), this.friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, (param) => {
			if(param == NGMessageBox.eMessageBoxType.okey) {
				// This records which row asked for the visit, before the request is sent.
				NGFriendInfo.szVisitButtonID = this.friendData.szUserID;
				Managers.Packet.sendFriendVisit(this.friendData.szUserID);
			}
		});
	}

	// 카카오톡 메시지 보내기 깨우기
	void OnClickWakeUp(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		// When messages are blocked, only a notice is shown and nothing is sent.
		if(friendData.bBlockMsg == true) {
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(200208), NGMessageBox.eMessageBoxType.okey);
		}
		else {
			// 34001	%s님에게 깨우기 신호를 보냅니다.
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(34001), this.friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, (param) => {
				if(param == NGMessageBox.eMessageBoxType.okey) {
					// A confirmed wake-up sends both the server packet and a Kakao message to the
					// same user ID.
					PacketHandler.Instance.SendFriendAwake(friendData.szUserID);
					KakaoManager.Instance.CallSendMessage(friendData.szUserID, StringDefine.Get(200110), 9);
				}});
		}
	}

	// 메시지 보내기
	void OnClickMessage(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		UIManager.Inst.ngMailSend.Write(this.friendData.familyName, this.friendData.szUserID, string.Empty);
	}

	void InvokeWakeup()
	{
		// The InvokeRepeating in SetData calls this every 10 seconds. While the wait has not run
		// out (remaining time is 0 or more) and a wake-up time is stored, it returns with no
		// change.
		int remainTime = KakaoManager.GetRemainTime(friendData.dwWakeupTime + WAKEUP_SEND_TIME);
		if(remainTime >= 0 && friendData.dwWakeupTime != 0) {
			return;
		}

		// Once the wait is over, this clears the stored time and the label, turns the button on
		// and stops the polling.
		friendData.dwWakeupTime = 0;
		labelWakeUp.text = null;
		btnWakeUp.isEnabled = true;
		CancelInvoke("InvokeWakeup");
	}

	/// <summary>
	/// 셋팅
	/// </summary>
	public void SetData(FriendData fd)
	{
		friendData = fd;

		// The IDs are compared as strings, and a match marks this row as the player's own.
		isMyData = Managers.FamilyData.Userid == friendData.szUserID;

		// 게임 상에서 초기화
		if(this.btnWakeUp != null) {
			// The wake-up button is hidden at the start of every call. It is shown again below
			// only for a Kakao friend who qualifies.
			this.btnWakeUp.gameObject.SetActive(false);
		}

		// 기본 오브젝트 이름 셋팅
		if(isMyData == true) {
			this.gameObject.name = "Item";		// 자기 자신은 서버에서의 이름은 Item으로 해야함.

			// 자기 자신은 버튼 숨기기
			this.listenerBestFriend.gameObject.SetActive(false);
			this.listenerCancelFriend.gameObject.SetActive(false);

			this.sprFriendType.spriteName = "MUI_friendicon05";
			this.sprBestFriend.gameObject.SetActive(false);
		}
		else {
			this.gameObject.name = string.Format("Item {0}", this.friendData.szUserID);

			// 기본 셋팅
			this.listenerBestFriend.gameObject.SetActive(true);
			this.listenerCancelFriend.gameObject.SetActive(true);

			if(this.friendData.friendType == 1) {		// 카카오 친구
				// SetData can be called again on the same row, so any wake-up poll left over from
				// the earlier data is stopped first.
				CancelInvoke("InvokeWakeup");
				
				this.sprFriendType.spriteName = "MUI_friendicon06";
				this.btnCancelFriend.gameObject.SetActive(false);

				// 카카오가 보낸 친구들만 , 2주일 미접속 시 깨우기 버튼 활성화
				if(this.btnWakeUp != null) {
					// For example, a friend last seen 15 days ago gives 1,296,000 seconds. That is
					// above 1,209,600, so the button is shown. At 10 days it stays hidden.
					int passedTime = KakaoManager.GetPassedTime(this.friendData.dwLastPlayTime);
					if(passedTime > WAKEUP_CHECK_TIME) {
						this.btnWakeUp.defaultColor = Color.white;
						this.btnWakeUp.gameObject.SetActive(true);

						if(this.friendData.dwWakeupTime > 0) {
							// The wait runs to dwWakeupTime plus one day. While time remains, the
							// label shows whole hours (7,200 seconds gives "2시간"), the button
							// stays off and InvokeWakeup polls.
							int remainTime = KakaoManager.GetRemainTime(this.friendData.dwWakeupTime + WAKEUP_SEND_TIME);

							if(remainTime > 0) {
								this.labelWakeUp.text = string.Format("{0}시간", remainTime / 3600);
								this.btnWakeUp.isEnabled = false;

								InvokeRepeating("InvokeWakeup", 10f, 10f);
							}
							else {
								// The wait has already run out, so the stored time is cleared and
								// the button is turned on.
								this.friendData.dwWakeupTime = 0;

								this.labelWakeUp.text = null;
								this.btnWakeUp.isEnabled = true;
							}
						}
						else {
							this.labelWakeUp.text = null;
							this.btnWakeUp.isEnabled = true;
							
							if(this.friendData.bBlockMsg == true) {
								// A friend who blocks messages gets a grey button that can still
								// be clicked. OnClickWakeUp then only shows a notice.
								this.btnWakeUp.defaultColor = new Color32(127, 127, 127, 127);
							}
						}
					}
				}
			}
			else if(this.friendData.friendType == 2) {	// 게임 친구
				this.sprFriendType.spriteName = "MUI_friendicon07";
				this.btnCancelFriend.gameObject.SetActive(true);
			}
			else {	// 친구 미등록
				this.sprFriendType.spriteName = null;
				this.btnCancelFriend.gameObject.SetActive(false);
			}

			// 베스트프랜드
			if(this.friendData.revBF == true && this.friendData.sendBF == true) {		// 양쪽 다 베스트 프러넫
				this.btnBestFriend.normalSprite = "MUI_rankfriend04";
				this.sprBestFriend.gameObject.SetActive(true);
			}
			else if(this.friendData.sendBF == true) {		// 날 베스트 프렌드로 설정
				this.btnBestFriend.normalSprite = "MUI_rankfriend03";
				this.sprBestFriend.gameObject.SetActive(true);
			}
			else {
				this.sprBestFriend.spriteName = null;
				this.sprBestFriend.gameObject.SetActive(false);
			}

		}

		if(this.friendData.friendType == 2) {		// 게임 친구
			GameTableStruct.PREFER_TABLE tblPrefer = null;
			// For game friends, the picture is the icon of their preference entry, loaded
			// asynchronously by name plus "_png". A failed load or a missing table entry falls
			// back to KakaoManager's placeholder.
			if(Managers.table.m_tbl_Prefer.TryGetValue(this.friendData.byPrefer, out tblPrefer) == true) {
				AssetBundleManager.ObjectLoader.LoadObject(tblPrefer.szIcon + "_png",
					(param1, param2) => {
						Texture texAsset = param1 as Texture;
						if(texAsset != null) {
							this.texImage.mainTexture = texAsset;
						}
						else {
							this.texImage.mainTexture = KakaoManager.Instance.tempImg;
						}
					}, tblPrefer.dwIndex);
			}
			else {
				this.texImage.mainTexture = (Texture2D)KakaoManager.Instance.tempImg;
			}
		}
		else {
			// Other rows use the Kakao profile image. A cached image is shown at once. Otherwise
			// the placeholder is shown and is replaced when the callback returns a texture that is
			// not null.
			if(KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID) == true) {
				this.texImage.mainTexture = KakaoManager.Instance.GetProfileImg(this.friendData.szUserID);
			}
			else {
				this.texImage.mainTexture = KakaoManager.Instance.tempImg;
				KakaoManager.Instance.GetProfileImg(friendData.szUserID, (param) => {
					Texture2D texASSET = KakaoManager.Instance.GetProfileImg(param);
					if(texASSET != null) {
						this.texImage.mainTexture = texASSET;
					}
				});
			}
		}

		this.labelFamilyName.text = this.friendData.familyName;
		this.labelGrade.text = Managers.FriendsData.GetStringGrade(this.friendData.byGrade);
		// The numbers are padded to two digits, so byGrade 3 gives "MUI_markfamily03" and bySex 1
		// gives "MUI_rankfriend01".
		this.sprFamilyGrade.spriteName = string.Format("MUI_markfamily{0:D2}", (int)this.friendData.byGrade);
		this.sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", (int)this.friendData.bySex);
		// The score uses group separators, so 12345 shows as "12,345" under a culture that uses
		// commas.
		this.labelXP.text = string.Format("{0:N0}", this.friendData.dwWeeklyScore);

		// 티아라
		if(isMyData == true) {
			if(this.friendData.byTiaraFlag == 1) {
				this.btnTiara.normalSprite = "MUI_friendbtn06";
			}
			else {
				this.btnTiara.normalSprite = "MUI_friendbtn05";
			}
			this.btnTiara.enabled = true;
			btnBackground.normalSprite = "Mui_rankarea01";
		}
		else {
			// A friend's row always shows this sprite. The button component is turned off while
			// byTiaraFlag is 1.
			this.btnTiara.normalSprite = "MUI_friendbtn03";			// 받기
			if(this.friendData.byTiaraFlag == 1) {
				this.btnTiara.enabled = false;
			}
			else {
				this.btnTiara.enabled = true;
			}
			btnBackground.normalSprite = "Mui_rankarea02";

			// 케릭터 활동중에 보낸 티아라라면 수령 가능 상태 갱신
			if(this.friendData.bSendTiara == true) {
				// An outstanding sent tiara starts the 5-second UpdateTiaraBtn poll.
				InvokeRepeating("UpdateTiaraBtn", 0f, 5f);
			}
		}

		// 접속 가능 상태
		if(fd.byLoginState == 1) {
			this.labelConnect.gameObject.SetActive(true);
			this.labelDisconnect.gameObject.SetActive(false);
		}
		else {
			// 최근 접속 일자		
			this.labelConnect.gameObject.SetActive(false);
			this.labelDisconnect.gameObject.SetActive(true);

			// 0이면 받아온 정보가 없다는 뜻
			if(fd.dwLastPlayTime > 0.5f){
				if(IsLongTimeLogOut(fd.dwLastPlayTime) == true) {
					this.labelDisconnect.text = "최근접속 없음";
				}
				else {
					this.labelDisconnect.text = KakaoManager.GetPassedTimeHM(fd.dwLastPlayTime) + " 전 접속";
				}
			}
			else {
				this.labelDisconnect.text = "최근접속 없음";
			}

			// The own row shows no last-login text.
			if(isMyData) {
				this.labelDisconnect.text = string.Empty;
			}
		}

		if(!isMyData) { // 나는 베스트프랜드 버튼 표기 안함
			// 베스트 프렌드 버튼
			if(this.friendData.sendBF == true) {
				this.btnBestFriend.normalSprite = "MUI_friendbtn01_1";
			}
			else {
				this.btnBestFriend.normalSprite = "MUI_friendbtn01";
			}
		}

		// The best friend button works only on friends' rows.
		UIManager.SetBtnEnable(this.btnBestFriend, !isMyData);
	}

	public void SendTiaraResult(revPck_Tiara data)
	{
		// The sent state and send time are set before the result is checked. A result other than 1
		// or 10 resets both.
		this.friendData.bSendTiara = true;
		this.friendData.dwSendTiaraTime = KakaoManager.GetInitRemainTime();

		// 보내는 사람 화면 갱신
		if(data.byResult == 1) {
			this.friendData.bSendTiara = true;
			this.friendData.dwSendTiaraTime = KakaoManager.GetInitRemainTime();

			// Result 1 is the sender's side. A Kakao message naming the player goes to the
			// receiving account, and the poll starts showing the one-hour wait on the button.
			KakaoManager.Instance.CallSendMessage(data.strAccount, string.Format(StringDefine.Get(15016), Managers.FamilyData.szName), 3);
			InvokeRepeating("UpdateTiaraBtn", 0f, 5f);
		}else if(data.byResult == 10) {	// 받는사람 화면 갱신
			// Result 10 is the receiver's side. The flag is set both here and in
			// Managers.FriendsData for that account.
			this.friendData.byTiaraFlag = 1;
				
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15017), this.friendData.familyName), NGMessageBox.eMessageBoxType.okey);
			Managers.FriendsData.setTiaraFlag(data.strAccount, 1);
			InvokeRepeating("UpdateTiaraBtn", 0f, 5f);
		}
		else {	// 이미 보낸 친구
			this.friendData.bSendTiara = false;
			this.friendData.dwSendTiaraTime = 0;
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(15018), NGMessageBox.eMessageBoxType.okey);
		}
	}

	bool IsLongTimeLogOut(int dwTime)
	{
		// This counts dwTime seconds from 1970-01-01 09:00 as a local DateTime and adds 90 days
		// (7,776,000 seconds). It returns true when DateTime.Now is later than that.
		DateTime origin = new DateTime(1970, 1, 1, 9, 0, 0);
		origin = origin.AddSeconds(dwTime + 3600 * 24 * 90);
		System.DateTime now = System.DateTime.Now;
		if(now.Ticks > origin.Ticks) {
			return true;
		}
		return false;
	}

	string UpdateTiaraRemainTime(int dwTime)
	{
		string strTime;
		// This uses the same base as IsLongTimeLogOut and shows the gap from now in its largest
		// unit. For example, 2 h 30 m gives "2시간" and 45 m gives "45분". Under a minute, or a time
		// already passed, gives "1분미만".
		DateTime origin = new DateTime(1970, 1, 1, 9, 0, 0);
		origin = origin.AddSeconds(dwTime);
		System.DateTime now = System.DateTime.Now;
		System.TimeSpan remain = origin - now;
		if(remain.Days > 0 || remain.Hours >= 24) {
			strTime = "1일";
		}
		else if(remain.Hours > 0) {
			strTime = string.Format("{0}시간", remain.Hours);
		}
		else if(remain.Minutes > 0){
			strTime = string.Format("{0}분", remain.Minutes);
		}
		else {
			strTime = "1분미만";
		}
		return strTime;
	}

	void UpdateTiaraBtn()
	{
		// This is polled every 5 seconds. With no tiara outstanding, it turns the button back on
		// if needed and stops polling.
		if(this.friendData.bSendTiara == false) {
			if(this.btnTiara.isEnabled == false) {
				UIManager.SetBtnEnable(this.btnTiara, true);
				this.labelBtnTiara.text = string.Empty;
			}
			CancelInvoke("UpdateTiaraBtn");
		}
		else {
			// The wait lasts one hour past dwSendTiaraTime. Once this goes negative the button is
			// turned back on, but polling goes on until bSendTiara becomes false.
			int t = KakaoManager.GetRemainTime(this.friendData.dwSendTiaraTime + 3600);
			if(t < 0) {
				if(this.btnTiara.isEnabled == false) {
					UIManager.SetBtnEnable(this.btnTiara, true);
					this.labelBtnTiara.text = string.Empty;
				}
			}
			else {
				UIManager.SetBtnEnable(this.btnTiara, false);

				if(isMyData == false) {
					// Only friends' rows show the remaining time on the button.
					labelBtnTiara.text = UpdateTiaraRemainTime(this.friendData.dwSendTiaraTime + 3600);
				}
			}
		}
	}
}

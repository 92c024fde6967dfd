/*
 * Drives the floating status badge above one pet. It tracks the pet's feeding state, counts down
 * the time left and turns clicks into packets or the pet menu. Server data arrives through
 * SetData, which picks a state, and SetState then sets the icon, background colour, arrow, friend
 * picture and timer to match. Update takes one second off the countdown per accumulated second and
 * plays the slider animations started by FriendHelpEffect or FriendCheckEffect; both share one
 * timer and end in a reward, a message box or a new state. savedState keeps the last state other
 * than Menu so that closing the menu can restore it.
 */
using System;
using System.Collections.Generic;
using GameTableStruct;
using UnityEngine;

public class NGPetSNG : MonoBehaviour {
	private const float ONE_SECOND = 1.0f;
	private const float EFFECT_TIME  = 1.0f;
	
	/// <summary>
	/// SetFriendHelpReward picks one of these two item rows by the pet's exp value.
	/// </summary>
	private const int PET_FOOD_INDEX_1 = 2005004;	// PetFood01
	private const int PET_FOOD_INDEX_2 = 2005005;	// PetFood02
	private const int FRIEND_HELP_REWARD = 2005002; // 친구 도움 아이템 풀림용
	
	public UIProgressBar uiProgressBar;
	public UISprite uiSpriteIcon;
	public UISprite uiSpriteBack;
	public UILabel  uiLabelRemain;
	public GameObject goRemainCount;
	public UISprite uiSpriteArrow;
	
	// 친구 도움 효과
	public UISlider uiSliderExp;
	public UILabel  uiLabelDelta;
	public UITexture uiTextureFriend;
	private List<string> listHelpFriend = new List<string>();
	
	/// <summary>
	/// Base badge scale; Awake multiplies it by a screen-width ratio before SetPosition applies it.
	/// </summary>
	private Vector3 vInitScale = new Vector3(0.005f,0.005f,0.005f);
	private Color ing_Color 	= new Color(150 / 255.0f, 150 / 255.0f, 255 / 255.0f, 255 / 255.0f); // 150, 150, 255, 255
	private Color complete_Color= new Color(240 / 255.0f, 180 / 255.0f, 75 / 255.0f, 255 / 255.0f); // 240, 180, 75, 255
	private Color friendHelp_Color = new Color(150 / 255.0f, 150 / 255.0f, 255 / 255.0f, 255 / 255.0f); // 150, 150, 255, 255
	private Color default_color = Color.white;	
	
	/// <summary>
	/// Time left until the feeding finishes; it is set from the server in SetData and reduced by
	/// Update, and it can go negative once the target moment has passed.
	/// </summary>
	public TimeSpan timeSpan;
	/// <summary>
	/// Fixed step of minus one second, added to timeSpan on each tick.
	/// </summary>
	private TimeSpan addTimeSpan;
	
	private float fDelta;
	
	[HideInInspector]
	public short sPetSlot = 0;				// 슬롯 정보(팻먹이고있는 슬롯 정보
	
	[HideInInspector]
	public int nExp = 0;				// 아이템 경험치
	
	/// <summary>
	/// Shared by both slider effects; each start resets it to zero.
	/// </summary>
	private float fDeltaEffect = 0;
	private bool bFriendCheckEffect = false;
	private bool bFriendHelpEffect = false;
	private bool bFriendHelpSuccess = false;
	
	private ePetState state;
	/// <summary>
	/// Last state other than Menu; SetIcon, funcClose, PetMenuActive and IsPetFood read it while
	/// the menu is open.
	/// </summary>
	private ePetState savedState;
	
	private Vector3 vParentPos;
	
	private bool bFlyingPet = false;
	
	void Awake() {
		// A negative span, so that adding it in AddSecond counts the timer down.
		addTimeSpan = new TimeSpan(0, 0, -1);
		listHelpFriend.Clear();
		
		float fSizeRatio = 0.0f;

		// At 1280 pixels or wider the ratio shrinks the badge, for example 1920 gives 1280/1920 =
		// 0.667; below that it grows with the width, for example 800 gives (800+400)/1280 =
		// 0.9375.
		if( Screen.width  >= 1280 )
			fSizeRatio = 1280/(float)Screen.width;
		else
			fSizeRatio = (Screen.width+400)/1280.0f;
		
		vInitScale *= fSizeRatio;
	}
	
	// 정상적인 사양의 컴퓨터에서는 1.0초가 지날때마다 시간수치를 깎아버리지만
	// 과부화 상황에서 시간 수치가 깎이지 않는 현상을 해결하기 위한 방법
	void Update() {
		if (timeSpan.TotalSeconds > 0) {
			fDelta += Time.deltaTime;
			// The counter restarts from zero after each tick, so at most one second is removed per
			// frame.
			if (fDelta > ONE_SECOND) {
				AddSecond();
				fDelta = 0;
			}
			
			if (timeSpan.TotalSeconds <= 0) {
				// Once the countdown runs out, SetData is called again with remainTime 0 and the
				// inventory exp: exp 0 gives Hungry, any other value keeps Complete.
				SetState(ePetState.Complete);
				//refresh
				SetData(sPetSlot, 0, GetPetExp());	
			}
		}
		
		if (bFriendHelpEffect) {				
			fDeltaEffect += Time.deltaTime;
			SliderEffect(fDeltaEffect, EFFECT_TIME);
			
			if (fDeltaEffect > EFFECT_TIME) {
				fDeltaEffect = 0;
				bFriendHelpEffect = false;
				
				if (bFriendHelpSuccess) { 
					FriendHelpSuccess();					
				} else {
					FriendHelpFail();
				}				
			}
		}
		
		// This branch shares fDeltaEffect with the friend-help branch above, so both effects
		// should not run at the same time.
		if (bFriendCheckEffect) {		
			fDeltaEffect += Time.deltaTime;
			SliderEffect(fDeltaEffect, EFFECT_TIME);			
			if (fDeltaEffect > EFFECT_TIME) {
				fDeltaEffect = 0;
				bFriendCheckEffect = false;
				FriendCheckEffectEnd();			
			}		
		}
	}
	
	void AddSecond() {
		timeSpan = timeSpan.Add(addTimeSpan);
		if (uiLabelRemain != null)
			uiLabelRemain.text = string.Format("{0:00}:{1:00}", timeSpan.Hours, timeSpan.Minutes);
	}
	
	public void SetPosition(Vector3 rootPos) {
		vParentPos = rootPos;
		gameObject.transform.position = GetSNGPosition(rootPos);
		
		gameObject.transform.localScale = vInitScale;
	}
	
	private Vector3 GetSNGPosition(Vector3 rootPos) {
		Vector3 vPosOffset = rootPos;		
		float fPosOffsetX = 0;
		// Example: a root at y 0.5 gives 1.4; a flying pet would reach 1.8 and is capped at 1.6.
		float newHeight = vPosOffset.y + 0.9f;
		
		if(bFlyingPet)
			newHeight += 0.4f;
		
		if (newHeight > 1.6f) {
			newHeight = 1.6f;
		}
		
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null) {			
			// root와 마이음이 바라보는 방향에 따라서 X 좌표 변경
			fPosOffsetX = (myself.entityGO.transform.position - rootPos).x * -0.3f;
		}
		
		vPosOffset = new Vector3(vPosOffset.x + fPosOffsetX, newHeight, vPosOffset.z + 0.9f);
		
		return vPosOffset;
	}
	
	// 애완동물 상태 받기
	public ePetState GetState() {
		return state;
	}
	
	// 애완동물의 상태에 맞춰서 UI를 보여준다
	public void SetState(ePetState newState) {
		state = newState;
		
		// In a friend's room a finished pet has nothing to offer the visitor, so its badge is
		// hidden.
		if(Managers.FriendRoomData.bIsFrienRoom
		&& state == ePetState.Complete) {			
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
		}
		
		// Menu is never stored here, so closing the menu returns to the real state.
		if (state != ePetState.Menu) {
			savedState = state;
		}
						
		if (uiSpriteArrow)
			uiSpriteArrow.gameObject.SetActive(state == ePetState.Menu);
		
		if (uiProgressBar)
			uiProgressBar.gameObject.SetActive(false);
		
		if (uiLabelDelta)
			uiLabelDelta.gameObject.SetActive(false);
			
		if (uiTextureFriend)
			uiTextureFriend.gameObject.SetActive(state == ePetState.FriendHelp);	
		
		SetIcon(state);
		SetBackground();
		
		// Checking savedState keeps the timer visible while the menu is open over a running
		// feeding.
		ActiveRemainTime(state == ePetState.Ing || savedState == ePetState.Ing);
		
		if (state == ePetState.Menu) {			
			PetMenuActive();
		}		
	}
	
	private void SetIcon(ePetState state) {
		string szSpriteName = string.Empty;
		
		// States not listed here, such as FriendHelp, leave the sprite name empty.
		switch (state) {
			case ePetState.Hungry:   szSpriteName = "MUI_helpicon12"; break;
			case ePetState.Ing: 	 szSpriteName = (Managers.FriendRoomData.bIsFrienRoom) ? "MUI_helpicon15" : "MUI_helpicon13"; break;
			case ePetState.Eat:		 szSpriteName = "MUI_helpicon13"; break;
			case ePetState.Complete: szSpriteName = "MUI_helpicon14"; break;
		}
		
		if (uiSpriteIcon != null) {
			if (state == ePetState.Default)
				uiSpriteIcon.gameObject.SetActive(false);
			else
				uiSpriteIcon.gameObject.SetActive(true);
		
			if (state == ePetState.Menu) {
				// SetState never stores Menu in savedState, so this recursion goes at most one
				// level and shows the underlying state's icon.
				SetIcon(savedState);
				uiSpriteIcon.gameObject.SetActive(true);
			} else {
				uiSpriteIcon.spriteName = szSpriteName;
			}			
		}
	}
	
	private void SetBackground() {
		if (uiSpriteBack != null) {
			// The background follows the icon's visibility, so SetIcon must run first.
			uiSpriteBack.gameObject.SetActive(uiSpriteIcon.gameObject.activeSelf);
			
			if (uiSpriteBack.gameObject.activeSelf) {
				Color color = Color.white;
				
				switch (state) {
					case ePetState.Hungry:			color = default_color; break;
					case ePetState.FriendHelp:		color = friendHelp_Color; break;
					case ePetState.Ing:					
					case ePetState.Eat: 			color = ing_Color; break;
					case ePetState.Complete: 		color = complete_Color; break;
					// In Menu state the background keeps its current colour.
					case ePetState.Menu: 			color = uiSpriteBack.color; break;
				}
				
				uiSpriteBack.color = color;
			}
		}
	}
	
	public void SetFriendIcon(string szAccount) {
		foreach (var data in Managers.FriendsData.dicAppFriendData.Values) {
			// Accounts are compared without regard to case; the profile image is fetched once and
			// cached on the friend entry.
			if (data.szUserID.ToLower() == szAccount.ToLower()) {
				if (data.image == null)
					data.image = KakaoManager.Instance.GetProfileImg(data.szUserID);
				
				if (uiTextureFriend != null) {
					uiTextureFriend.mainTexture = data.image;
				}				
				break;
			}
		}
		
		// The account is queued even if no friend entry matched; funcPetClick later takes entries
		// from the end of the list.
		listHelpFriend.Add(szAccount);
		
		SetState(ePetState.FriendHelp);
	}
	
	public void ClearListHelpFriend() {
		if (listHelpFriend != null) {
			listHelpFriend.Clear();
		}		
	}
	
	// 패킷에서 변경된 정보 받아서 UI 갱신
	public void SetData(short slot, int remainTime, int exp) {		
		sPetSlot = slot;
		nExp 	 = exp;
		
		// Exp 0 means no food is in the slot, so the pet is Hungry whatever the remaining time.
		if (nExp == 0) {
			SetState(ePetState.Hungry);
		} else {
			if (remainTime > 0) {
				timeSpan = GetTimeSpan(remainTime);
			}
			// A remainTime of 0, or a target moment already past, finishes the feeding; a negative
			// remainTime leaves the previous timeSpan in place.
			if(remainTime == 0 || timeSpan.TotalSeconds < 0) {	
				SetState(ePetState.Complete);
			} else {
				SetState(ePetState.Ing);
			}
		}		
		SetRemainTime(state, remainTime);		
	}
	
	private TimeSpan GetTimeSpan(int remainTime) {
		// remainTime is read as an absolute moment in seconds from this fixed base, and the result
		// is that moment minus the local time now.
		DateTime utilDate = new DateTime(1970, 1, 1, 9, 0, 0);
		utilDate = utilDate.AddSeconds(remainTime);
		
		TimeSpan phpDate = utilDate - DateTime.Now;
		
		return phpDate;
	}
	
	private void SetRemainTime(ePetState state, int remainTime) {
		if (state == ePetState.Ing) {
			// Visitors in a friend's room see the Ing icon but no countdown.
			if(Managers.FriendRoomData.bIsFrienRoom) {
				ActiveRemainTime(false);
			}
			else {
				ActiveRemainTime(true);
				if (uiLabelRemain != null)
					uiLabelRemain.text = string.Format("{0:00}:{1:00}", timeSpan.Hours, timeSpan.Minutes);	
			}
		} else {
			ActiveRemainTime(false);
		}
	}
	
	private void ActiveRemainTime(bool bActive) {
		if(goRemainCount)
			goRemainCount.SetActive(bActive);
		
		if (uiLabelRemain)
			uiLabelRemain.gameObject.SetActive(bActive);			
	}
	
	private int GetPetExp() {
		// Returns the exp of the item in this pet slot, or 0 when the slot is missing or empty.
		if( EntityMgr.Instance.playerInventory.PetItemList.ContainsKey(sPetSlot) ) {		
			EquipItem item = EntityMgr.Instance.playerInventory.PetItemList[sPetSlot];			
			if( item != null ) {
				return item.dwExp;
			}
		}
		return 0;
	}

	private void funcPetClick(GameObject go) {
		// Clicks are ignored while room input is pressed, a dialog or the pet menu is open, an
		// effect is playing or a player is selected.
		if ( UIManager.Inst.ngRoomInput.bInputPressed) return;
		if (Managers.uiDialog.active) return;
		
		if(UIManager.Inst.ngPetSNGMenu) {
			if(UIManager.Inst.ngPetSNGMenu.gameObject.activeSelf)
				return;
		}
		
		if (bFriendHelpEffect || bFriendCheckEffect)
			return;
		
		if (GameRoom.Inst.GetSelectPlayer() != null)
			return; 
		
		if(Managers.FriendRoomData.bIsFrienRoom) {
			// A visitor can help only while the feeding is running; the host's sid and the slot go
			// to the server.
			if (state == ePetState.Ing) {
				Managers.Packet.SendPetHelp(Managers.FriendRoomData.szUserSid, (byte)sPetSlot );
			}			
		}
		else {
			if(EntityMgr.Instance.petContainer != null) {
				EntityMgr.Instance.petContainer.SetPetStatus(sPetSlot);
			}
			
			// savedState is checked as well, so a finished pet can be collected even when the
			// current state differs.
			if (state == ePetState.Complete || savedState == ePetState.Complete) {
				Managers.Packet.SendPetFoodGet((byte)sPetSlot, 0);
			} else if (state == ePetState.FriendHelp) {
				if (listHelpFriend == null || listHelpFriend.Count == 0) {
					SetState(ePetState.Complete);
				} else {
					// Checks the most recently added helper with the server and takes it off the
					// queue; FriendCheckEffectEnd later decides whether more helpers remain.
					Managers.Packet.SendPetHelpCheck((byte)sPetSlot, listHelpFriend[listHelpFriend.Count - 1]);
					bool remove = listHelpFriend.Remove(listHelpFriend[listHelpFriend.Count-1]);					
				}
			} else {
				// Any other state opens the menu, which hands slot, position and savedState to the
				// shared menu through PetMenuActive.
				SetState(ePetState.Menu);
			}
		}		
	}
	
	public void funcClose(GameObject go) {
		// Returns from Menu to whatever state was active before it opened.
		SetState(savedState);
	}
	
	public void PetMenuActive() {
		if (UIManager.Inst.ngPetSNGMenu) {
			UIManager.Inst.ngPetSNGMenu.SetSlot(sPetSlot);
			UIManager.Inst.ngPetSNGMenu.SetPosition(vParentPos, gameObject.transform.position, bFlyingPet);
			UIManager.Inst.ngPetSNGMenu.SetMenuState(savedState);
		}			
	}
	
	public bool IsPetFood() {
		// True once the pet has been fed, meaning the last real state is anything but Hungry.
		return savedState != ePetState.Hungry;
	}
	
	public void SetFlyingPet(bool bFly) {
		bFlyingPet = bFly;
	}
	
	// 친구 도움 패킷 받았을 때		
	public void FriendHelpEffect(byte bySuccess) {
		bFriendHelpEffect = true;
		// Only 1 counts as success; any other byte leads to the failure message box once the
		// slider has filled.
		bFriendHelpSuccess = (bySuccess == 1) ? true : false;
		
		fDeltaEffect = 0;		
		if (uiSpriteIcon) 
			uiSpriteIcon.gameObject.SetActive(false);
		
		if (uiSliderExp)
			uiSliderExp.gameObject.SetActive(true);
	}
	
	private void FriendHelpSuccess() {
		if (uiSpriteIcon)
			uiSpriteIcon.gameObject.SetActive(true);		 
		
		if (uiSliderExp)
			uiSliderExp.gameObject.SetActive(false);
		
		FriendHelpRewardEffect();
	}
	
	private void FriendHelpFail() {
		NGMessageBox.Inst.Open(StringDefine.Get(1406), StringDefine.Get(1407), NGMessageBox.eMessageBoxType.okey, OnFailClick);
	}
	
	// 값을 슬라이더에 넣어준다
	private void SliderEffect(float value, float max) {
		if (uiSliderExp)
			uiSliderExp.value = Mathf.Clamp(value/max, 0.0f, 1.0f );
	}
	
	public void FriendHelpRewardEffect() {
		SetFriendHelpReward();
		// After the reward window closes, ActiveFalse hides the badge.
		UIManager.Inst.ngReward.ShowReward(StringDefine.Get(1408), ActiveFalse);
	}
	
	private void ActiveFalse() {			
		gameObject.SetActive(false);
	}
	
	private void SetFriendHelpReward() {
		ITEM_TABLE tableItem 	= null;
		int index = (nExp == 1000) ? PET_FOOD_INDEX_1 : PET_FOOD_INDEX_2;
		if (Managers.table.m_tbl_Item.TryGetValue(index, out tableItem)) {
			// The chosen row's second option type gives the count and its second option value the
			// item, which is added that many times.
			for (int i = 0; i < tableItem.bBasicOptionType02; ++i) 
				UIManager.Inst.ngReward.AddItem(tableItem.IBasicOptionValue02);
		}	
	}
	
	public void FriendCheckEffect(byte byResult) {
		if (uiTextureFriend)
			uiTextureFriend.gameObject.SetActive(false);
		
		if (uiSliderExp)
			uiSliderExp.gameObject.SetActive(true);	
		
		// Update fills the slider over EFFECT_TIME and then calls FriendCheckEffectEnd.
		bFriendCheckEffect = true;
		fDeltaEffect = 0;
	}
	
	private void FriendCheckEffectEnd() {
		if (uiSliderExp)
			uiSliderExp.gameObject.SetActive(false);
		
		// 도움을 받고 남은 숫자는 몇개 인지, 남은 시간은 얼마나 남았는지
		
		if (listHelpFriend == null || listHelpFriend.Count == 0) {
			// 도움친구가 업고 시간이 있으면 pet 버프상태
			// 도움친구가 없고 시간이 없으면 도움 보상
			if (timeSpan.TotalSeconds > 0) {
				SetState(ePetState.Ing);
			} else {
				SetState(ePetState.Complete);
			}
		} else if (listHelpFriend.Count > 0) {
			// 도움친구가 있으면 다시 도움상태로
			SetState(ePetState.FriendHelp);		
		} else if (timeSpan.TotalSeconds > 0) {
			// 도움 친구는 없지만 아직 시간이 있으므로 버프
			SetState(ePetState.Ing);
		} else {
			SetState(ePetState.Complete);
		}
	}
	
	public void FoodGetEffect() {
		UIManager.Inst.ngReward.AddExp(nExp);
		UIManager.Inst.ngReward.ShowReward(StringDefine.Get(1409), null);
		// Zeroed after the reward is shown, so the same exp is not shown twice.
		nExp = 0;
	}
	
	void OnFailClick (NGMessageBox.eMessageBoxType param) {
		if (param == NGMessageBox.eMessageBoxType.okey)
			ActiveFalse();
	}
}

/*
 * Options panel that edits a private copy of the player's option data and writes it back only on
 * close. Awake copies FamilyData.option into curOption, and Start pushes that copy into the
 * sliders and toggles. The toggle and slider handlers change curOption, and funcClose copies it
 * back, saves it and applies it. The message-receive toggle is the exception: it sends its packet
 * at once. Withdrawal and logout share one confirm dialog; OpenDialog sets nDlgType and funcOk
 * reads it to pick the action.
 */
using UnityEngine;

public class NGOption : MonoBehaviour {
	public GameObject			goButton1;
	public GameObject			goButton2;
	public GameObject			goButton3;
	public GameObject			goButton4;
	public GameObject			goButton5;
	public GameObject			goButton6;
	public GameObject			goButtonClose;
	public GameObject			goButtonLogout;
	public GameObject			goButtonCancel;
	public GameObject			goButtonOk;

	public UILabel				kakaoid;
	/// <summary>
	/// Toggle index 0 is high and 1 is low texture quality, 2 is privateProfile (message receive),
	/// 3 is privateQuest and 4 is haloEffect. Slider 0 is music and slider 1 is effects.
	/// </summary>
	public UIToggle[]			toggle = new UIToggle[5];
	public UISlider[]			slider = new UISlider[2];
	public GameObject			goMsgRev;
		
	public GameObject			dlg;
	public UILabel				dlgText;

	private int 				nDlgType;
	private Option 				curOption = new Option();
	public  UILabel				labelVersion;

	void Awake() {
		UIEventListener.Get(goButton1).onClick 			= funcInquire;
		UIEventListener.Get(goButton2).onClick 			= funcDropout;
		UIEventListener.Get(goButton3).onClick 			= funcProlog;
		UIEventListener.Get(goButton4).onClick 			= funcCoupon;
		UIEventListener.Get(goButton5).onClick 			= funcMenual;
		UIEventListener.Get(goButton6).onClick 			= funcStaff;
		UIEventListener.Get(goButtonClose).onClick		= funcClose;
		UIEventListener.Get(goButtonLogout).onClick		= funcLogout;
		UIEventListener.Get(goButtonCancel).onClick		= funcCancel;
		UIEventListener.Get(goButtonOk).onClick			= funcOk;
		// toggle[2] gets no listener here; goMsgRev drives it through funcMsgToggle.
		UIEventListener.Get(toggle[0].gameObject).onClick = funcHighQulity;
		UIEventListener.Get(toggle[1].gameObject).onClick = funcLowQulity;
		UIEventListener.Get(toggle[3].gameObject).onClick = funcShowQuest;
		UIEventListener.Get(toggle[4].gameObject).onClick = funcHaloEffect;

		UIEventListener.Get(goMsgRev).onClick			= funcMsgToggle;
		
		kakaoid.text = Managers.FamilyData.Userid;
		// Copied here so that curOption is ready before Start reads it into the controls.
		curOption.Copy( Managers.FamilyData.option );

		labelVersion.text = "현재버전: v1." + AssetBundleManager.RESOURCE_CLEAN + "." + AssetBundleManager.CLIENT_VERSION;
	}

	void Start (){
		slider[0].value			= curOption.musicVolume;
		slider[1].value			= curOption.effectVolume;
		toggle[0].value			= curOption.texQuality;
		toggle[1].value			= !curOption.texQuality;
		toggle[2].value			= curOption.privateProfile;
		toggle[3].value			= curOption.privateQuest;
		toggle[4].value			= curOption.haloEffect;

		Invoke("UpdateActive", 1.0f);
	}

	/// <summary>
	/// Checks again every second while the procedure state is GameRoom or GameHouse, and hides the
	/// panel the first time it is anything else.
	/// </summary>
	void UpdateActive() {
		if (Managers.Procedure.CurrentState.name == "GameRoom" || Managers.Procedure.CurrentState.name == "GameHouse") {
			Invoke("UpdateActive", 1.0f);
			return;
		}
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// The shared option changes only here, through Accept, after the panel is hidden. Hiding
	/// through UpdateActive or funcOk skips Accept, so curOption's edits are not written back.
	/// </summary>
	void funcClose(GameObject go){
		// 옵션 설정 확인
		Managers.Packet.SendPrivateProfile();
		this.gameObject.SetActive(false);
		Accept();
	}

	void funcInquire(GameObject go){
		URLData.OpenURL (eURLData.urlQnA, "?kakao_user_info=" + Managers.FamilyData.Userid);
	}
	
	/// <summary>
	/// Guests get only a notice box. Other users get the confirm dialog with type 0, which funcOk
	/// handles with sendBlockAccount.
	/// </summary>
	void funcDropout(GameObject go){
		if( KakaoManager.bGuest) {
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(200214), NGMessageBox.eMessageBoxType.okey, null );
		}
		else {
			OpenDialog(0);
		}
	}

	/// <summary>
	/// Same pattern as funcDropout, but with dialog type 1, which funcOk turns into CallLogout.
	/// </summary>
	void funcLogout(GameObject go){
		if( KakaoManager.bGuest) {
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(200214), NGMessageBox.eMessageBoxType.okey, null );
		}
		else {
			OpenDialog(1);
		}
	}

	void funcProlog(GameObject go){
		Managers.FamilyData.bFirstGameConnect = false;
		UIManager.Inst.LoadPrologueManager();
	}

	void funcStaff(GameObject go){
		UIManager.Inst.LoadCredit (true);
	}

	/// <summary>
	/// Both quality toggles write the same field, the low toggle inverted, so whichever was clicked
	/// last decides texQuality.
	/// </summary>
	void funcHighQulity(GameObject go){
		curOption.texQuality = toggle[0].value;
	}
	
	void funcLowQulity(GameObject go){
		curOption.texQuality = !toggle[1].value;
	}

	void funcHaloEffect(GameObject go){
		curOption.haloEffect = toggle[4].value;
	}

	/// <summary>
	/// While the profile reports messages as blocked, only the guidance box is shown and nothing
	/// changes. Otherwise the toggle's current value is flipped into privateProfile and back onto
	/// the toggle. The packet goes out at once, with 0 for on and 1 for off.
	/// </summary>
	void funcMsgToggle(GameObject go){
		if (KakaoManager.Instance.myProfile != null) {
			if( KakaoManager.Instance.myProfile.bBlockMsg ) {
				NGMessageBox.Inst.Open(string.Empty, 
					"카카오톡 > 계정 > 연결된 앱관리에서 프린세스메이커 선택후 [이 앱에서 보내는 메시지 수신]을 체크해주세요. ", NGMessageBox.eMessageBoxType.okey, null );
				return;
			}
		}

		curOption.privateProfile = !toggle[2].value;
		toggle[2].value = curOption.privateProfile;
		Managers.Packet.SendKakaoMsgRevSet((byte)(toggle[2].value == true ? 0 : 1));
	}

	/// <summary>
	/// Applies a result from outside this panel. true resends the current setting. false marks
	/// messages as blocked, forces the setting off and sends 1.
	/// </summary>
	public void MsgToggle(bool value){
		if (value) {
			toggle[2].value = curOption.privateProfile;
			Managers.Packet.SendKakaoMsgRevSet((byte)(curOption.privateProfile == true ? 0 : 1));
		} else {
			KakaoManager.Instance.myProfile.bBlockMsg = true;
			curOption.privateProfile = false;
			toggle[2].value = false;
			Managers.Packet.SendKakaoMsgRevSet((byte)1);
		}
	}

	void OnEnable() {
		KakaoManager.Instance.CallMyBlockMsg();
		kakaoid.text = Managers.FamilyData.Userid;
	}

	void funcShowQuest(GameObject go){
		curOption.privateQuest = toggle[3].value;
	}

	/// <summary>
	/// Pushed to Managers.Audio at once so the change is heard now, while curOption holds it until
	/// close.
	/// </summary>
	public void funcMusicVolume(){
		curOption.musicVolume = slider[0].value;
		Managers.Audio._BGVolume = slider[0].value; 
	}

	public void funcEffectVolume(){
		curOption.effectVolume = slider[1].value;
		Managers.Audio._effectVolume = slider[1].value;
		// The effect slider also drives the voice volume.
		Managers.Audio.mVoiceVolume = slider[1].value;
	}

	void funcCancel(GameObject go){
		dlg.SetActive(false);
		return;
	}
	
	/// <summary>
	/// Hides the whole options panel, then runs the confirmed action. Types 0 and 1 both clear all
	/// entities and pet objects afterwards; each step is skipped when EntityMgr or its pet
	/// container is null.
	/// </summary>
	void funcOk(GameObject go){
		this.gameObject.SetActive(false);
		if( nDlgType == 0) {
			Managers.Packet.sendBlockAccount();
			if( EntityMgr.Instance != null )
				EntityMgr.Instance.RemoveEntityAll();

			if (EntityMgr.Instance != null && EntityMgr.Instance.petContainer != null)
				EntityMgr.Instance.petContainer.ClearAllPetObjs();
		} else if( nDlgType == 1) {
			KakaoManager.Instance.CallLogout();

			if( EntityMgr.Instance != null )
				EntityMgr.Instance.RemoveEntityAll();

			if (EntityMgr.Instance != null && EntityMgr.Instance.petContainer != null)
				EntityMgr.Instance.petContainer.ClearAllPetObjs();
		}
		dlg.SetActive(false);
	}

	void funcCoupon(GameObject go){
		URLData.OpenURL (eURLData.urlCoupon ,"?userdata=" + KakaoManager.Instance.GetCouponMySid ());
	}

	void funcMenual(GameObject go){
		URLData.OpenURL (eURLData.urlMenual, null);
	}
	
	/// <summary>
	/// Only types 0 and 1 set a text; any other value shows the dialog with whatever text it had
	/// before.
	/// </summary>
	void OpenDialog(int nType) {
		nDlgType = nType;
		if (nDlgType == 0) {
			dlgText.text = StringDefine.Get(132);
		}
		else if (nDlgType == 1) {
			dlgText.text = StringDefine.Get(122);
		}
		dlg.SetActive(true);
	}

	/// <summary>
	/// The copy goes into the shared option first, so Save and Accept act on the new values.
	/// </summary>
	void Accept(){
		Managers.FamilyData.option.Copy( curOption );
		Managers.FamilyData.option.Save();
		Managers.FamilyData.option.Accept();
	}

	/// <summary>
	/// Blanks three stored keys and writes PlayerPrefs to disk.
	/// </summary>
	public void ClearLastSchedlue() {
		PlayerPrefs.SetString("LastEdu", string.Empty);
		PlayerPrefs.SetString("LastAlba", string.Empty);
		PlayerPrefs.SetString("Cook_NoMoney", string.Empty);
		PlayerPrefs.Save();
	}
}

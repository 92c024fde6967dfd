/*
 * Message box kept as one shared instance. Open fills the title, text and button labels, lays out
 * one or two buttons by type, and starts a coroutine that checks btnChoice every frame. Button
 * clicks and TutorialBtnOk only set btnChoice. The coroutine then hides the box and passes the
 * choice to the optional callback. Open resets btnChoice to none before the coroutine starts, so a
 * choice left over from the previous box cannot end the new one at once.
 */
using UnityEngine;
using System.Collections;

public class NGMessageBox : MonoBehaviour {
	/// <summary>
	/// The values work as bit flags: okeycancel is okey|cancel (1|2 = 3), and OK and alert_cancel
	/// are aliases of okey and okeycancel. The callback only ever receives okey or cancel, the two
	/// values the click handlers set.
	/// </summary>
	public enum eMessageBoxType : int {
		none = 0,
		okey = 1,
		cancel = 2,
		notice = 4,
		okeycancel = 3,
		OK = okey,
		alert_cancel = okeycancel
	}
	
	private Transform myTransform;
	private static NGMessageBox instance = null;
	/// <summary>
	/// Falls back to the box that UIManager holds when funcLinkScript has not set instance, and
	/// stays null if neither has one.
	/// </summary>
	public static NGMessageBox Inst {
		get {
			if( instance == null ) {
				if( UIManager.Inst.ngMessageBox != null )
					instance = UIManager.Inst.ngMessageBox;
			}
			return instance;
		}
	}
	
	public UILabel labelTitle;
	public UILabel labelText;
	public UILabel labelOK;
	public UILabel labelCancel;
	public UIEventListener listenerOK;
	public UIEventListener listenerCancel;
	
	/// <summary>
	/// none means the box is still waiting; OpenMessageBox ends as soon as this leaves none.
	/// </summary>
	private eMessageBoxType btnChoice = eMessageBoxType.none;
	
	
	void Awake() {
		myTransform = transform;
		
		listenerOK.onClick = OnClickOK;
		listenerCancel.onClick = OnClickCancel;
		
		//씬이 바꼐더라도 생성되어 있도록.
		DontDestroyOnLoad(this);
	}
	
	void OnClickOK( GameObject o ) {
		this.btnChoice = eMessageBoxType.okey;
	}
	void OnClickCancel( GameObject o ) {
		this.btnChoice = eMessageBoxType.cancel;
	}

	public void Open( string title, string message, eMessageBoxType type = eMessageBoxType.okey ) { Open( title, message, null, type ); }
	public void Open( string title, string message, System.Action<eMessageBoxType> callback ) { Open( title, message, callback, eMessageBoxType.okeycancel ); }

	/// <summary>
	/// Passes an empty name array, so the default labels set in the switch are kept.
	/// </summary>
	public void Open( string title, string message, eMessageBoxType type, System.Action<eMessageBoxType> callback ) {
		Open( title, message, callback, type, new string[0] );
	}

	public void Open( string title, string message, System.Action<eMessageBoxType> callback, eMessageBoxType type, params string[] btnName ) {
		gameObject.SetActive( true );
		btnChoice = eMessageBoxType.none;
		
		labelTitle.text = title;
		labelText.text = UICommon.Postposition(message);
		
		// A single OK or a single Cancel button is centred at x = 0. The pair sits at x = +125 for
		// OK and -125 for Cancel, and Cancel takes OK's y and z, read back after OK was moved.
		switch( type ) {
		case eMessageBoxType.okey:
			Vector3 p = listenerOK.gameObject.transform.localPosition;
			listenerOK.gameObject.transform.localPosition = new Vector3( 0, p.y, p.z );
			listenerOK.gameObject.SetActive(true);
			listenerCancel.gameObject.SetActive(false);
			labelOK.text = StringDefine.Get(14);
			break;

		case eMessageBoxType.cancel:
			Vector3 p2 = listenerCancel.gameObject.transform.localPosition;
			listenerCancel.gameObject.transform.localPosition = new Vector3( 0, p2.y, p2.z );
			listenerOK.gameObject.SetActive(false);
			listenerCancel.gameObject.SetActive(true);
			labelCancel.text = StringDefine.Get(72);
			break;

		case eMessageBoxType.okeycancel:
			Vector3 po = listenerOK.gameObject.transform.localPosition;
			listenerOK.gameObject.transform.localPosition = new Vector3( 125, po.y, po.z );
			listenerOK.gameObject.SetActive(true);

			po = listenerOK.gameObject.transform.localPosition;
			listenerCancel.gameObject.transform.localPosition = new Vector3( -125, po.y, po.z );
			listenerCancel.gameObject.SetActive(true);

			labelOK.text = StringDefine.Get(14);
			labelCancel.text = StringDefine.Get(72);
			break;
		}
		if( btnName.Length == 2 ) {		// 버튼 배치는 type대로, 이름만 바꾼다.
			labelOK.text = btnName[0];
			labelCancel.text = btnName[1];
		}

		// Each Open starts its own coroutine, and all of them watch the same btnChoice. Opening
		// again before a choice leaves the earlier wait running, and one click then ends both.
		StartCoroutine(OpenMessageBox(callback));
	}

	IEnumerator OpenMessageBox( System.Action<eMessageBoxType> callback ) {
		while( btnChoice == eMessageBoxType.none )		// 선택할 때 까지 대기
			yield return null;

		// The box is hidden before the callback runs, so a callback that calls Open again leaves
		// the new box showing.
		gameObject.SetActive(false);
		if( callback != null )
			callback( btnChoice );
	}

	/// <summary>
	/// Binds instance straight from a scene object and hides that object, so Inst no longer goes
	/// through UIManager.
	/// </summary>
	static public void funcLinkScript( GameObject go ) {
		NGMessageBox.instance = go.GetComponent<NGMessageBox>();
		go.SetActive(false);
	}
	
	/// <summary>
	/// Resolves the open box as if OK had been clicked.
	/// </summary>
	public void TutorialBtnOk(){
		btnChoice = eMessageBoxType.okey;
	}
}

/*
 * Drives one tutorial step by putting click targets over real UI elements and advancing the dialog
 * when each is pressed. Awake wires every target and a full-screen background collider to
 * handlers. Each handler hides its target and the cursor, performs the UI action the target stands
 * for, and, for most targets, calls Managers.uiDialog.NextData to move the script on. CursorMove
 * and CursorMoveDelay slide the cursor to a point with a TweenPosition and start a looping hand
 * animation when it arrives. The background collider, enabled with the cursor, completes the
 * current line of dialog when clicked.
 */
using UnityEngine;

#region 주석
/// <summary>
/// TutorialStep09 설명
/// </summary>
#endregion
public class TutorialStep09 : MonoBehaviour
{
	// data region /////////////////////////////////////////////////////////////////////////////
	#region 멤버 변수
	public new BoxCollider collider;
	/// <summary>
	/// Each of these objects is a click target for one stage of the step; its handler is attached
	/// in Awake.
	/// </summary>
	public GameObject objHopeGuide;
	public GameObject objEnding;
	public GameObject objPet;
	public GameObject objClosePetWnd;
	public GameObject objResult;
	public GameObject objRank;
	public GameObject objCard;
	public GameObject objAlbum;
	public GameObject objOkBtn;
	public GameObject objCursor;

	public GameObject clickSprite;

	/// <summary>
	/// Hand animation on clickSprite, created or reused when a cursor move ends and destroyed
	/// whenever the background collider is turned off.
	/// </summary>
	private UISpriteAnimation SAClick;

    private GameObject PreObject;
	#endregion

    // private /////////////////////////////////////////////////////////////////////////////////////
    #region 멤버 변수
    void Awake()
    {
        UIEventListener.Get(objHopeGuide).onClick = funcHopeGuideClick;
        UIEventListener.Get(objEnding).onClick = funcEndingClick;
        UIEventListener.Get(objPet).onClick = funcPetClick;
        UIEventListener.Get(objClosePetWnd).onClick = funcClosePetWnd;

        // Clicking the background finishes the dialog line being shown; it does not advance to the
        // next entry.
        UIEventListener.Get(collider.gameObject).onClick = SpeechPass;
        
        UIEventListener.Get(objResult).onClick = funcResultClick;
        UIEventListener.Get(objRank).onClick = funcRankClick;
        UIEventListener.Get(objCard).onClick = funcCardClick;
        UIEventListener.Get(objAlbum).onClick = funcAlbumClick;
        UIEventListener.Get(objOkBtn).onClick = funcOkBtn;
    }

    void SpeechPass(GameObject obj)
    {
        Managers.uiDialog.CompleteTalk();
    }

    void funcRankClick(GameObject obj)
    {
        objCursor.SetActive(false);

        objRank.SetActive(false);
        UIManager.Inst.ngEndingRank.onClose(null);

        Managers.uiDialog.NextData();
    }

    void funcOkBtn(GameObject obj)
    {
        objCursor.SetActive(false);
        objOkBtn.SetActive(false);
        NGMessageBox.Inst.TutorialBtnOk();

        Managers.uiDialog.NextData();
    }

    void funcResultClick(GameObject obj)
    {
        if (UIManager.Inst.ngStatusDetail.gameObject.activeSelf)
        {
            UIManager.Inst.ngStatusDetail.gameObject.SetActive(false);
            return;
        }
        UIManager.Inst.ngEndingRank.gameObject.SetActive(false);
        objCursor.SetActive(false);

        objResult.SetActive(false);
        UIManager.Inst.ngEndingResult.funcClose(null);

        // Lifts the tutorial panel 10000 depth units above the others; funcClosePetWnd takes the
        // same amount off, so the two handlers must run as a pair.
        UIManager.Inst.ngTutorial.GetComponent<UIPanel>().depth += 10000;
    }

    void funcCardClick(GameObject obj)
    {
        objCursor.SetActive(false);

        objCard.SetActive(false);
        UIManager.Inst.ngAlbum.OnClose();

        Managers.uiDialog.NextData();
    }

    void funcAlbumClick(GameObject obj)
    {
        objCursor.SetActive(false);

        objAlbum.SetActive(false);
        UIManager.Inst.ngAlbum.OnClose();
    }


    void funcHopeGuideClick(GameObject obj)
    {
        objCursor.SetActive(false);

        objHopeGuide.SetActive(false);
        UIManager.Inst.ngHopeGuide.OpenHopeGuide();

        Managers.uiDialog.NextData();
    }

    void funcEndingClick(GameObject obj)
    {
		objEnding.SetActive(false);
        objCursor.SetActive(false);

        // ending
        Managers.Packet.SendImeEnding();
        UIManager.Inst.ngHopeGuide.Show(false);

        Managers.uiDialog.NextData();
    }

    void funcPetClick(GameObject obj)
    {
        objPet.SetActive(false);
        objCursor.SetActive(false);

        UIManager.Inst.ngPetPanel.funcTutoEquipPet();

        Managers.uiDialog.NextData();
    }

    void funcClosePetWnd(GameObject obj)
    {
        UIManager.Inst.ngEventFade.SceneChangeStart();

        objClosePetWnd.SetActive(false);
        objCursor.SetActive(false);

        UIManager.Inst.ngPetPanel.funcClose(null);

        Managers.uiDialog.NextData();

        // Undoes the depth raise from funcResultClick.
        UIManager.Inst.ngTutorial.GetComponent<UIPanel>().depth -= 10000;
    }

    public void CursorMove(Vector3 vTo)
    {
        ColliderBGSet(true);

        TweenPosition move = objCursor.AddComponent<TweenPosition>();
        move.duration = 0.3f;
        move.from = Vector3.zero;
        move.to = new Vector3(vTo.x, vTo.y + vTo.z * NGTutorial.heightGap, 0);
        move.onFinished.Add(new EventDelegate(this, "funcCursorMoveEnd"));   
    }

    void ColliderBGSet(bool bEnable)
    {
        if (!bEnable)
        {
            if(SAClick != null)
            {
                Destroy(SAClick);
            }            
        }

        collider.enabled = bEnable;
        objCursor.SetActive(bEnable);
    }

    void funcCursorMoveEnd()
    {
        if (objCursor.GetComponent<TweenPosition>() != null)
        {
            Destroy(objCursor.GetComponent<TweenPosition>());
        }

        SAClick = clickSprite.GetComponent<UISpriteAnimation>();

        if (SAClick == null)
        {
            SAClick = clickSprite.AddComponent<UISpriteAnimation>();
        }

        SAClick.framesPerSecond = 5;
        SAClick.namePrefix = "Tutor_Hand";
        SAClick.loop = true;
    }

    /// <summary>
    /// Target saved by CursorMoveDelay for DelayMove to read when the timer fires.
    /// </summary>
    Vector3 vTempPos;
    public void CursorMoveDelay(Vector3 vTo, bool bCollider, float fTime)
    {
        vTempPos = vTo;

        if (!bCollider)
        {
            if (SAClick != null)
            {
                Destroy(SAClick);
            }
        }

        collider.enabled = bCollider;
        objCursor.SetActive(false);

        // Cancelling first means only the most recent delayed move runs if this is called again
        // before the timer fires.
        CancelInvoke("DelayMove");
        Invoke("DelayMove", fTime);
    }

    void DelayMove()
    {
        // Same tween as CursorMove, but the collider state chosen in CursorMoveDelay is kept.
        objCursor.SetActive(true);

        TweenPosition move = objCursor.AddComponent<TweenPosition>();
        move.duration = 0.3f;
        move.from = Vector3.zero;
        move.to = new Vector3(vTempPos.x, vTempPos.y + vTempPos.z * NGTutorial.heightGap, 0);
        move.onFinished.Add(new EventDelegate(this, "funcCursorMoveEnd"));  
    }
    #endregion
}

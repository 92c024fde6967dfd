/*
 * Shows a message popup with either an OK button or OK and Cancel buttons. ShowMessage shows the
 * panel, resets the layout and wires the buttons to handlers that hide the popup, call
 * onClickEvent with the pressed button and play a click sound. ShowQuitMessage wires the buttons
 * to quit handlers instead. Reset sets onClickEvent to null, so a caller must assign the callback
 * after calling ShowMessage.
 */
using UnityEngine;

public class NUIMessagePopup : NUIBase
{
	public enum BT
	{
		OK = 0x1,
		OKCANCEL
	}

	public GameObject prefab;
	public UILabel text;
	public UIButtonDelegate btOk;
	public UIButtonDelegate btCancel;
	Vector3 posOk;
	Vector3 posCancel;
	public Vector3 openPosition = Vector3.one;
    Vector3 local;
	public delegate void OnClickEvent(ClickedBtn click);
	public OnClickEvent onClickEvent;

    public override void Update()
    {
        base.Update();
    }

    public override void OnOpenEvent()
    {
        // Each time the popup opens, its panel is moved to local z -710.
        biPanel.transform.localPosition = new Vector3(0, 0, -710);
    }

	void OnOk(GameObject obj)
	{
		// The popup is hidden before the callback runs, so a ShowMessage called inside the
		// callback is not undone by this hide.
		Show(false);
		if (onClickEvent != null)
			onClickEvent(ClickedBtn.OK);

        ClaySoundManager.Inst.Play("click");
	}
	void OnCancel(GameObject obj)
	{
		Show(false);
		if (onClickEvent != null)
			onClickEvent(ClickedBtn.CANCEL);

        ClaySoundManager.Inst.Play("click");
	}
	void Reset(BT _bt)
	{
		onClickEvent = null;
		openPosition = Vector3.one;
		if (_bt == BT.OKCANCEL)
		{
			btOk.transform.localPosition = posOk;
			btCancel.transform.localPosition = posCancel;
			NGUITools.SetActive(btCancel.gameObject, true);
		}
		else
		{
			// With a single button, OK is centered on x and keeps its stored y and z.
			btOk.transform.localPosition = new Vector3(0, posOk.y, posOk.z);
			NGUITools.SetActive(btCancel.gameObject, false);
		}
	}
	public void ShowMessage(string message, float time, BT _bt, Vector3 panelPosition)
	{
		Show(true, time);
		Reset(_bt);
		// This is set after Reset because Reset sets openPosition back to Vector3.one.
		openPosition = panelPosition;
		btOk.SetInputDelegate(OnOk);
		btCancel.SetInputDelegate(OnCancel);
		text.text = message;
	}


	public void ShowMessage(string message, float time, BT _bt)
	{
		Show(true, time);
		Reset(_bt);
		btOk.SetInputDelegate(OnOk);
		btCancel.SetInputDelegate(OnCancel);
		text.text = message;
	}

    public void ShowQuitMessage(string message, float time, BT _bt)
    {
        Show(true, time);
        Reset(_bt);
        btOk.SetInputDelegate(OnQuitOk);
        btCancel.SetInputDelegate(OnQuitCancel);
        text.text = message;
    }

    void OnQuitOk(GameObject obj)
    {
        // On Android and iOS the socket is released and then the process is killed. Other
        // platforms call Application.Quit.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Managers.Packet.SocketRelese();
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
        else
        {
            Application.Quit();
        }
    }

    void OnQuitCancel(GameObject obj)
    {
        Show(false);
    }
}

/*
 * Shows the first connect panel while the packet manager flags a disconnect; a background click
 * hides it, clears the flag and reconnects. Each frame, pending responses or a reconnect advance
 * the delay timers; otherwise they reset.
 */
using UnityEngine;

public class NGConnect : MonoBehaviour {

	public GameObject objBGClick;
	public UILabel labelText;
	public UISprite sprite;
	public GameObject [] objConnectPanel = new GameObject[2];

	void Awake() {
		UIEventListener.Get(objBGClick).onClick = OnBgClick;
	}

	void OnBgClick(GameObject obj)
	{
		objConnectPanel[0].SetActive(false);
		Managers.Packet.IsDisConnect = false;

		Managers.Packet.reConnect();
		// Flags a battle reconnect only if not already flagged and a GameBattle object exists.
		if(!	Managers.Packet.IsRCBattle)
		if(GameObject.Find("GameBattle")!= null)
		{
			Managers.Packet.IsRCBattle = true;
		}
	}

	void Update () {
		if(Managers.Packet.IsDisConnect)
		{
			objConnectPanel[0].SetActive(true);
		}
		else if(!Managers.Packet.reqPck.IsResponsePckEmpty() || Managers.Packet.IsReConnect)
		{
			// Responses are checked only outside a reconnect and while the socket check time is
			// zero.
			if(Managers.Packet.IsReConnect == false && Managers.Packet.fSocketCheckTime == 0.0f)
			{
				Managers.Packet.reqPck.CheckResponsePck(Time.deltaTime);
			}
			Managers.Packet.reqPck.PckDelayAddTime(Time.deltaTime);
		}
		else
		{
			Managers.Packet.reqPck.InitDelayTime();
		}
	}
}

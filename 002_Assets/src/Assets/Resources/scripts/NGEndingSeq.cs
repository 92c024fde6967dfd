/*
 * Runs the ending screen: a message window fades out, then an ending button appears. Clicking the
 * button starts the ending, unless the pet inventory holds more items than its slot limit.
 */
using UnityEngine;

public class NGEndingSeq : MonoBehaviour
{
	public GameObject MessageWnd;
	public GameObject EndingButton;
	
	void Awake()
	{
		MessageWnd.SetActive(true);
		EndingButton.SetActive(false);
		
		TweenAlpha[] tw = MessageWnd.GetComponentsInChildren<TweenAlpha>(true);
		// Each tween waits three seconds, fades from opaque to clear over one second, and then
		// calls MessageEnd. Clearing onFinished first leaves MessageEnd as its only handler.
		foreach (TweenAlpha a in tw)
		{
			a.ResetToBeginning();
			a.enabled = true;
			a.from = 1.0f;
			a.to = 0.0f;
			a.delay = 3.0f;
			a.duration = 1.0f;
			a.onFinished.Clear();
			a.onFinished.Add(new EventDelegate(MessageEnd));
		}
		
		UIEventListener.Get(EndingButton).onClick = EndingClick;
	}
	
	public void MessageEnd()
	{
		MessageWnd.SetActive(false);
		EndingButton.SetActive(true);
	}
	
	public void EndingReady()
	{
		gameObject.SetActive(true);
	}
	
	private void EndingClick(GameObject obj)
	{
		if(EntityMgr.Instance.playerInventory.PetItemList.Count > Managers.FamilyData.maxPetInvenSlot)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get (1224), NGMessageBox.eMessageBoxType.okey, null);
		}
		else
		{
			Managers.Packet.sendTempEnding_Start();
			
			gameObject.SetActive(false);
		}
	}
	
	public bool IsShowEndingButton()
	{
		if(gameObject.activeSelf)
		{
			if(EndingButton.activeSelf)
				return true;
		}
		
		return false;
	}
}

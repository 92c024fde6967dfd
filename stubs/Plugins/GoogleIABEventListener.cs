// Stand-in for the Prime31 Google in-app billing plug-in (Android): its event listener, a MonoBehaviour that listens to
// GoogleIABManager's billing events while enabled and reports each one.
using UnityEngine;

public class GoogleIABEventListener : MonoBehaviour
{
	void OnEnable()
	{
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
	}

	void OnDisable()
	{
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
	}

	void purchaseSucceededEvent(GooglePurchase purchase) { Debug.Log("purchaseSucceededEvent: " + purchase); }

	void purchaseFailedEvent(string error, int response) { Debug.Log("purchaseFailedEvent: " + error + " (" + response + ")"); }
}

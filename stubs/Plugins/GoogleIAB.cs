// Stand-in for the Prime31 Google in-app billing plug-in (Android): GoogleIAB starts a purchase and GoogleIABManager
// raises its result on the next frame, as the plug-in's Java side does through its manager object. There is no store
// here: every purchase answers unpaid (cancelled by the user) unless a test's own call sets testPurchaseSucceeds.
using System;
using System.Threading;
using UnityEngine;
using Frankfort.Threading.Platform;

public static class GoogleIAB
{
	// Set only by a test that checks the paid path; the game and the player never set it.
	public static bool testPurchaseSucceeds;
	static int s_orders;

	public static void purchaseProduct(string sku)
	{
		bool paid = testPurchaseSucceeds;
		MainThreadDispatcher.Post(delegate
		{
			if (paid)
				GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase
				{
					productId = sku,
					orderId = "GPA.0000-" + Interlocked.Increment(ref s_orders).ToString("0000"),
					purchaseToken = Guid.NewGuid().ToString("N"),
					purchaseState = GooglePurchase.GooglePurchaseState.Purchased
				});
			else
				GoogleIABManager.RaisePurchaseFailed("User canceled. (response: 1:User Canceled)", GoogleIABManager.BILLING_RESPONSE_RESULT_USER_CANCELED);
		});
	}
}

public static class GoogleIABManager
{
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;

	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
	internal static void RaisePurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
}

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }

	public string productId;
	public string orderId;
	public string purchaseToken;
	public GooglePurchaseState purchaseState;

	public override string ToString() { return string.Format("<GooglePurchase> ID: {0}, orderId: {1}, state: {2}", productId, orderId, purchaseState); }
}

/*
 * Runs the marketing event panels one after another. SetState asks the panel for a state to show
 * itself. When the panel declines, Next hides it and steps to the following state, so one SetState
 * call can skip through several panels. States Attendance through SalesPromotion are stepped
 * through in enum order. Once the state passes SalesPromotion, or bForce is set, the whole event
 * window closes. Panels that wait for the player call Next themselves from Update.
 */
using UnityEngine;

public class NGMarketingEvent : MonoBehaviour
{
	public enum MarketingEventState
	{
		Attendance = 0,
		FriendInvite,
		Review,
		Ending,
		SalesPromotion,
		Facebook,
		End
	}
	/// <summary>
	/// Current step. Next uses its integer value to drive the sequence, so reordering the enum
	/// changes the order in which panels appear.
	/// </summary>
	[HideInInspector]
	public MarketingEventState state = MarketingEventState.Attendance;
	
	public static bool isLoading;
	/// <summary>
	/// Static, so Show(bool) opens the window only once until this is set back to true.
	/// </summary>
	public static bool eventFirst = true;
	
	public MEventAttendance eventAttendance;
	public MEventPathImage eventPathImage;
	public MEventFriendInvite eventFriendInvite;
	public MEventEnding eventEnding;
	public MEventReview eventReview;
	public MEventSalesPromotion eventSalesPromotion;
	public MEventFacebook eventFacebook;
	
	public bool bForce = false;
	
	/// <summary>
	/// Starts with every panel hidden so that only the one chosen by SetState or Show(state)
	/// becomes visible. eventPathImage is only hidden here, and no state drives it.
	/// </summary>
	void Awake()
	{
		eventAttendance.gameObject.SetActive(false);
		eventEnding.gameObject.SetActive(false);
		eventFacebook.gameObject.SetActive(false);
		eventFriendInvite.gameObject.SetActive(false);
		eventPathImage.gameObject.SetActive(false);
		eventReview.gameObject.SetActive(false);
		eventSalesPromotion.gameObject.SetActive(false);
	}
	
	void Update()
	{
		// While the state is Attendance and its panel is hidden, this retries SetState every
		// frame. Once Attendance declines, Next moves the state on and this check stops firing.
		if(state == MarketingEventState.Attendance && !eventAttendance.gameObject.activeSelf)
		{
			SetState(state);
		}
	}
	
	public void Show(bool bShow)
	{
		// Does nothing if the window is already in the requested state. A show request after
		// eventFirst has been cleared falls to the else branch and keeps the window hidden.
		if(gameObject.activeSelf == bShow)
			return;
		
		if(bShow && eventFirst)
		{
			eventFirst = false;
			gameObject.SetActive(true);
			UIManager.Inst.ShowUI(UIManager.NGType.MarketingEvent, true);
		}
		else
		{
			gameObject.SetActive(false);
			UIManager.Inst.ShowUI(UIManager.NGType.MarketingEvent, false);
		}
	}
		
	public void Show(MarketingEventState state)
	{
		this.gameObject.SetActive(true);
		UIManager.Inst.ShowUI(UIManager.NGType.MarketingEvent, true);
		
		this.state = state;
		
		// Activates only the chosen panel's GameObject. Unlike SetState, it does not call that
		// panel's Show, so no contents are filled in and eventFirst is not cleared.
		switch(this.state)
		{
		case MarketingEventState.Attendance:
			eventAttendance.gameObject.SetActive(true);
			break;
		case MarketingEventState.FriendInvite:
			eventFriendInvite.gameObject.SetActive(true);
			break;	
		case MarketingEventState.Ending:
			eventEnding.gameObject.SetActive(true);
			break;			
		case MarketingEventState.Review:
			eventReview.gameObject.SetActive(true);
			break;		
		case MarketingEventState.SalesPromotion:
			eventSalesPromotion.gameObject.SetActive(true);
			break;
		case MarketingEventState.Facebook:
			eventFacebook.gameObject.SetActive(true);
			break;	
		}
		
	}
	
	public void Next()
	{
		switch(this.state)
		{
		case MarketingEventState.Attendance:
			bool paramVal = eventAttendance.Show(false);
			break;
		case MarketingEventState.FriendInvite:
			bool paramVal_ = eventFriendInvite.Show(false);
			break;	
		case MarketingEventState.Ending:
			eventEnding.Show(false);
			break;
		case MarketingEventState.Review:
			bool paramVal__ = eventReview.Show(false);
			break;		
		case MarketingEventState.SalesPromotion:
			bool paramVal___ = eventSalesPromotion.Show(false);
			break;
		case MarketingEventState.Facebook:
			bool paramVal____ = eventFacebook.Show(false);
			break;	
		}
		
		// bForce skips the remaining panels: the state becomes End (6), the increment below gives
		// 7, and the window closes.
		if(bForce)
		{
			bForce = false;
			this.state = MarketingEventState.End;
		}
		
		// Only states below 5 run. After SalesPromotion (4), the state becomes Facebook (5) and
		// the window closes without showing it.
		if((int)++this.state < 5)
		{
			SetState(this.state);
		}
		else
		{
			Show(false);
		}
	}
	
	public void SetState(MarketingEventState state)
	{
		this.state = state;
		bool isChecked = false;
		switch(state)
		{
		case MarketingEventState.Attendance:
			isChecked = eventAttendance.Show(true);
			break;
		case MarketingEventState.FriendInvite:
			isChecked = eventFriendInvite.Show(true);
			break;	
		case MarketingEventState.Ending:
			isChecked = eventEnding.Show(true);
			break;			
		case MarketingEventState.Review:
			isChecked = eventReview.Show(true);
			break;		
		case MarketingEventState.SalesPromotion:
			isChecked = eventSalesPromotion.Show(true);
			break;
		case MarketingEventState.Facebook:
			isChecked = eventFacebook.Show(true);
			break;
		}

		// Next and SetState call each other until a panel accepts or the states run out. Each step
		// moves the state forward, so the chain makes at most one call per state.
		if(false == isChecked)
		{
			Next();
		}
	}

}

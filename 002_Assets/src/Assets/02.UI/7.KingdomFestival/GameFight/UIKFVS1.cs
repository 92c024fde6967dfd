/*
 * Runs the pre-fight screen for the Kingdom Festival versus mode. Opening it makes FriendFeature
 * the handler for friend-feature replies. It also makes sure a ranking entry is selected, using
 * the top of the sort list when nothing is selected or the player's own entry is. The battle
 * button is then disabled. FriendFeature keeps only a reply that matches the current selection and
 * fills in the labels. Update turns the button back on once the character model reports Idle or
 * Playing, or after a 3-second timeout. OnFight passes the stored reply to uiVs2 and hides this
 * screen and the ranking.
 */
using UnityEngine;

public class UIKFVS1 : NUIBase
{		
	public	UIButton 				bt_Battle;
	public	UILabel					txt_Score;
	public	UILabel					txt_Name;
	public	CharacterCustomizingEx	characterCustomizingEx;
	public	Camera					friendCamera;
	public	UIKFRanking				uiRanking;
	public	UIKFVS2					uiVs2;
	public	NUIMessagePopup			nuiMessagePopup;

	private bool					bWaitFriendFeature;
	private float					fTime_FriendFeature;
	private revPck_KFFriendFeature	recvData;
	private KFScoreItem				selectItem;
	private bool					bWaitCharacterCompleteLoad;

	/// <summary>
	/// Z offset applied to this panel in Start.
	/// </summary>
	private float zSort = -110f;


	public override void Start ()
	{
		base.Start ();
		EventDelegate.Set( bt_Battle.onClick, OnFight);
		Show( false);
		this.transform.localPosition = new Vector3( 0f , 0f , zSort);
	}
	public override void Update ()
	{
		// While waiting, the button comes back on its own after 3 seconds even if no reply or
		// model arrives.
		if( bWaitFriendFeature)
		{
			fTime_FriendFeature -= Time.deltaTime;
			if( fTime_FriendFeature < 0f)
				SetButton( true);
		}
		// Set only by FriendFeature, so this check starts only after a reply has been handled.
		if( bWaitCharacterCompleteLoad)
		{
			if( characterCustomizingEx.play == CharacterCustomizingEx.ePlay.Idle
			 || characterCustomizingEx.play == CharacterCustomizingEx.ePlay.Playing)
			{
				bWaitCharacterCompleteLoad = false;
				// Enables the button only if the timeout has not already done so.
				if( bWaitFriendFeature)
					SetButton( true);
			}
		}
	}

	override public void OnOpenEvent()
	{
		Managers.kingdomFestival.OnRecv_GameFriendFeature = FriendFeature;
		// The player's own entry cannot be fought, so it is cleared first and the branch below
		// then picks a new selection.
		if( uiRanking.select != null)
		if( uiRanking.select.bMyGirl)
		{
			uiRanking.OnSelectItem( null);
		}

		if( uiRanking.select == null)
		{
			// 랭킹 1등을 선택
			uiRanking.OnSelectItem( uiRanking.sorterSesese.GetSortList()[0].gameObject );
			uiRanking.sorterSesese.cameraMove.TopOn( new Vector3( 0f, 0f, 0f));

			SetButton( false);
		}
		else
		{
			PacketHandler.Instance.send_KFFriendFeature( uiRanking.select.friendData.szUserID, uiRanking.select.txtCharacterName.text);
			SetButton( false);
		}
		characterCustomizingEx.ClearCharacter();
		characterCustomizingEx.bMoveCamera = false;
		characterCustomizingEx.friendCamera.gameObject.SetActive( false);
		characterCustomizingEx.friendCamera = this.friendCamera;

		recvData = null;
		txt_Score.text = string.Empty;
		txt_Name.text = string.Empty;
		// Reset last, so a model-load wait left over from an earlier opening cannot enable the
		// button.
		bWaitCharacterCompleteLoad = false;
	}

	/// <summary>
	/// Passing false starts a 3-second wait with the button disabled. Passing true ends the wait
	/// and enables the button.
	/// </summary>
	public void SetButton( bool bEnable)
	{
		if( bEnable)
		{
			bWaitFriendFeature = false;
			fTime_FriendFeature = 0f;
			bt_Battle.isEnabled = true;
		}
		else
		{
			bWaitFriendFeature = true;
			fTime_FriendFeature = 3f;
			bt_Battle.isEnabled = false;
		}
	}

	public void FriendFeature( revPck_KFFriendFeature recv)
	{
		if( uiRanking.select == null)
			return;

		// For the player's own entry, the labels are filled but recvData stays null, so OnFight
		// shows a popup before it would use recvData.
		if( uiRanking.select.friendData.szUserID == Managers.FamilyData.Userid)
		{
			recvData = null;
			selectItem = uiRanking.select;
			txt_Score.text = selectItem.friendData.GetKFScore( eKFGameType.SeSeSe).ToString();
			txt_Name.text = selectItem.GetFamilyName();
			characterCustomizingEx.friendCamera.gameObject.SetActive( true);
		}
		else
		{
			// Replies for a player who is no longer selected are dropped and the labels are
			// cleared.
			if( recv != null && recv.strAccount == uiRanking.select.friendData.szUserID)
			{
				recvData = recv;
				selectItem = uiRanking.select;
				txt_Score.text = selectItem.friendData.GetKFScore( eKFGameType.SeSeSe).ToString();
				txt_Name.text = selectItem.GetFamilyName();
				characterCustomizingEx.friendCamera.gameObject.SetActive( true);
			}
			else
			{
				recvData = null;
				selectItem = null;
				txt_Score.text = string.Empty;
				txt_Name.text = string.Empty;
				friendCamera.gameObject.SetActive( false);
			}
		}

		bWaitCharacterCompleteLoad = true;
	}


	void OnFight()
	{
		ClaySoundManager.Inst.Play( "click");
		if( uiRanking.select == null)
		{
			nuiMessagePopup.ShowMessage( "플레이어를 선택해주세요", 0f, NUIMessagePopup.BT.OK);
			return;
		}
		if( uiRanking.select.friendData.szUserID == Managers.FamilyData.Userid)
		{
			nuiMessagePopup.ShowMessage( "다른 플레이어를 선택해주세요", 0f, NUIMessagePopup.BT.OK);
			return;
		}
		// With no matching reply, the click does nothing more.
		if( recvData != null)
		{
			characterCustomizingEx.friendCamera.gameObject.SetActive( false);
			uiRanking.Show( false);
			uiVs2.SetUserInfo( recvData, uiRanking.select);
			uiVs2.Show( true);
			Show( false);
		}
	}
}

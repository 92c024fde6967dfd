/*
 * Shows a guest book for either the player's own room or a friend's room. InitGuestBook picks the
 * data source and sets the static isMyGuestBook flag, then requests a first page of visit texts
 * when a refresh is due and redraws all sections through UpdateGuestBook. Further pages are
 * requested by RegVisitTextList, which continues from dwEndItemID, when a drag ends near the
 * bottom. UpdateVisitText rebuilds one item widget per cached text. Notices and texts are cut to a
 * width limit before they are sent.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGGuestBook : MonoBehaviour
{
	public enum eUpdateType
	{
		eAll = 0,
		eFamilyInfo,
		eVisitCount,
		eNotice,
		eVisitText
	}

	public static bool isLoading = false;

	public static bool isMyGuestBook = false;
	public UIEventListener listenerClose;
	public UIEventListener listenerWasteBasket;
	public UIEventListener listenerNotice;

	public	UITexture		texHomeImage;
	public	UISprite		sprHomeGender;
	public	UILabel			labelFamilyName;

	public	UIInput			inputNotice;
	public	UIInput			inputText;
	public	UILabel			labelTextInput;
	public	UILabel			labelTextNotice;
	public UILabel labelTitleToday;
	public UILabel labelToday;
	public UILabel labelTitleFriend;
	public UILabel labelFriend;
	public UILabel labelTitleTotal;
	public UILabel labelTotal;

	public UIScrollView dragVisitText;
	public GameObject visitTextItemObj;
	public UIGrid visitTextGrid;
	
	/// <summary>
	/// Deadline in DateTime ticks for refetching the own guest book; starting at 0 makes the first
	/// open always refresh.
	/// </summary>
	long lAccTickTime = 0;		// ł»qqąę¸íÇÔ Tick Time
	
	/// <summary>
	/// visitTextCount is also the page size of each request and the minimum item count before drag
	/// paging starts.
	/// </summary>
	int visitTextReqGab = 5;	// Ćä˝ş ·čżˇĽ­ żäĂ»ÇĎ´Â ŔÎµ¦˝ş ąüŔ§		- ŔüĂĽ ŔüĽŰ ÄĐĹÍ ĽöŔÇ 1/2 (20)
	int visitTextCount = 10;	// Ćä˝ş ·čżˇĽ­ żäĂ»ÇĎ´Â ĹÇ˝şĆ®ŔÇ °łĽö				- ŔüĂĽ ŔüĽŰ ÄĐĹÍ ĽöŔÇ 1/4  (10)
	int visitTextCountAll;		// Ćä˝ş ·čżˇĽ­ ŔüĂĽżäĂ»ÇĎ´Â ŔÎµ¦˝číÚąü : Managers.FriendRoomData.data.dwTotalVisitTextCount
	int visitTextStart = 30;	// ĂË±â°Ş(ĆÄłŞŔĚ¸Ç)
	int visitTextHeight = 120;	// Ćä˝şÇ×¸ńŔÇ łôŔĚ
	
	/// <summary>
	/// Id of the last item built by UpdateVisitText, sent as the point the next page continues
	/// from; reset to 0 before a fresh first request.
	/// </summary>
	int dwEndItemID;
	byte byScrollDir;			// µÇľîµéŔ¸´Â°ÇÁö ąŔľîŔÍŔ¸´Â°ÇÁö ĹëŔĎ...Ŕç»ç¿ë ż©şÎ ľî˛˛µç...

	public bool bNew = false;
	//-------------------------------------------
	Dictionary<int, PckGuestBookText>	dicGuestBookTextData = null;
	/// <summary>
	/// Live item widgets keyed by text id; its Count is used as the number of texts already loaded.
	/// </summary>
	Dictionary<int, VisitTextItem>		dicVisitTextAll = new Dictionary<int, VisitTextItem>();
	public BoxCollider					boxCollider;
	string	szTargetUserID = string.Empty;	// ł»°ř˝ş old
	/// <summary>
	/// Width limits in label units that EndTextCheck applies before a notice or text is sent.
	/// </summary>
	float	fLimitNoticeWidth = 780;
	float	fLimitTextWidth = 1460;

	string	szCurNotice = string.Empty;
	/// <summary>
	/// Seconds between own-book refetches; 600 s is 6,000,000,000 ticks at 10,000,000 ticks per
	/// second.
	/// </summary>
	int		MyGuestBookRenewTime = 600;					// ł» ¸đ·Ď °»˝Ĺ ˝Ă°Ł
	public void Awake()
	{
		dragVisitText.contentPivot = UIWidget.Pivot.Top;
		
		listenerClose.onClick = OnClickCloseGB;
		listenerWasteBasket.onClick = OnClickWasteBasket;
		listenerNotice.onClick = OnClickNotice;
		
		dragVisitText.onDragFinished = OnDragFinishedVisitText;
		
		lAccTickTime = 0;
		// Starts hidden; Show(true) is the entry point that builds the content.
		this.gameObject.SetActive( false );
	}
	
	public void Show( bool bShow )
	{
		if( bShow )
		{
			InitGuestBook();
			this.gameObject.SetActive( true );
		}
		else
		{
			// Only for the own book, the current total text count is stored as the last seen count
			// and the new flag is cleared.
			if( Managers.FriendRoomData.bIsFrienRoom == false )
			{
				bNew = false;
				PlayerPrefs.SetInt("PMMGuestBook_lastCount", Managers.FamilyData.dwTotalVisitTextCount );
			}
			CloseGuestBook();
			this.gameObject.SetActive( false );
		}
		
		UIManager.Inst.ShowUI( UIManager.NGType.GuestBook, bShow );
	}
	
	public void CloseGuestBook()
	{
		if( dicVisitTextAll.Count > 0 )
		{
			visitTextGrid.repositionNow = true;
			dragVisitText.ResetPosition();
			foreach( KeyValuePair<int, VisitTextItem>	kvp in dicVisitTextAll )
			{
				Destroy( kvp.Value.gameObject );
			}
			dicVisitTextAll.Clear();
		}
	}
	
	public void InitGuestBook()
	{
		// 1. Ä«ĆŽÇĎ´Â°ÍŔçż¬, 2. ĆäŔĚ˝şşÎĹÍ?...
		if( Managers.FriendRoomData.bIsFrienRoom )
		{
			// Ŕ˛ ŔüĂĽĹëŔü°úÁ¤żˇĽ­ żŞ°ć·Î °č»ę Ăł¸®µµ ľČ´çŔ¨ľî¶˛°Ĺ...

			isMyGuestBook = false;
			szTargetUserID = Managers.FriendRoomData.szUserSid;
			dicGuestBookTextData = Managers.FriendRoomData.dicGuestBookTextData;

			// A friend's book is refetched only while the first-open flag is set, and the flag is
			// cleared so later opens reuse the loaded texts.
			if( Managers.FriendRoomData.bGuestBookFirstOpen == true )
			{	// Ä«ĆŽ ´ŮŔ˝ ŔĺşÎ ĹÇŔĚ¸é Ŕç˝ÇÇŕ
				Managers.FriendRoomData.bGuestBookFirstOpen = false;
				Managers.FriendRoomData.dicGuestBookTextData.Clear();
				dwEndItemID = 0;
				RegVisitTextList();
				listenerWasteBasket.gameObject.SetActive( isMyGuestBook );
			}
		}
		else
		{
			isMyGuestBook = true;
			szTargetUserID = Managers.FriendsData.myData.szUserID;
			dicGuestBookTextData = Managers.FamilyData.dicGuestBookTextData;
			
			// The own book is refetched at most once per MyGuestBookRenewTime; in between,
			// reopening redraws from the cached texts.
			if( System.DateTime.Now.Ticks > lAccTickTime )
			{// 10şĐ(µđąö±Ő 5ĂĘ)ľż °»˝Ĺ
				lAccTickTime = System.DateTime.Now.Ticks + ( (long)MyGuestBookRenewTime * 10000000 );
				Managers.FamilyData.dicGuestBookTextData.Clear();
				dwEndItemID = 0;
				RegVisitTextList();
				listenerWasteBasket.gameObject.SetActive( isMyGuestBook );
			}
		}
		
		// Runs even when no request was sent, drawing whatever the chosen dictionary already
		// holds.
		UpdateGuestBook(eUpdateType.eAll);
	}

	//................................................................................
	public void GetVisitTextCountAll()
	{
		if( Managers.FriendRoomData.bIsFrienRoom )
		{
			visitTextCountAll = Managers.FriendRoomData.data.dwTotalVisitTextCount;
		}
		else
		{
			visitTextCountAll = Managers.FamilyData.dwTotalVisitTextCount;
		}
	}
	
	/// <summary>
	/// Writes the new total to whichever room is shown, then refreshes the cached
	/// visitTextCountAll.
	/// </summary>
	public void UpdateVisitTextCountAll( int dwCount )
	{
		// ŔÚ±âµżł×Á¤ş¸ °»˝Ĺ ˝Ă¶§(ł»±âČ­, żř°ř±Ć˝şĆäŔĚÁö)
		if( Managers.FriendRoomData.bIsFrienRoom )	// ł»°ř˝ş
		{
			Managers.FriendRoomData.data.dwTotalVisitTextCount = dwCount;
		}
		else
		{
			Managers.FamilyData.dwTotalVisitTextCount = dwCount;		// ł»°ř˝ş¶óµµ °ČŔ¸˝Ă´Ů°í ÇĎłŞ..;;
		}
		GetVisitTextCountAll();
	}
	
	public void RegVisitTextList()
	{
		// visit text°»˝Ĺ°í°Ç.. Ăâ·ÂŔÚ¸®..
		// ŔŔ·Ůżˇ¼­ ŔŻą«żÜ ÁÖ˛Ů.. >.<;;
		
		int count = 0;
		
		GetVisitTextCountAll();

		// Asks for at most visitTextCount texts and only while fewer are loaded than exist: a
		// total of 23 with 20 loaded asks for 3, a total of 40 asks for 10, and a total of 20
		// sends nothing.
		if( visitTextCountAll > dicVisitTextAll.Count )
		{
			if (visitTextCountAll >= (dicVisitTextAll.Count + visitTextCount))
			{
				count = visitTextCount;
			}
			else
			{
				count = visitTextCountAll - dicVisitTextAll.Count;
			}
			
			sendPck_GuestBookTextList sendPck = new sendPck_GuestBookTextList();
			sendPck.byTargetAccountLen = (byte)Managers.StrLength(szTargetUserID);
			sendPck.szTargetAccount = szTargetUserID;
			sendPck.dwTotalCount = visitTextCountAll;
			sendPck.byCount = (byte)count;
			sendPck.dwID = dwEndItemID;
			sendPck.byType = byScrollDir;
			
			Managers.Packet.SendGuestBookTextList( sendPck );
		}
	}
	
	private void OnDragFinishedVisitText()
	{
		// 80°łżĂ·ÁżŔ¸é 70łŞ°Ě ´ő żë Áď ¶§¸¶´Ů żäĂ»Ăł¸®ÇĎµµ·Ď
		if (dicVisitTextAll.Count < visitTextCount)
		{
			// With fewer than one page loaded there is nothing further to page in.
			return;
		}

		// With 20 items loaded the threshold is (20-5)*120+30 = 1830, so the next page is
		// requested once the scroll view's y passes 1830-400 = 1430.
		int i = (dicVisitTextAll.Count - visitTextReqGab) * visitTextHeight + visitTextStart;

		if (dragVisitText.transform.position.y > (i - 400))
		{
			RegVisitTextList();
		}
		
	}
	// ąćŔĎ±â
	static System.Action<NGMessageBox.eMessageBoxType> rs;

	void OnClickCloseGB(GameObject o)
	{
		Show( false );
		UIManager.Inst.ShowUI( UIManager.NGType.GuestBook, false );
	}

	void OnClickWasteBasket(GameObject o)
	{
		if (Managers.Audio != null) Managers.Audio.PushButtonSnd();
		
		// rs caches the delegate, so the same instance is passed on each click.
		NGMessageBox.Inst.Open( string.Empty, StringDefine.Get( 20065 ), NGMessageBox.eMessageBoxType.okeycancel, rs ?? (rs = OnConfirmDeleteAll ) );
	}
	
	
	void OnClickNotice(GameObject o)
	{
		// Copies the current notice into the input so editing starts from the shown text.
		inputNotice.value = szCurNotice;
	}
	
	//ÇÁ¸®Ć®Ĺ©±â Ă¤Ĺ© 800 ·é 1460
	void EndTextCheck(UILabel ui, string szText, float fLimitWidth)
	{
		// Adds one character at a time until the label exceeds fLimitWidth. The character that
		// crosses the limit stays in, so the result can run one character over. An empty szText
		// leaves the label empty.
		ui.text = string.Empty;
		for (int i = 0; i < szText.Length; i++)
		{
			ui.text += szText[i];
			if (ui.localSize.x > fLimitWidth)
			{
				break;
			}
		}
	}

	public void OnSubmitNotice()
	{
		string createMessage = NGUITools.StripSymbols(inputNotice.value);
		if (string.IsNullOrEmpty(createMessage))
		{
			return;
		}

		EndTextCheck(labelTextNotice, createMessage, fLimitNoticeWidth);
		
		// Sends the trimmed label text, not the raw input.
		Managers.Packet.SendGuestBookNoticeWrite( labelTextNotice.text );

		inputNotice.value = "";
		inputNotice.selected = false;
	}

	public void OnSubmitText()
	{
		string createMessage = NGUITools.StripSymbols(inputText.value);
		// An empty message on a friend's book sends a formatted default greeting with the friend's
		// family name and the player's name; on the own book nothing is sent.
		if (string.IsNullOrEmpty(createMessage))
		{
			if( isMyGuestBook == false )
			{
				createMessage = string.Format( StringDefine.Get( 20064 ), Managers.FriendRoomData.szFamilyName, Managers.FamilyData.szName );
				Managers.Packet.SendGuestBookTextWrite( szTargetUserID, createMessage );
				inputText.value = "";
				inputText.selected = false;
			}
			return;
		}

		EndTextCheck(labelTextInput, createMessage, fLimitTextWidth);

		Managers.Packet.SendGuestBookTextWrite( szTargetUserID, labelTextInput.text );
		
		inputText.value = "";
		inputText.selected = false;
	}

	//żř°ř±Ć˝ş / ł»±âČ­ °ř˝ş¸íŔ¸·Î ´ŮŔ˝ą˙ ÁÖĽ®żą˝Ă [ł»±âČ­ : ł» ˝şĹ©¸° żŔ˝ÇşĐĂĽ] [żř°ř±Ć˝ş : ł» °ř˝şżěÄˇ ÇŘ˝ÇşĐĂĽ]
	public void UpdateGuestBook( eUpdateType type )
	{
		switch( type )
		{
		case eUpdateType.eAll:
			{
				UpdateNotice();
				UpdateFamilyInfo();
				UpdateVisitCount();
				UpdateVisitText();
			}
			break;
		case eUpdateType.eFamilyInfo:
			{
				UpdateFamilyInfo();
			}
			break;
		case eUpdateType.eVisitCount:
			{
				UpdateVisitCount();
			}
			break;
		case eUpdateType.eNotice:
			{
				UpdateNotice();
			}
			break;
		case eUpdateType.eVisitText:
			{
				UpdateVisitText();
			}
			break;
		}
	}

	void UpdateFamilyInfo()
	{
		if( isMyGuestBook )
		{
			labelFamilyName.text = Managers.FriendsData.myData.familyName;
			// bySex picks the icon with two digits, so 1 gives MUI_rankfriend01.
			sprHomeGender.spriteName = string.Format( "MUI_rankfriend{0:D2}", (int)Managers.FriendsData.myData.bySex );
            texHomeImage.mainTexture = KakaoManager.Instance.GetProfileImg( szTargetUserID );

            return;
		}
		
		labelFamilyName.text = Managers.FriendRoomData.szFamilyName;
		sprHomeGender.spriteName = string.Format( "MUI_rankfriend{0:D2}", (int)Managers.FriendRoomData.data.bySex );

		// The friend's picture falls back in order: the cached profile image, then the emblem icon
		// loaded from an asset bundle, then a placeholder that the callback replaces if the
		// fetched image is non-null.
		if (KakaoManager.Instance.dicProfileImg.ContainsKey(szTargetUserID))
		{
			texHomeImage.mainTexture = KakaoManager.Instance.GetProfileImg(szTargetUserID);
		}
		else
		{
			GameTableStruct.PREFER_TABLE table = null;
			if( Managers.table.m_tbl_Prefer.TryGetValue( (int)Managers.FriendRoomData.data.byEmblem, out table ) )
			{
				AssetBundleManager.ObjectLoader.LoadObject(table.szIcon + "_png", OnLoadCompletedPromotion, table.dwIndex);
			}
			else
			{
				texHomeImage.mainTexture = KakaoManager.Instance.tempImg;
				KakaoManager.Instance.GetProfileImg(szTargetUserID, ((param) =>
				{
					Texture2D texture2D = KakaoManager.Instance.GetProfileImg(param);
					if (texture2D != null)
					{
						texHomeImage.mainTexture = texture2D;
					}
				}));
			}
		}
	}
	
	/// <summary>
	/// param1 is the loaded object; anything that is not a Texture falls back to the placeholder.
	/// </summary>
	void OnLoadCompletedPromotion( object param1, object param2 )
	{
		Texture tex = param1 as Texture;
		if( tex != null )
		{
			texHomeImage.mainTexture = tex;
		}
		else
		{
			texHomeImage.mainTexture = KakaoManager.Instance.tempImg;
		}
	}

	void UpdateVisitCount()
	{
		if( isMyGuestBook )
		{
			labelToday.text = Managers.FamilyData.dwTodayVisitGuestCount.ToString();
			labelFriend.text = Managers.FamilyData.dwTodayVisitFriendCount.ToString();
			labelTotal.text = Managers.FamilyData.dwTotalVisitCount.ToString();
		}
		else
		{
			labelToday.text = Managers.FriendRoomData.data.dwTodayVisitGuest.ToString();
			labelFriend.text = Managers.FriendRoomData.data.dwTodayVisitFriend.ToString();
			labelTotal.text = Managers.FriendRoomData.data.dwTotalVisit.ToString();
		}
	}

	void UpdateNotice()
	{
		if( isMyGuestBook )
		{
			labelTextNotice.text = Managers.FamilyData.szGuestBookNotice;
			// Only the own book keeps a trigger collider on the notice input, 900 by 74 and
			// centred 450 to the right, so it can be clicked to edit; a friend's book has it
			// removed.
			boxCollider = inputNotice.gameObject.GetComponent<BoxCollider>();
			if( boxCollider == null )
			{
				boxCollider = inputNotice.gameObject.AddComponent<BoxCollider>();
				boxCollider.isTrigger = true;
				boxCollider.center = new Vector3(450f, 0f, 0f);
				boxCollider.size = new Vector3(900f, 74f, 0f);
			}
		}
		else
		{
			labelTextNotice.text = Managers.FriendRoomData.data.strTitle;
			boxCollider = inputNotice.gameObject.GetComponent<BoxCollider>();
			if( boxCollider )
			{
                Destroy(boxCollider);
				boxCollider = null;
			}
		}
		// Remembered so OnClickNotice can refill the input.
		szCurNotice = labelTextNotice.text;
	}

	void UpdateVisitText()
	{
		// Ŕç»ýĽşĆäŔĚÁö°°Ŕş°÷żˇ  °řŔ¨.
		GetVisitTextCountAll();
		
		// Ăâ·ÂŔÚ¸®..
		foreach( KeyValuePair<int, VisitTextItem>	kvp in dicVisitTextAll )
		{
			// Every item is rebuilt from scratch rather than appended, so each call creates one
			// object per cached text.
			Destroy( kvp.Value.gameObject );
		}
		dicVisitTextAll.Clear();
		
		GameObject textBody = visitTextGrid.gameObject;
		// ŔüżŞ şĽĽö res ¶§¸Ő żď˝ě¸Ó˝ă´Ů
		foreach( PckGuestBookText pData in dicGuestBookTextData.Values )
		{
			GameObject o = NGUITools.AddChild( textBody, visitTextItemObj );
			VisitTextItem pData2 = o.GetComponent<VisitTextItem>();
			pData2.SetData( pData, szTargetUserID );
			// Add throws if two texts share a dwID.
			dicVisitTextAll.Add( pData.dwID, pData2 );
			o.SetActive( true );

			// After the loop this holds the dwID of the last text in the dictionary's enumeration
			// order.
			dwEndItemID = pData.dwID;
		}
		
		visitTextGrid.repositionNow = true;
	}
	
	
	static void OnConfirmDeleteAll( NGMessageBox.eMessageBoxType param )
	{
		// Only the okay button sends the delete-all request; cancel does nothing.
		if( param == NGMessageBox.eMessageBoxType.okey )
		{
			Managers.Packet.SendGuestBookTextDeleteAll();	// °á°ú ąŢŔ¸¸é ŔÚµż ŔüĂĽ »čÁ¦ÇÄĐô~
		}
	}
	
}

/*
 * Shows a guide for the child's target ending: the ability thresholds and conditions from its
 * help-guide row, laid out alternately in two grids. It also offers buttons to start over with a
 * new child, request an immediate ending, open the status detail, or close. OpenHopeGuide fills
 * the grids before showing the panel. The static bImmEnable, set when a guide row exists, gates
 * the immediate-ending request together with pet inventory and ruby checks.
 */
using UnityEngine;

public class NGHopeGuide : MonoBehaviour
{
	public GameObject					conditionItem;
	public GameObject					AbilityItem;
	public GameObject					reNurture;
	public GameObject					immEnding;
	public GameObject					Daughterinfo;
	public GameObject					Close;
	public GameObject[]					grid = new GameObject[2];
	public UILabel 						labelTitle;

	/// <summary>
	/// Chooses the grid for the next item; it flips after each added item, so items alternate left
	/// and right.
	/// </summary>
	bool								bLeft = true;
	/// <summary>
	/// SetData sets this to true when a guide row is found; nothing here sets it back to false, so
	/// a value from an earlier open carries over.
	/// </summary>
	public static bool					bImmEnable = false;
	
	void Awake()
	{
		UIEventListener.Get(reNurture).onClick 		= OnClickNurture;
		UIEventListener.Get(immEnding).onClick 		= OnClickEnding; 
		UIEventListener.Get(Daughterinfo).onClick 	= OnClickDaughterinfo;
		UIEventListener.Get(Close).onClick 			= OnClickClose;
	}
		
	public void Show( bool bShow )
	{
		gameObject.SetActive( bShow );
		UIManager.Inst.ShowUI( UIManager.NGType.HopeGuide, bShow );

        // The restart and immediate-ending buttons are hidden while the ending sequence shows its
        // own button.
        if (bShow == true)
        {
		    bool bEndComplete = UIManager.Inst.ngEndingSeq.IsShowEndingButton();
		    reNurture.SetActive( !bEndComplete );
		    immEnding.SetActive( !bEndComplete );
        }
	}
	
	void OnClickDaughterinfo( GameObject obj )
	{
		Managers.Audio.PushButtonSnd();
		UIManager.Inst.LoadStatusDetail(true);
	}

	public void OpenHopeGuide()
	{
		SetData();
		Show( true );
	}

	void SetData()
	{
		// Destroy takes effect at the end of the frame, so childCount and the child indexes stay
		// stable while this loop runs.
		for( int i = 0; i < grid[0].transform.childCount; ++i )
		{
			Destroy( grid[0].transform.GetChild(i).gameObject );
		}

	
		for( int i = 0; i < grid[1].transform.childCount; ++i )
		{
			Destroy( grid[1].transform.GetChild(i).gameObject );
		}

		GameTableStruct.HELPGUIDE_TABLE tableData;

		// Without a row for targetEndingid, the grids stay empty, the title keeps its previous
		// text and bImmEnable keeps its previous value.
		if( Managers.table.m_tbl_HelpGuide.TryGetValue( Managers.FamilyData.child.targetEndingid, out tableData ) )
		{
			bImmEnable	= true;
			// Reset so the first item always goes to the left grid.
			bLeft		= true;
			AddAbilityItem( tableData.byAbilityIndex01,	tableData.WAbilityvaluePlus01, tableData.WAbilityvalueUnder01 );
			AddAbilityItem( tableData.byAbilityIndex02,	tableData.WAbilityvaluePlus02, tableData.WAbilityvalueUnder02 );
			AddAbilityItem( tableData.byAbilityIndex03,	tableData.WAbilityvaluePlus03, tableData.WAbilityvalueUnder03 );
			AddAbilityItem( tableData.byAbilityIndex04,	tableData.WAbilityvaluePlus04, tableData.WAbilityvalueUnder04 );
			AddAbilityItem( tableData.byAbilityIndex05,	tableData.WAbilityvaluePlus05, tableData.WAbilityvalueUnder05 );
			AddAbilityItem( tableData.byAbilityIndex06,	tableData.WAbilityvaluePlus06, tableData.WAbilityvalueUnder06 );
			AddAbilityItem( tableData.byAbilityIndex07,	tableData.WAbilityvaluePlus07, tableData.WAbilityvalueUnder07 );
			AddAbilityItem( tableData.byAbilityIndex08,	tableData.WAbilityvaluePlus08, tableData.WAbilityvalueUnder08 );
			AddAbilityItem( tableData.byAbilityIndex09,	tableData.WAbilityvaluePlus09, tableData.WAbilityvalueUnder09 );
			AddAbilityItem( tableData.byAbilityIndex10,	tableData.WAbilityvaluePlus10, tableData.WAbilityvalueUnder10 );
			
			// Conditions continue the same alternation after the abilities; with three abilities,
			// the first condition lands in the right grid. Only the fifth condition gets a count.
			AddConditionItem( tableData.sConditionString01, tableData.byConditiontype01, 0 );
			AddConditionItem( tableData.sConditionString02, tableData.byConditiontype02, 0 );
			AddConditionItem( tableData.sConditionString03, tableData.byConditiontype03, 0 );
			AddConditionItem( tableData.sConditionString04, tableData.byConditiontype04, 0 );
			AddConditionItem( tableData.sConditionString05, tableData.byConditiontype05, tableData.sConditionCount );
			
			// NGUI colour tags: the name is drawn yellow and the rest white.
			labelTitle.text = string.Format("[ffff00]{0} [ffffff]가이드", tableData.szName );

		}
		immEnding.GetComponent<BoxCollider>().enabled = true;
		
		grid[0].GetComponent<UIGrid>().repositionNow = true;
		grid[1].GetComponent<	UIGrid>().repositionNow = true;
	}
	
	void AddConditionItem( string szDesc, byte byType, int nCount )
	{
		// A type of zero marks an unused slot; it is skipped without flipping bLeft.
		if( byType == 0 )
		{
			return;
		}
		
		GameObject goTemp = bLeft ? grid[0] : grid[1];
		GameObject obj = NGUITools.AddChild(goTemp, conditionItem);
		obj.SetActive( true );
		
		obj.GetComponent<HopeGuideItem>().SetConditionData( byType, szDesc, nCount );
		
		bLeft = !bLeft;
	}
	
	void AddAbilityItem( byte byIndex, ushort sValueUp, ushort sValueDown )
	{
		// Index zero marks an unused slot, handled the same way as in AddConditionItem.
		if( byIndex == 0 )return;
		
		GameObject goTemp = bLeft ? grid[0] : grid[1];
		GameObject obj = NGUITools.AddChild(goTemp, AbilityItem);
		obj.SetActive( true );
		
		obj.GetComponent<HopeGuideItem>().SetAbilityData( byIndex, sValueUp, sValueDown );
		
		bLeft = !bLeft;
	}
	
	
	/// <summary>
	/// On OK, leaves the current character and sends a nurture request. It then clears entities and
	/// month data, loads the PMO_Start scene and starts the fade; cancel does nothing.
	/// </summary>
	void OnClickNurture( GameObject obj )
	{
        if(Managers.Audio != null) Managers.Audio.PushButtonSnd();
		NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1100),
                               NGMessageBox.eMessageBoxType.okeycancel, (param) =>
        {
            if (Managers.Audio != null) Managers.Audio.PushButtonSnd();
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                Show(false);
                // 캐릭터 릴리스 패킷
                Managers.Packet.sendPckCharacterLeave();
                Managers.Packet.SendReuseDaughterName();
                if (UIManager.Inst.ngOption)
                    UIManager.Inst.ngOption.ClearLastSchedlue();
                EntityMgr.Instance.GetEntityMySelf().AniRepeat = false;

				EnvHouseCommon.HouseFlowerChange(true);
                AudioManager.Instance.LoadSceneSndPublic();
                // 캐릭터 종료
                sendPacket kSend = new sendPacket((byte)cPmoPacketHeader.CmdHead.Request, (byte)cPmoPacketBody.Request.CharacterNurture);
                Managers.Packet.SendPck(kSend.Data);
                EntityMgr.Instance.RemoveEntityAll();

                AssetBundleManager.Instance.LoadScene("PMO_Start");
                
                Managers.FamilyData.bCharacterLeave = true;
                Managers.Packet.sendCharacterLoad();

				MonthData.Clear(ref Managers.FamilyData.child.monthData);

                UIManager.Inst.ngEventFade.SceneChangeStart();
            }
        });
	}
	
	void OnClickEnding( GameObject obj )
	{
        if(Managers.Audio != null) Managers.Audio.PushButtonSnd();
		NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(15045),
                               NGMessageBox.eMessageBoxType.okeycancel,
                              (param) =>
        {
            if (Managers.Audio != null) Managers.Audio.PushButtonSnd();
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                // Checks run in order and only the first failure is shown: pet inventory over its
                // slot count, then fewer than 10 rubies, then no guide row.
                if (EntityMgr.Instance.playerInventory.PetItemList.Count > Managers.FamilyData.maxPetInvenSlot)
                {
                    // Invoke finds the method by name after 0.2 s, so renaming a Caution method
                    // breaks these calls without a compile error.
                    Invoke("CautionMessage1", 0.2f);
                }
                else if (10 > Managers.FamilyData.ruby)
                {
                    Invoke("CautionMessage2", 0.2f);
                }
                else if (!bImmEnable)
                {
                    Invoke("CautionMessage", 0.2f);
                }
                else
                {
                    Show(false);
                    Managers.Packet.SendImeEnding();  // 요청패킷
                }
            }
        });
	}

	void CautionMessage()
	{
        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(32302), NGMessageBox.eMessageBoxType.okey, null);
	}

	void CautionMessage1()
	{
        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1224), NGMessageBox.eMessageBoxType.okey, null);
	}

    public void CautionMessage2()
    {
        // Choosing OK opens the ruby tab of the shop.
        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1059), NGMessageBox.eMessageBoxType.okeycancel,
                               (param) =>
        {
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
            }
        });
    }
	
	void OnClickClose( GameObject obj )
	{
        if (Managers.Audio != null) Managers.Audio.PushButtonSnd();
		Show(false);
	}
}

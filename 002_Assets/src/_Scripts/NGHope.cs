/*
 * Builds a job-selection panel from the quest condition table and sends the chosen job when a
 * character is created. ParserEnding is a static entry point that turns eight 32-bit words into
 * two static lists: completed ending IDs and their job class types. ItemSetting reads those lists
 * to decide which job classes are open, creates one button per table row in one of four grids, and
 * marks rows whose ending is complete. Clicking an open button asks for confirmation, stores the
 * row's job number and purpose type, plays a dialog, and sends both values when the dialog ends.
 * Tutorial mode adds an extra row and routes its click through a separate dialog path.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the panel: the table values it was built from, plus the button object that AddItem
/// fills in; nGrid is the index into NGHope.grid.
/// </summary>
public class HOPEITEM
{
	public GameObject	obj;
	public int			nGrid;
	public string		szName;
	public byte			byJobType;
	public int			nJobNum;
	public byte			byJobClassType;

	public HOPEITEM(int grid, string name, byte jobtype, int jobnum, byte classtype )
	{
		nGrid = grid;
		szName = name;
		byJobType = jobtype;
		nJobNum = jobnum;
		byJobClassType = classtype;
	}
}

public class NGHope : MonoBehaviour
{
	public GameObject hopeItem;
	public GameObject[]	grid = new GameObject[4];
	/// <summary>
	/// Keyed by row name, which is also recovered from the button's name on click, so the name is
	/// what ties a button back to its row.
	/// </summary>
	Dictionary<string, HOPEITEM> dicItem = new Dictionary<string, HOPEITEM>();
	/// <summary>
	/// Counter for the three-digit prefix on button names; ItemSetting resets it so each rebuild
	/// starts at 000.
	/// </summary>
	int			nObjID			= 0;

	/// <summary>
	/// Job class types strictly below this value get clickable buttons; GetOpenJobClass recomputes
	/// it on each ItemSetting.
	/// </summary>
	int			nOpenJobClass	= 5;
	/// <summary>
	/// Set when a button is clicked and read by sendJobSelect after the dialog; zero means nothing
	/// was chosen, and then no packet is sent.
	/// </summary>
	int			nSelJobIndex	= 0;
	byte		byPurposeType	= 0;
	/// <summary>
	/// Static flag, true from the moment a job is confirmed until the end-of-dialog callback runs.
	/// </summary>
	public static bool s_bPetAcquireDialog = false;
	
	public void Show( bool bShow )
	{
		gameObject.SetActive( bShow );
	}
	
	/// <summary>
	/// Clears old buttons and recomputes the open-class limit from the static ending lists, so
	/// ParserEnding must run first for unlocks to show. Then it adds rows, marks completed ones and
	/// asks each grid to lay out again.
	/// </summary>
	public void ItemSetting()
	{
		nObjID				= 0;
		nOpenJobClass		= 5;
		ClearItem();
		GetOpenJobClass();

		int gridNum = 0;

        // While IsTutorial(10) holds, row 75 is added first, into grid 0; AddItem then skips any
        // later row with the same name, so this copy is the one kept.
        if (Managers.FamilyData.IsTutorial(10)) {
            GameTableStruct.QUESTCONDITION_TABLE jobtable;
            if (Managers.table.m_tbl_QuestCondition.TryGetValue(75, out jobtable))
            {
                AddItem(new HOPEITEM(gridNum, jobtable.szName, jobtable.byJobType, jobtable.wEndIndex, jobtable.byJobClassType));
            }	
        }
		foreach( GameTableStruct.QUESTCONDITION_TABLE table in Managers.table.m_tbl_QuestCondition.Values )
		{
			// Rows whose class type is not 1 to 4 get -1 and no button.
			gridNum = GetGridNum( table.byJobClassType, table.byJobType );
			if( gridNum < 0 ) 
			{
				continue;
			}
			AddItem( new HOPEITEM( gridNum, table.szName, table.byJobType, table.wEndIndex, table.byJobClassType ) );
		}
		// Runs after all rows exist, since it finds buttons by name.
		CheckEndingComplete();
		for( int i = 0; i < 4; ++i )
		{
			grid[i].GetComponent<UIGrid>().repositionNow = true;
		}
	}
	
	void ClearItem()
	{
		foreach( HOPEITEM item in dicItem.Values )
		{
			Destroy( item.obj );
		}
		dicItem.Clear();
	}

	/// <summary>
	/// Job class types of completed endings, one entry per completed ending whose group row exists;
	/// read by GetOpenJobClass.
	/// </summary>
	static List<int> completeEnding = new List<int>();	
	void CheckEndingComplete()
	{
		// Each completed ending maps through its EGroup to a quest condition row; if a button with
		// that row's name exists, its child named cimg is switched on.
		foreach( int endingID in completeList )
		{
			GameTableStruct.PMO_ENDING_TABLE endingTable;
			if( Managers.table.m_tbl_Ending.TryGetValue( endingID, out endingTable ) )
			{
				GameTableStruct.QUESTCONDITION_TABLE jobTable;
				if( Managers.table.m_tbl_QuestCondition.TryGetValue( (int)endingTable.EGroup, out jobTable ) )
				{
					if(dicItem.ContainsKey(jobTable.szName))
						dicItem[ jobTable.szName].obj.transform.FindChild("cimg").gameObject.SetActive( true );
				}
			}
		}
	}

	/// <summary>
	/// Completed ending IDs that exist in the ending table, filled by ParserEnding.
	/// </summary>
	static List<int> completeList = new List<int>();
	static int EndingIdx = 1;

	/// <summary>
	/// Needs at least eight words and reads ending[7] first: ending[7] covers IDs 1–32, ending[6]
	/// covers IDs 33–64, and so on down to ending[0] for IDs 225–256. Both lists are cleared first,
	/// so each call replaces earlier results rather than adding to them.
	/// </summary>
	public static void ParserEnding( int[] ending )
	{
		completeEnding.Clear();
		completeList.Clear();
		EndingIdx = 1;
		for( int i = 7; i >= 0; --i )
		{
			InsertCompletedEnding( ref EndingIdx, ending[i] );
		}
	}

	/// <summary>
	/// Bit i, from low to high, stands for the current ID. The ID advances for every bit whether
	/// set or not, so each word moves it by 32. Example: starting at 1 with word 5 (bits 0 and 2),
	/// IDs 1 and 3 are recorded and the next word starts at 33. A set bit whose ID is missing from
	/// the ending table is dropped. A set bit whose group row is missing still goes into
	/// completeList.
	/// </summary>
	static void InsertCompletedEnding( ref int endingId, int dwBitField )
	{
		if( dwBitField != 0 )
		{
			for( int i = 0; i < 32; ++i )
			{
				if( ( dwBitField & ( 1 << i ) ) != 0 )
				{
					GameTableStruct.PMO_ENDING_TABLE endingTable;
					if( Managers.table.m_tbl_Ending.TryGetValue( endingId, out endingTable ) )
					{
						GameTableStruct.QUESTCONDITION_TABLE jobTable;
						if( Managers.table.m_tbl_QuestCondition.TryGetValue( (int)endingTable.EGroup, out jobTable ) )
						{
							completeEnding.Add( jobTable.byJobClassType );
						}
						completeList.Add( endingId );
					}
				}
				++endingId;
			}
		}
		else
		{
			// Shortcut for an empty word, giving the same 32-step advance as the loop.
			endingId += 32;
		}
	}
	
	void GetOpenJobClass()
	{
		{
			int[] arrOpenItem = new int[4] {0,0,0,0};
			// Each value here is a job class type collected by InsertCompletedEnding, counted per
			// enum class.
			foreach( int endingID in completeEnding )
			{
				switch( endingID )
				{
				case (int)Defines.eWorkClassType.Knight:
					{
						arrOpenItem[0]++;
						break;
					}
				case (int)Defines.eWorkClassType.Wizard:
					{
						arrOpenItem[1]++;
						break;
					}
				case (int)Defines.eWorkClassType.Bishop:
					{
						arrOpenItem[2]++;
						break;
					}					
				case (int)Defines.eWorkClassType.Priest:
					{
						arrOpenItem[3]++;
						break;
					}
				}
			}
			
			// The first class with three or more entries, checked in the order Bishop, Wizard,
			// Knight, sets the limit to 5, 4 or 3; otherwise it is 2. Example: three Knight
			// entries and two Wizard entries give 3, opening class types 1 and 2.
			if( arrOpenItem[2] >= 3 )
			{
				nOpenJobClass = 5;
			}
			else if( arrOpenItem[1] >= 3 )
			{
				nOpenJobClass = 4;
			}
			else if( arrOpenItem[0] >= 3 )
			{
				nOpenJobClass = 3;
			}
			else
			{
				nOpenJobClass = 2;
			}
		}
	}
	
	/// <summary>
	/// Maps class types 1–4 to grid indexes 0–3.
	/// </summary>
	int GetGridNum( byte jobclassType, byte jobType )
	{
		switch( jobclassType )
		{
		case 1:
			{
				return 0;
			}
		case 2:
			{
				return 1;
			}		
		case 3:
			{
				return 2;
			}	
		case 4:
			{
				return 3;
			}
		}
		return -1;
	}
	
	void AddItem(HOPEITEM item)
	{
        // In tutorial mode, a name already present is skipped without creating a button.
        if (Managers.FamilyData.IsTutorial(10)) {
            if (dicItem.ContainsKey(item.szName))
                return;
        }
		item.obj			= Instantiate(hopeItem, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		item.obj.SetActive( true );
		item.obj.transform.parent = grid[item.nGrid].gameObject.transform;
		item.obj.transform.localScale = new Vector3(1,1,1);
		item.obj.transform.localPosition = new Vector3(0,0,0);
		// funcJobSelect and funcInactive strip the first three characters to get the row name
		// back, so the prefix must stay exactly three characters; for example, the eighth button
		// gets the prefix 007.
		item.obj.name		= string.Format("{0:000}", nObjID++) + item.szName;

		UILabel[] arrLabel	= item.obj.GetComponentsInChildren<UILabel>(true);
		// The first UILabel found, inactive ones included, shows the name.
		arrLabel[0].text	= item.szName;
		
		if( item.byJobClassType < nOpenJobClass )
		{
            // Outside tutorial mode, row 75 is greyed and gets no click handler. In tutorial mode
            // it pulses toward scale 1.02/1.1/1.1 every 0.3 s, and a click opens the tutorial
            // path.
            if (item.nJobNum == 75)
            {
                if (!Managers.FamilyData.IsTutorial(10))
                {
                    item.obj.GetComponent<UIButton>().defaultColor = new Color(0.5f, 0.5f, 0.5f);
                    UISprite[] sprArr = item.obj.GetComponentsInChildren<UISprite>();
                    foreach (UISprite sprt in sprArr)
                    {
                        if (sprt.name == "Background")
                        {
                            sprt.color = new Color(0.5f, 0.5f, 0.5f);
                        }
                    }
                }
                else
                {
                    TweenScale tween = item.obj.AddComponent<TweenScale>();
                    tween.style = UITweener.Style.PingPong;
                    tween.duration = 0.3f;
                    tween.to = new Vector3(1.02f, 1.1f, 1.1f);
                    UIEventListener.Get(item.obj).onClick = obj => TutorialJobSelect();
                }
            }
            else
            {
			    UIEventListener.Get(item.obj).onClick		= funcJobSelect;
            }
		}
		else
		{
			// Classes at or above the limit are greyed, and clicking them explains the
			// prerequisite instead of selecting.
			item.obj.GetComponent<UIButton>().defaultColor = new Color(0.5f,0.5f,0.5f);
			item.obj.GetComponent<UIButton>().hover = new Color(0.5f,0.5f,0.5f);

			UISprite[] sprArr = item.obj.GetComponentsInChildren<UISprite>();
			foreach( UISprite sprt in sprArr )
			{
				if( sprt.name == "Background" )
				{
					sprt.color = new Color(0.5f,0.5f,0.5f);
				}
			}
			UIEventListener.Get(item.obj).onClick		= funcInactive;
		}
				

		// A repeated name replaces the stored row, so lookups by name find the last button added
		// under it.
		if( dicItem.ContainsKey( item.szName ) )
		{//중복했어요 ㅡ.ㅡ
			dicItem[item.szName] = item;
		}
		else
		{
			dicItem.Add( item.szName, item );
		}
	}
	
	void funcJobSelect( GameObject obj )
	{
		string szName = obj.name.Substring(3);
        if(Managers.Audio != null) Managers.Audio.PushButtonSnd();
        NGMessageBox.Inst.Open(string.Empty, szName + StringModify(szName) + " 선택 하시겠습니까?",
                                NGMessageBox.eMessageBoxType.okeycancel, (param) =>
        {
            if (Managers.Audio != null) Managers.Audio.PushButtonSnd();
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                PetAcquireEvent();
            }
        });
		// Stored right after the box opens, before the user answers; the callback runs later, so
		// these are the values sendJobSelect will send.
		nSelJobIndex = dicItem[szName].nJobNum;
		byPurposeType = dicItem[szName].byJobType;
	}

	/// <summary>
	/// Hides the panel and copies the new child's name from the creation screen. It then plays the
	/// dialog PetEvent_ followed by the horoscope value, or 1 if there is no creation screen, and
	/// sendJobSelect runs when the dialog ends.
	/// </summary>
	void PetAcquireEvent()
	{
		gameObject.SetActive( false );
		s_bPetAcquireDialog = true;
		SetTempData();

		string szEventName = "PetEvent_";

        if (UIManager.Inst.ngCreate != null)
            szEventName += UIManager.Inst.ngCreate.GetNewHoroscope().ToString();
        else
            szEventName += "1";

		Managers.uiDialog.SetDialog( szEventName);
		Managers.uiDialog.SetDialogEndFunc( sendJobSelect );
	}

	void SetTempData()
	{
        if (UIManager.Inst.ngCreate != null)
        {
            Managers.FamilyData.child.name = UIManager.Inst.ngCreate.GetNewChildName();
        }
	}
	
	void sendJobSelect()
	{
		// No packets are sent if no job number was stored; the flag is cleared either way.
		if( nSelJobIndex > 0 )
		{
			UIManager.Inst.ngCreate.SendPckCreateCharacter(nSelJobIndex);
			Managers.Packet.SendHopePurposeType(byPurposeType);
		}
	
		s_bPetAcquireDialog = false;
	}

    public void TutorialJobSelect()
    {
        gameObject.SetActive(false);
        s_bPetAcquireDialog = true;
        SetTempData();
        // Same flow as PetAcquireEvent, except that it advances the dialog data first and ends in
        // TutorialJobSel.
        Managers.uiDialog.NextData();
        
        string szEventName = "PetEvent_";

        if (UIManager.Inst.ngCreate != null)
            szEventName += UIManager.Inst.ngCreate.GetNewHoroscope().ToString();
        else
            szEventName += "1";

		Managers.uiDialog.SetDialog( szEventName );
        Managers.uiDialog.SetDialogEndFunc( TutorialJobSel );
    }

    void TutorialJobSel()
    {

        // Sends the first row whose name equals the literal; if none matches, nothing is sent and
        // the flag stays true.
        foreach (GameTableStruct.QUESTCONDITION_TABLE job in Managers.table.m_tbl_QuestCondition.Values)
        {
            if (job.szName == "일꾼")
            {
                UIManager.Inst.ngCreate.SendPckCreateCharacter(job.wEndIndex);
                Managers.Packet.SendHopePurposeType(job.byJobType);
                s_bPetAcquireDialog = false;
                break;
            }
        }
    }

	string StringModify(string szJobName)
	{
		// Picks the Korean object particle by whether the last syllable has a final consonant. In
		// the Unicode Hangul syllable block, (code − 0xAC00) % 28 is the final-consonant index,
		// and zero means none. Assumes a non-empty name.
		if((szJobName[szJobName.Length-1] - 0xAC00)%28 != 0)
		{
			return "을";
		}
		else
		{
			return "를";
		}
	}
	
	
	void funcInactive( GameObject obj )
	{
		// Shows the prerequisite text for the button's class; classes without a case in
		// GetPrerequisite get an empty message.
		string szName = obj.name.Substring(3);
        if (Managers.Audio != null) Managers.Audio.PushButtonSnd();
        NGMessageBox.Inst.Open(string.Empty, GetPrerequisite(dicItem[szName].byJobType, dicItem[szName].byJobClassType ),
                               NGMessageBox.eMessageBoxType.okey, null);
	}
	
	
	
	string GetPrerequisite( int nJobType, int nClassType )
	{
		switch( nClassType )
		{
		case (int)Defines.eWorkClassType.Wizard:
			{
				return StringDefine.Get(200300);
			}
		case (int)Defines.eWorkClassType.Bishop:
			{
				return StringDefine.Get(200301);
			}
		case (int)Defines.eWorkClassType.Priest:
			{
				return StringDefine.Get(200302);
			}
		}
		return string.Empty;
	}
}

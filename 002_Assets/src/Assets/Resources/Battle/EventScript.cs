/*
 * Evaluates small '|'-separated event scripts that choose an event's result texts, and reports the
 * event's outcome to the player. Parsing walks the tokens as an if/elseif/else chain.
 * ConvertAbilityType splits a condition into a left value from GetLValue, an operator and a
 * number, and Compare tests it. GetRValue expands placeholder words on the right of each
 * assignment, with ABILITY built by MakeResultAbilityString and GetResultString. GetLValue and
 * Parsing share RAND_VALUE, ADDITIVE_INDEX and s_bUseAdditiveIdx during one script, and static
 * helpers switch the player controller around dialogs, send event packets and fill the reward
 * popup.
 */
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;

public class EventScript
{ 
    /// <summary>
    /// Parsing resets this to a random 0 or 1, since Random.Range with int bounds excludes the
    /// upper bound. NPC, Art and DAYCHECK conditions and else branches then overwrite it, and
    /// RANDTALK reads it.
    /// </summary>
    public int RAND_VALUE;
    /// <summary>
    /// Counts the NPC and Art conditions read during one Parsing call; each such condition copies
    /// the current count into RAND_VALUE before incrementing it.
    /// </summary>
    public int ADDITIVE_INDEX; // 능력또는 돈또는 아이템 추가 인덱스 

    /// <summary>
    /// Set once an NPC or Art condition has been read, so that a later else copies ADDITIVE_INDEX
    /// into RAND_VALUE.
    /// </summary>
    bool s_bUseAdditiveIdx = false;
    
	/// <summary>
	/// Parsing never clears these, so a script that does not assign one leaves the value from an
	/// earlier call.
	/// </summary>
	public string m_resultString1 = string.Empty;
	public string m_resultString2 = string.Empty;
	public static string TEMP_NPC_NAME;
	
	/// <summary>
	/// Set by parserItemDropResult; within this class it is read only by MakeResultAbilityString
	/// for two special event indices.
	/// </summary>
	public revPck_ItemDropResult mDropItem = null;
	
    public EventScript()
    {
    }

	/// <summary>
	/// Walks the tokens once, in order, remembering the kind of the latest condition and its
	/// comparison. An assignment runs only when that comparison holds, or unconditionally under
	/// else and before any condition. Example:
	/// "if(GOLD&gt;=100)|resultString1=ItemName|else|resultString1=NPC_NAME" sets the item name
	/// when gold is at least 100, and otherwise reaches else and sets the NPC name.
	/// </summary>
	public void Parsing(string szScript)
	{
		string[] strArray = szScript.Split('|'); // 1개의 토큰식 떼어낸다 
		RAND_VALUE = UnityEngine.Random.Range(0, 2);
        int rValue = 0;
		int lValue = 0;
        
        // Comparison state carried from the latest condition token to the assignment tokens that
        // follow it.
        Comp cmp = Comp.eEqual;
        Expr eExprState = Expr.eNone;
		
        ADDITIVE_INDEX = 0;
        s_bUseAdditiveIdx = false;

        // Becomes true once any branch's assignment has run; the next elseif or else then stops
        // the whole loop, so no token after it is read.
        bool bApplyCond = false;
		
		for (int i = 0; i < strArray.Length; ++i)
        {
            // if 
            if (strArray[i].StartsWith("if("))
            {
                eExprState = Expr.eIF;
                // Offset 3 skips "if(", so the condition text starts at its first letter.
                ConvertAbilityType(3, strArray[i], out lValue, out cmp, out rValue);
            }
            // elseif
            else if (strArray[i].StartsWith("elseif("))
            {
				// 이전 행에서 이미 if조건이 참이면 확인하지 않는다 
				if( bApplyCond == true)
					break;
                // The elseif( test must run before the else test below, because "elseif(" also
                // starts with "else".
                eExprState = Expr.eElseIF;
                ConvertAbilityType(7, strArray[i], out lValue, out cmp, out rValue);
            }
            else if (strArray[i].StartsWith("else"))
            {
				// 이전 행에서 이미 if조건이 참이면 확인하지 않는다 
				if( bApplyCond == true)
					break;
				
                // RAND_VALUE 값을 ADDIVE_INDEX 변경해야 한다.
                if (s_bUseAdditiveIdx == true)
                    RAND_VALUE = ADDITIVE_INDEX;

                eExprState = Expr.eElse;
            }
            else
            {
                // Any token that is not a condition is read as "key=value"; only the keys
                // resultString1 and resultString2 are used, and other keys are ignored.
                switch (eExprState)
                {
				// if 구문일 경우 
                case Expr.eIF:
                    {
                        // The stored comparison is re-evaluated for each assignment under this if,
                        // so either all of them run or none do.
                        if (Compare(cmp, lValue, rValue))
                        {
                            string[] strArray2 = strArray[i].Split('=');
							if( strArray2[0] == "resultString1")
							{
								m_resultString1 = GetRValue(strArray2[1]);
							}
							else if( strArray2[0] == "resultString2")
							{
								m_resultString2 = GetRValue(strArray2[1]);
							}
							
							bApplyCond = true;
                        }
                    } break;
				// elseif 구문일 경우 	
                case Expr.eElseIF:
                    {
                        if (Compare(cmp, lValue, rValue))
                        {
                            string[] strArray2 = strArray[i].Split('=');
                            if (strArray2[0] == "resultString1")
                            {
								m_resultString1 = GetRValue(strArray2[1]);
                            }
                            else if (strArray2[0] == "resultString2")
                            {
								m_resultString2 = GetRValue(strArray2[1]);
                            }
							
							bApplyCond = true;
                        }
                    } break;
				// else일 경우 	
                case Expr.eElse:
                    {
						// Reaching here means no earlier branch applied, because an applied branch
						// stops the loop at the else token.
						string[] strArray2 = strArray[i].Split('=');
						if( strArray2[0] == "resultString1")
						{
							m_resultString1 = GetRValue(strArray2[1]);
						}
						else if( strArray2[0] == "resultString2")
						{
							m_resultString2 = GetRValue(strArray2[1]);
						}
						
						bApplyCond = true;
                    } break;
                // Assignments before the first condition apply unconditionally and do not set
                // bApplyCond.
                case Expr.eNone:
                    {
                        string[] strArray2 = strArray[i].Split('=');

                        if (strArray2[0] == "resultString1")
                        {
							m_resultString1 = GetRValue(strArray2[1]);
                        }
                        else if (strArray2[0] == "resultString2")
                        {
							m_resultString2 = GetRValue(strArray2[1]);
                        }
                    } break;
                }
            }
		}
	}

	/// <summary>
	/// Maps a placeholder word to text taken from the running event, and returns the word itself
	/// when it is not a placeholder. ItemName and ItemPrice need a choice packet with a nonzero
	/// added item; otherwise they return fixed literals.
	/// </summary>
	private string GetRValue(string szValue)
	{
		if(szValue == "ItemName")
		{
			if( Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventChoicePck != null && Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventChoicePck.dwAddItem != 0)
			{
				return TableHelper.GetItemName(Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventChoicePck.dwAddItem);
			}
			
			return "단검";
		}
		else if(szValue == "ItemPrice")
		{
			if(Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventChoicePck != null && Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventChoicePck.dwAddItem != 0)
			{
				return TableHelper.GetItemPrice(Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventChoicePck.dwAddItem).ToString();
			}
			
			return "200";
		}
		else if(szValue == "JOB_NAME")
		{
			// Unlike ItemName, only a non-null choice packet is required here, so a zero dwAddItem
			// is still passed to GetEndingJobName.
			if( Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventChoicePck != null)
			{
				
				return TableHelper.GetEndingJobName(Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventChoicePck.dwAddItem);
			}
			return "PMO";
		}
		else if(szValue == "ABILITY")
		{
			return MakeResultAbilityString();
		}
		else if(szValue == "NPC_NAME")
		{
			if(Managers.eventMgr.m_Excuter.m_ExcuteEvent != null && Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo != null)
				return TableHelper.GetNPCName(Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwNPCID);
		
            // Used when there is no running event or it has no event info.
            return TEMP_NPC_NAME;
		}
		
		return szValue;
	}
	
	/// <summary>
	/// Resolves the word before the operator to a number; unknown words and DeavilPandat yield 0.
	/// </summary>
	private int GetLValue(string szValue)
    {
        // 대상NPC의 호감도 , 얻게될 능력치등 수치값을 넘겨준다 
        switch (szValue)
        {
        // NPC and Art also number the conditions of one script: the first sets RAND_VALUE to 0,
        // the next to 1, and so on, with ADDITIVE_INDEX ending at the count read.
        case "NPC":
            {
                RAND_VALUE = ADDITIVE_INDEX;
                ADDITIVE_INDEX++;
                s_bUseAdditiveIdx = true;

                return (Managers.eventMgr.m_Excuter.m_ExcuteEvent != null && Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo != null) ? Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwNPCID : 0;
            }
        // Returns the random 0 or 1 from Parsing, unless an earlier NPC, Art or DAYCHECK condition
        // in the same script changed RAND_VALUE.
        case "RANDTALK":
            {
                return RAND_VALUE;
            }
        case "GOLD":
            {
                return (int)Managers.FamilyData.gold;
            }
		case "Art" :
			{
	            RAND_VALUE = ADDITIVE_INDEX;
				ADDITIVE_INDEX ++;
				s_bUseAdditiveIdx = true;
				
				return (short)Managers.FamilyData.child.ability.GetAbility(AbilityType.Art);
			}
        case "Age":
            {
                return Managers.FamilyData.child.age;
            }
        case "DeavilPandat":
            return 0;
        // Sets RAND_VALUE as well as returning it, so a later RANDTALK condition sees 0 in the
        // morning and 1 otherwise.
        case "DAYCHECK":
            {
                if (Managers.evnMgr.envState == EnviromentManager.ENVData.MORNING)
                {
                    RAND_VALUE = 0;
                    return 0;
                }
                else
                {
                    RAND_VALUE = 1;
                    return 1;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Any Comp value not listed falls through to false.
    /// </summary>
    private bool Compare(Comp cmp, int lValue, int rValue)
    {	
        switch (cmp)
        {
		case Comp.eEqual :
            return lValue == rValue;
        case Comp.eGreater :
            return lValue > rValue;
        case Comp.eGreaterEqual :
            return lValue >= rValue;
        case Comp.eLess :
            return lValue < rValue;
        case Comp.eLessEqual:
            return lValue <= rValue;
        }

        return false;
    }
    
    // 오프셋을 주어 
    private void ConvertAbilityType(int offset, string szToken, out int lValue, out Comp cmp, out int rValue)
    {
        // Drops the leading offset characters and takes the letters up to the first non-letter as
        // the left word. It then reads the operator and parses the digits up to the next non-digit
        // as the right value. Example: "if(GOLD>=100)" with offset 3 gives "GOLD>=100)", left word
        // GOLD, eGreaterEqual and rValueIndex 6, and rValue becomes 100 when the ')' at index 9 is
        // reached.
        char[] ch = szToken.ToCharArray(offset, szToken.Length - offset); // if( 0   
        bool bComparableState = false;
        int rValueIndex = 0;

        // These defaults stay when the text never reaches an operator, or when no non-digit
        // follows the number.
        lValue = -1;
        cmp = Comp.eEqual;
        rValue = -1;

        for (int iIndex = 0; iIndex < ch.Length; ++iIndex)
        {
			
			//첫번째 왼값를 알아낸다. 그 후 비교연산인지 판별한다 .
			if( !bComparableState)
            {
				if( Char.IsLetter(ch[iIndex]) ) continue;
					

                StringBuilder lValueStr = new StringBuilder();
                for (int i = 0; i < iIndex; ++i)
                    lValueStr.Append(ch[i]);

                lValue = GetLValue(lValueStr.ToString());

                // A non-digit after the operator character means a two-character operator, decided
                // by its first character alone. A digit means a single character, where '>' gives
                // eGreater and anything else, '=' included, gives eLess. So "Age==10" yields
                // eEqual while "Age=10" yields eLess.
                if (!Char.IsNumber(ch[iIndex + 1]))
                {
                    if (ch[iIndex] == '=')
                    {
                        cmp = Comp.eEqual;
                        bComparableState = true;
                    }
                    else if (ch[iIndex] == '>')
                    {
                        cmp = Comp.eGreaterEqual;
                        bComparableState = true;
                    }
                    else
                    {
                        cmp = Comp.eLessEqual;
                        bComparableState = true;
                    }

                    // Skips the second operator character so that the number starts right after
                    // it.
                    ++iIndex;
                    rValueIndex = iIndex + 1;
                }
                else
                {
                    if (ch[iIndex] == '>')
                    {
                        cmp = Comp.eGreater;
                        bComparableState = true;
                    }
                    else
                    {
                        cmp = Comp.eLess;
                        bComparableState = true;
                    }

                    rValueIndex = iIndex + 1;
                }
				
				// 다음 문자 읽기
				continue;
            }

			// Only characters after the operator reach here; digits are passed over until the
			// first non-digit ends the number.
			if( bComparableState && !Char.IsNumber(ch[iIndex]))
            {
                StringBuilder rValueStr = new StringBuilder();
                for (int i = rValueIndex; i < iIndex; ++i)
                    rValueStr.Append(ch[i]);

                rValue = int.Parse(rValueStr.ToString());
                
				// 문장을 모두 읽었으므로 함수를 종료한다 
				break;
            }
        }
		
    }
	
    /// <summary>
    /// Stores the drop result for MakeResultAbilityString; nothing in this class clears it, so it
    /// stays until replaced.
    /// </summary>
    public void parserItemDropResult(revPck_ItemDropResult pck)
	{
		mDropItem = pck;
	}
	
	/// <summary>
	/// Text for the ABILITY placeholder. Without a running event or its event info, it describes
	/// m_TempEventChoice. Otherwise it describes that event's choice packet, except for two event
	/// indices whose text comes from mDropItem. A missing source yields string 3012.
	/// </summary>
	private string MakeResultAbilityString()
	{

        revPck_EventChoice dropItemResult = null;
        dropItemResult = (Managers.eventMgr.m_Excuter.m_ExcuteEvent == null || Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo == null)?
                         Managers.eventMgr.m_TempEventChoice :
                         Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventChoicePck;

        if (Managers.eventMgr.m_Excuter.m_ExcuteEvent == null || Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo == null)
		{
			if (dropItemResult == null)
				return StringDefine.Get(3012);

			return GetResultString(dropItemResult);
		}
		else
		{
			StringBuilder builder = new StringBuilder();
			if(Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex == 10000 || Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex == 20000) // 신전
			{
				// For these indices only money and item from mDropItem are listed, each line
				// keeping its newline; an empty drop yields string 3012 formatted with 0.
				if(mDropItem != null && (mDropItem.nItem != 0 || mDropItem.nMoney != 0))
				{
					if(mDropItem.nMoney > 0)
					{
					    builder.Append(string.Format(StringDefine.Get(3009), mDropItem.nMoney) + "\n");
					}
					else if(mDropItem.nMoney < 0)
					{
						builder.Append(string.Format(StringDefine.Get(3010), Math.Abs(mDropItem.nMoney)) + "\n");
					}
					
					if(mDropItem.nItem != 0)
					{
						GameTableStruct.ITEM_TABLE item;
						if(Managers.table.m_tbl_Item.TryGetValue(mDropItem.nItem, out item))
						{
							builder.Append(string.Format(StringDefine.Get(3005), item.szName) + "\n");
						}
					}
				}
				else
				{
					builder.Append(string.Format(StringDefine.Get(3012), 0) );	
				}
				
				return builder.ToString();
			}
			else
            {
                if (dropItemResult == null)
					return StringDefine.Get(3012);

                return GetResultString(dropItemResult);
            }
        }
	}
	
	/// <summary>
	/// Builds one line per nonzero ability change, then the money, added-item and erased-item
	/// lines, each ending in a newline. The final newline is removed, and an empty result becomes
	/// string 3012.
	/// </summary>
	private string GetResultString(revPck_EventChoice choicePck)
    {
		StringBuilder builder = new StringBuilder();
		for(int i = 0; i < choicePck.AbilityIndexList.Count; i++)
		{
			short sValue = choicePck.AbilityIndexList[i].sValue;
			if(sValue == 0)
				continue;
			
			byte byAbilityIndex = choicePck.AbilityIndexList[i].byAbilityIndex;
			String szAbilityName;
			// Below index 100 the string key is 10000 plus the index: index 3 gives "10003", and
			// index 12 gives "10012".
			if(byAbilityIndex > 9)
			{
				szAbilityName = StringDefine.Get(Int32.Parse(string.Format("100{0}", byAbilityIndex)));
			}
			else
			{
				szAbilityName = StringDefine.Get(Int32.Parse(string.Format("1000{0}", byAbilityIndex)));
			}
			// Gains use string 3008 and losses use string 3007 with the absolute value, so -5
			// shows as 5.
			if(sValue > 0)
			{
				builder.Append(string.Format(StringDefine.Get(3008), szAbilityName, sValue) + "\n");
			}
			else
			{
				builder.Append(string.Format(StringDefine.Get(3007), szAbilityName, Math.Abs(sValue)) + "\n");
			}
		}
		
		if(choicePck.nMoney > 0)
		{
		    builder.Append(string.Format(StringDefine.Get(3009), choicePck.nMoney) + "\n");
		}
		else if(choicePck.nMoney < 0)
		{
			builder.Append(string.Format(StringDefine.Get(3010), Math.Abs(choicePck.nMoney)) + "\n");
		}
		
		if(choicePck.dwAddItem != 0)
		{
			GameTableStruct.ITEM_TABLE item;
			// Items missing from the item table add no line.
			if(Managers.table.m_tbl_Item.TryGetValue(choicePck.dwAddItem, out item))
			{
				builder.Append(string.Format(StringDefine.Get(3005), item.szName) + "\n");
			}
		}
		
		if(choicePck.dwEraseItem != 0)
		{
			GameTableStruct.ITEM_TABLE item;
			if(Managers.table.m_tbl_Item.TryGetValue(choicePck.dwEraseItem, out item))
			{
				builder.Append(string.Format(StringDefine.Get(3006), item.szName) + "\n");
			}
		}
		
		
		if(builder.ToString() == String.Empty)
		{
			builder.Append(StringDefine.Get(3012));
		}
		else
		{
			builder.Remove(builder.Length-1, 1); // 마지막 개행문자제거
		}
		
		return builder.ToString();
	}

	/// <summary>
	/// Returns early during the schedule state; outside battle zones it puts the local player's
	/// controller into dialogClick.
	/// </summary>
	public static void DialogStart()
	{
        if (Managers.Procedure.CurrentStateType == typeof(GameSchedule))
            return;

        if(!TableHelper.IsBattleZone(Managers.Procedure.sCurZoneID)) // 전투 로케이션이 아니면 무얼 하지말고 끝낸다 
        {
            EntityMyself pMyself = EntityMgr.Instance.GetEntityMySelf();
            if (pMyself != null)
                pMyself.MySelfState = EntityMyself.ControllerState.dialogClick;
        }
	}

	/// <summary>
	/// Skipped in battle and in tutorial 10. Unless the player is in eventMode, it resumes the
	/// automatic move to destIndex when auto-scheduling is on, and otherwise sets the controller
	/// back to none.
	/// </summary>
	public static void DialogEnd()
	{
        if (Managers.Procedure.CurrentStateType == typeof(GameBattle))
            return;

        if (Managers.FamilyData.IsTutorial(10))
            return;

        EntityMyself pMyself = EntityMgr.Instance.GetEntityMySelf();
		if(pMyself != null && pMyself.MySelfState != EntityMyself.ControllerState.eventMode)
        {
            if (EntityMyself.bAutoSchedule)
                pMyself.AutoMove(EntityMyself.destIndex);
            else
                pMyself.MySelfState = EntityMyself.ControllerState.none;
		}
	}
	
	public static void SendChoicePacket(int dwEventID, int dwNPCID, int choice)
	{
		sendPck_EventChoice eventChoice = new sendPck_EventChoice();
		eventChoice.dwNPCID = dwNPCID;
		eventChoice.dwEventID = dwEventID;
		// The choice is cast to byte, so only its low eight bits are sent.
		eventChoice.byChoice = (byte)choice;
		
		Managers.Packet.sendEventChoice(eventChoice);
	}
	
	public static void SendBattleTranningPacket(int dwEventID, byte dwNPCType, int choice)
	{
		sendPck_BattleTrainingMenu eventChoice = new sendPck_BattleTrainingMenu();
		eventChoice.dwID = dwEventID;
		eventChoice.byNpcType = dwNPCType;
		eventChoice.byMenu = (byte)choice;
		
		Managers.Packet.sendScheduleBattleTrainingMenu(eventChoice);
	}
	
	public static void SendEventStartPacket(int dwEventID, int dwNPCID)
	{
		sendPck_EventStart eventStart = new sendPck_EventStart();
		eventStart.dwEventIndex = dwEventID;
		eventStart.dwNPCID = dwNPCID;
		
		Managers.Packet.sendEventStart(eventStart);
	}
	
	public static void ParserScheduleBattleTrainingReady(revPck_BattleTrainingReady pck)
	{
		
	}
	
	public static void SendBattleTrainingReady(int dwEventID, int dwNPCID)
	{
		sendPck_BattleTrainingReady eventStart = new sendPck_BattleTrainingReady();
		eventStart.dwEventID = dwEventID;
		eventStart.dwNPCID = dwNPCID;
		
		Managers.Packet.sendScheduleBattleTrainingReady(eventStart);
	}
	
	/// <summary>
	/// Fills and shows the reward popup for the current choice packet, then continues through
	/// funcNext. When the popup object is missing, nothing happens and funcNext is not called. The
	/// packet comes from the running event when there is one, else from m_TempEventChoice.
	/// </summary>
	public static void ShowEventReward(OnEndCallback funcNext)
	{
		if(UIManager.Inst.ngReward != null)
		{
			revPck_EventChoice dropItemResult = null;
			if(Managers.eventMgr.m_Excuter.m_ExcuteEvent != null)
				dropItemResult = Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventChoicePck;
			else
			{
				dropItemResult = Managers.eventMgr.m_TempEventChoice;
			}
			
			bool bShow = false;
			int gold = 0;

			if(dropItemResult != null)
			{
				// 아이템 선물포장 
				if(dropItemResult.dwEraseItem != 0)
				{
					string szItemName = string.Empty;
					GameTableStruct.ITEM_TABLE item;
					if(Managers.table.m_tbl_Item.TryGetValue(dropItemResult.dwEraseItem, out item))
					{
						szItemName = item.szName;
					}
					// Clearing dwEraseItem lets a later call with the same packet go on to the
					// item, gold and ability rewards.
					dropItemResult.dwEraseItem = 0;

					Dialog newDialog = new Dialog((int)0, DialogDataType.Message, string.Format(StringDefine.Get(3006), szItemName), 1.5f);
					Managers.uiDialog.dialog.Insert(Managers.uiDialog.curIndex + 1, newDialog);
					newDialog = new Dialog((int)0, DialogDataType.RewardBox, string.Empty, 0.0f);
					Managers.uiDialog.dialog.Insert(Managers.uiDialog.curIndex + 2, newDialog);
					funcNext();
					return;
				}
				else if(dropItemResult.dwAddItem != 0)
				{
					// 아이템 수령 
					if(Managers.eventMgr.m_Excuter.m_ExcuteEvent != null && Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo != null && Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex != 18)
					{
						// The added item is not shown for event index 18, or when there is no
						// running event or event info.
						UIManager.Inst.ngReward.AddItem(dropItemResult.dwAddItem);
						bShow = true;
					}
				}
				
				// For event 13 the gold shown is the negated price of the added item, read from
				// the running event's packet; otherwise nMoney is used.
				if(Managers.eventMgr.m_Excuter.m_ExcuteEvent != null && Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo != null && Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex == 13)
				{
					gold = -TableHelper.GetItemPrice(Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventChoicePck.dwAddItem);
				}
				else if(dropItemResult.nMoney != 0)
				{
					gold = dropItemResult.nMoney;
				}
				
				for(int i = 0; i < dropItemResult.AbilityIndexList.Count; i++)
				{
					short sValue = dropItemResult.AbilityIndexList[i].sValue;
					if(sValue == 0)
						continue;
					UIManager.Inst.ngReward.AddAbility(dropItemResult.AbilityIndexList[i].byAbilityIndex, sValue);
					bShow = true;
				}
			}
			
			if(gold != 0)
			{
				UIManager.Inst.ngReward.AddGold(gold);
				bShow = true;
			}

			// With nothing to show, a message naming the child is queued, and funcNext runs at
			// once rather than after the popup.
			if(bShow)
			{
				UIManager.Inst.ngReward.ShowReward(StringDefine.Get(110), funcNext);
			}
			else
			{
				Dialog newDialog = new Dialog((int)0, DialogDataType.Message, string.Format(StringDefine.Get(14005), Managers.FamilyData.child.name), 1.5f);
				Managers.uiDialog.dialog.Insert(Managers.uiDialog.curIndex + 1, newDialog);
				funcNext();
			}
		}
		
	}

    /// <summary>
    /// Operators produced by ConvertAbilityType; Compare matches them by name, not by their order.
    /// </summary>
    public enum Comp
    {
        eEqual,
        eGreaterEqual,
        eGreater,
        eLessEqual,
        eLess
    }

    /// <summary>
    /// eNone is the state before the first condition token of a script.
    /// </summary>
    public enum Expr
    {
        eIF,
        eElseIF,
        eElse,
        eNone,
    }

	
}

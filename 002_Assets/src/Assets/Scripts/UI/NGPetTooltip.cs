/*
 * Fills one of three lanes of a pet option tooltip from a row of the pet option table. SetTooltip
 * shows the tooltip and looks up the row by option index. The lane number (0 top, 1 mid, 2 bottom)
 * picks which fill method runs, and then the matching lane root is shown only if the row was
 * found. The top lane takes either twelve byte type/value pairs turned into ability names, or four
 * string name/value pairs when the row is flagged as string type. The bottom lane switches between
 * one centred entry and four rows through SetBottomCenter. Every label and root is null-checked,
 * so an unassigned reference is skipped rather than failing.
 */
using UnityEngine;

#region 테이블 설계 변경후 코드

public class NGPetTooltip : MonoBehaviour 
{
	//Top Lane
	public UILabel	uiLabelSubject_Top;
	/// <summary>
	/// Name slots of the top lane. The byte overload writes all twelve; the string overload writes
	/// the first four and clears the rest.
	/// </summary>
	public UILabel	uiLabelTop_1;					// 상 - No.1
	public UILabel	uiLabelTop_2;					// 상 - No.2
	public UILabel	uiLabelTop_3;					// 상 - No.3
	public UILabel	uiLabelTop_4;					// 상 - No.4
	public UILabel	uiLabelTop_5;					// 상 - No.5
	public UILabel	uiLabelTop_6;					// 상 - No.6
	public UILabel	uiLabelTop_7;					// 상 - No.7
	public UILabel	uiLabelTop_8;					// 상 - No.8	
	public UILabel	uiLabelTop_9;					// 상 - No.9
	public UILabel	uiLabelTop_10;					// 상 - No.10
	public UILabel	uiLabelTop_11;					// 상 - No.11
	public UILabel	uiLabelTop_12;					// 상 - No.12
	
	public UILabel	uiLabelSubject_Mid;
	public UILabel	uiLabelMid;						// 중 - No.1

	public UILabel	uiLabelSubject_Bottom;
	public UILabel	uiLabelBottom_1;				// 하 - No.1
	public UILabel	uiLabelBottom_2;				// 하 - No.2
	public UILabel	uiLabelBottom_3;				// 하 - No.3
	public UILabel	uiLabelBottom_4;				// 하 - No.4
	/// <summary>
	/// Single centred entry of the bottom lane. SetBottomCenter shows it and hides the four
	/// numbered rows, or the other way round.
	/// </summary>
	public UILabel	uiLabelBottom_center;			// 하 - 중앙
	
	//Top Value
	public UILabel	uiLabelTop_1_value;				// 상 - No.1
	public UILabel	uiLabelTop_2_value;				// 상 - No.2
	public UILabel	uiLabelTop_3_value;				// 상 - No.3
	public UILabel	uiLabelTop_4_value;				// 상 - No.4
	public UILabel	uiLabelTop_5_value;				// 상 - No.5
	public UILabel	uiLabelTop_6_value;				// 상 - No.6
	public UILabel	uiLabelTop_7_value;				// 상 - No.7
	public UILabel	uiLabelTop_8_value;				// 상 - No.8	
	public UILabel	uiLabelTop_9_value;				// 상 - No.9
	public UILabel	uiLabelTop_10_value;			// 상 - No.10
	public UILabel	uiLabelTop_11_value;			// 상 - No.11
	public UILabel	uiLabelTop_12_value;			// 상 - No.12

	//Bottom Value
	public UILabel	uiLabelBottom_1_value;			// 하 - No.1
	public UILabel	uiLabelBottom_2_value;			// 하 - No.2
	public UILabel	uiLabelBottom_3_value;			// 하 - No.3
	public UILabel	uiLabelBottom_4_value;			// 하 - No.4
	public UILabel	uiLabelBottom_center_value;		// 하 - 중앙

	/// <summary>
	/// Lane roots. SetTooltip toggles only the root of the lane it was asked for and leaves the
	/// other two as they were.
	/// </summary>
	public GameObject goTop;
	public GameObject goMid;
	public GameObject goBottom;
	
	/// <summary>
	/// nCount selects the lane: 0 is top, 1 is mid, 2 is bottom. For any other value the tooltip is
	/// still activated, but no label is written and no root is toggled. If optionIndex has no row,
	/// no label is written and the selected lane root is hidden.
	/// </summary>
	public void SetTooltip(int optionIndex, int nCount)
	{
		this.gameObject.SetActive(true);
		
		// table stays null when the lookup fails. The root toggle below reads that null to hide
		// the lane.
		GameTableStruct.PETOPTION_TABLE table = null;
		if( Managers.table.m_tbl_PetOption.TryGetValue(optionIndex, out table) )
		{
			// Top
			if(nCount == 0)
			{
				// A bStringType of 1 means the row's eight option strings hold four name/value
				// pairs. Any other value means the twelve byte type/value columns are used.
				if(table.bStringType == 1)
					SetTopLane(table.szOptionName,
					           table.szOptionString01, table.szOptionString02, table.szOptionString03, table.szOptionString04,
					           table.szOptionString05, table.szOptionString06, table.szOptionString07, table.szOptionString08);
				else
					SetTopLane(table.szOptionName,
					           table.bAOptionType01, table.bAOptionValue01, table.bAOptionType02, table.bAOptionValue02,
					           table.bAOptionType03, table.bAOptionValue03, table.bAOptionType04, table.bAOptionValue04,
					           table.bAOptionType05, table.bAOptionValue05, table.bAOptionType06, table.bAOptionValue06,
					           table.bAOptionType07, table.bAOptionValue07, table.bAOptionType08, table.bAOptionValue08,
					           table.bAOptionType09, table.bAOptionValue09, table.bAOptionType10, table.bAOptionValue10,
					           table.bAOptionType11, table.bAOptionValue11, table.bAOptionType12, table.bAOptionValue12);

			}
			// Mid
			else if(nCount == 1)
			{
				// The mid lane shows only the first option string, with no value label.
				SetMidLane(table.szOptionName, table.szOptionString01);
			}
			// Bottom 
			else if(nCount == 2)
			{
				// The bottom lane always takes the eight option strings as four name/value pairs,
				// whatever bStringType is.
				SetBottomLane(table.szOptionName,
				              table.szOptionString01, table.szOptionString02, table.szOptionString03, table.szOptionString04,
				              table.szOptionString05, table.szOptionString06, table.szOptionString07, table.szOptionString08);
			}
		}	
		
		// 각 레인 사용유무
		if(nCount == 0)
		{
			// The root is shown exactly when the row exists, so a bad option index leaves this
			// lane hidden.
			if(goTop)
				goTop.SetActive( table != null ? true : false );
		}
		else if(nCount == 1)
		{
			if(goMid)
				goMid.SetActive( table != null ? true : false );
		}
		else if(nCount == 2)
		{
			if(goBottom)
				goBottom.SetActive( table != null ? true : false );
		}
	}

	/// <summary>
	/// Byte form of the top lane. A type of 0 gives an empty name; any other type is turned into
	/// its text by Ability.GetAbilityString. A value of 0 gives an empty value label; otherwise the
	/// value gets a plus sign, so a value of 5 shows as "+5".
	/// </summary>
	void SetTopLane(string szOptionName, 
	                byte byType_1,	byte byType1_value,	byte byType_2,	byte byType2_value,	byte byType_3,	byte byType3_value,
	                byte byType_4,	byte byType4_value,	byte byType_5,	byte byType5_value,	byte byType_6,	byte byType6_value,
	                byte byType_7,	byte byType7_value,	byte byType_8,	byte byType8_value,	byte byType_9,	byte byType9_value,
	                byte byType_10,	byte byType10_value,byte byType_11,	byte byType11_value,byte byType_12,	byte byType12_value)
	{
		
		// Lane
		if(uiLabelSubject_Top) 	{ uiLabelSubject_Top.text = szOptionName; }
		// Each slot is decided on its own, so a zero type in slot 3 leaves a blank row between
		// filled rows 2 and 4.
		if(uiLabelTop_1) 		{ uiLabelTop_1.text = byType_1 != 0 ? Ability.GetAbilityString(byType_1) : string.Empty; }
		if(uiLabelTop_2) 		{ uiLabelTop_2.text = byType_2 != 0 ? Ability.GetAbilityString(byType_2) : string.Empty; }
		if(uiLabelTop_3) 		{ uiLabelTop_3.text = byType_3 != 0 ? Ability.GetAbilityString(byType_3) : string.Empty; }
		if(uiLabelTop_4) 		{ uiLabelTop_4.text = byType_4 != 0 ? Ability.GetAbilityString(byType_4) : string.Empty; }
		if(uiLabelTop_5) 		{ uiLabelTop_5.text = byType_5 != 0 ? Ability.GetAbilityString(byType_5) : string.Empty; }
		if(uiLabelTop_6) 		{ uiLabelTop_6.text = byType_6 != 0 ? Ability.GetAbilityString(byType_6) : string.Empty; }
		if(uiLabelTop_7) 		{ uiLabelTop_7.text = byType_7 != 0 ? Ability.GetAbilityString(byType_7) : string.Empty; }
		if(uiLabelTop_8) 		{ uiLabelTop_8.text = byType_8 != 0 ? Ability.GetAbilityString(byType_8) : string.Empty; }
		if(uiLabelTop_9) 		{ uiLabelTop_9.text = byType_9 != 0 ? Ability.GetAbilityString(byType_9) : string.Empty; }
		if(uiLabelTop_10) 		{ uiLabelTop_10.text = byType_10 != 0 ? Ability.GetAbilityString(byType_10) : string.Empty; }
		if(uiLabelTop_11) 		{ uiLabelTop_11.text = byType_11 != 0 ? Ability.GetAbilityString(byType_11) : string.Empty; }
		if(uiLabelTop_12) 		{ uiLabelTop_12.text = byType_12 != 0 ? Ability.GetAbilityString(byType_12) : string.Empty; }
		
		// Value
		if(uiLabelTop_1_value) 		{ uiLabelTop_1_value.text = byType1_value != 0 ? string.Format("+{0}", byType1_value) : string.Empty; }
		// Values are checked apart from their types, so a slot with type 0 and a non-zero value
		// still shows "+value" next to an empty name.
		if(uiLabelTop_2_value) 		{ uiLabelTop_2_value.text = byType2_value != 0 ? string.Format("+{0}", byType2_value) : string.Empty; }
		if(uiLabelTop_3_value) 		{ uiLabelTop_3_value.text = byType3_value != 0 ? string.Format("+{0}", byType3_value) : string.Empty; }
		if(uiLabelTop_4_value) 		{ uiLabelTop_4_value.text = byType4_value != 0 ? string.Format("+{0}", byType4_value) : string.Empty; }
		if(uiLabelTop_5_value) 		{ uiLabelTop_5_value.text = byType5_value != 0 ? string.Format("+{0}", byType5_value) : string.Empty; }
		if(uiLabelTop_6_value) 		{ uiLabelTop_6_value.text = byType6_value != 0 ? string.Format("+{0}", byType6_value) : string.Empty; }
		if(uiLabelTop_7_value) 		{ uiLabelTop_7_value.text = byType7_value != 0 ? string.Format("+{0}", byType7_value) : string.Empty; }
		if(uiLabelTop_8_value) 		{ uiLabelTop_8_value.text = byType8_value != 0 ? string.Format("+{0}", byType8_value) : string.Empty; }
		if(uiLabelTop_9_value) 		{ uiLabelTop_9_value.text = byType9_value != 0 ? string.Format("+{0}", byType9_value) : string.Empty; }
		if(uiLabelTop_10_value) 	{ uiLabelTop_10_value.text = byType10_value != 0 ? string.Format("+{0}", byType10_value) : string.Empty; }
		if(uiLabelTop_11_value) 	{ uiLabelTop_11_value.text = byType11_value != 0 ? string.Format("+{0}", byType11_value) : string.Empty; }
		if(uiLabelTop_12_value) 	{ uiLabelTop_12_value.text = byType12_value != 0 ? string.Format("+{0}", byType12_value) : string.Empty; }
	}
	
	/// <summary>
	/// String form of the top lane. Only four pairs exist, so slots 5 to 12 are cleared. Otherwise
	/// text left by an earlier byte-form call would stay on screen.
	/// </summary>
	void SetTopLane(string szOptionName, 
	                string szOption_1,	string szOption_1_value,	string szOption_2,	string szOption_2_value,	string szOption_3,	string szOption_3_value,
	                string szOption_4,	string szOption_4_value)
	{
		// Lane
		if(uiLabelSubject_Top) 		{ uiLabelSubject_Top.text = szOptionName; }
		if(uiLabelTop_1) 			{ uiLabelTop_1.text = szOption_1; }
		if(uiLabelTop_2) 			{ uiLabelTop_2.text = szOption_2; }
		if(uiLabelTop_3) 			{ uiLabelTop_3.text = szOption_3; }
		if(uiLabelTop_4) 			{ uiLabelTop_4.text = szOption_4; }
		// These are cleared rather than hidden, so their labels stay active but show nothing.
		if(uiLabelTop_5) 		{ uiLabelTop_5.text = string.Empty; }
		if(uiLabelTop_6) 		{ uiLabelTop_6.text = string.Empty; }
		if(uiLabelTop_7) 		{ uiLabelTop_7.text = string.Empty; }
		if(uiLabelTop_8) 		{ uiLabelTop_8.text = string.Empty; }
		if(uiLabelTop_9) 		{ uiLabelTop_9.text = string.Empty; }
		if(uiLabelTop_10) 		{ uiLabelTop_10.text = string.Empty; }
		if(uiLabelTop_11) 		{ uiLabelTop_11.text = string.Empty; }
		if(uiLabelTop_12) 		{ uiLabelTop_12.text = string.Empty; }

		// Value
		if(uiLabelTop_1_value) 		{ uiLabelTop_1_value.text = szOption_1_value != string.Empty ? string.Format("+{0}", szOption_1_value) : string.Empty; }
		// An empty value string gives an empty label. Any other string gets a plus sign, so "10"
		// shows as "+10".
		if(uiLabelTop_2_value) 		{ uiLabelTop_2_value.text = szOption_2_value != string.Empty ? string.Format("+{0}", szOption_2_value) : string.Empty; }
		if(uiLabelTop_3_value) 		{ uiLabelTop_3_value.text = szOption_3_value != string.Empty ? string.Format("+{0}", szOption_3_value) : string.Empty; }
		if(uiLabelTop_4_value) 		{ uiLabelTop_4_value.text = szOption_4_value != string.Empty ? string.Format("+{0}", szOption_4_value) : string.Empty; }
		if(uiLabelTop_5_value) 		{ uiLabelTop_5_value.text = string.Empty; }
		if(uiLabelTop_6_value) 		{ uiLabelTop_6_value.text = string.Empty; }
		if(uiLabelTop_7_value) 		{ uiLabelTop_7_value.text = string.Empty; }
		if(uiLabelTop_8_value) 		{ uiLabelTop_8_value.text = string.Empty; }
		if(uiLabelTop_9_value) 		{ uiLabelTop_9_value.text = string.Empty; }
		if(uiLabelTop_10_value) 	{ uiLabelTop_10_value.text = string.Empty; }
		if(uiLabelTop_11_value) 	{ uiLabelTop_11_value.text = string.Empty; }
		if(uiLabelTop_12_value) 	{ uiLabelTop_12_value.text = string.Empty; }			
	}
	
	/// <summary>
	/// Chooses the layout from the data. If options 2 to 4 are all empty, option 1 goes to the
	/// centred labels; otherwise all four rows are written.
	/// </summary>
	void SetBottomLane(string szOptionName, 
	                   string szOption_1,	string szOption_1_value,	string szOption_2,	string szOption_2_value,	string szOption_3,	string szOption_3_value,
	                   string szOption_4,	string szOption_4_value)
	{
		if(uiLabelSubject_Bottom) 	{ uiLabelSubject_Bottom.text = szOptionName; }
		
		// Example: ("Atk", "10", "", "", "", "", "", "") takes this branch and shows "Atk" with
		// "+10" centred. Option 1's value does not affect the choice.
		if(szOption_2 == string.Empty && szOption_3 == string.Empty && szOption_4 == string.Empty)
		{
			SetBottomCenter(true);
			if(uiLabelBottom_center) 	{ uiLabelBottom_center.text = szOption_1; }
			if(uiLabelBottom_center_value) 	{ uiLabelBottom_center_value.text = szOption_1_value != string.Empty ? string.Format("+{0}", szOption_1_value) : string.Empty; }
		}
		else
		{
			// In this layout the centred labels keep their old text but are hidden. In the centred
			// layout the numbered rows keep theirs, also hidden.
			SetBottomCenter(false);
			if(uiLabelBottom_1) 		{ uiLabelBottom_1.text = szOption_1; }
			if(uiLabelBottom_2) 		{ uiLabelBottom_2.text = szOption_2; }
			if(uiLabelBottom_3) 		{ uiLabelBottom_3.text = szOption_3; }
			if(uiLabelBottom_4) 		{ uiLabelBottom_4.text = szOption_4; }			
			if(uiLabelBottom_1_value) 	{ uiLabelBottom_1_value.text = szOption_1_value != string.Empty ? string.Format("+{0}", szOption_1_value) : string.Empty; }
			if(uiLabelBottom_2_value) 	{ uiLabelBottom_2_value.text = szOption_2_value != string.Empty ? string.Format("+{0}", szOption_2_value) : string.Empty; }
			if(uiLabelBottom_3_value) 	{ uiLabelBottom_3_value.text = szOption_3_value != string.Empty ? string.Format("+{0}", szOption_3_value) : string.Empty; }
			if(uiLabelBottom_4_value) 	{ uiLabelBottom_4_value.text = szOption_4_value != string.Empty ? string.Format("+{0}", szOption_4_value) : string.Empty; }
		}
	}
	
	/// <summary>
	/// Shows the two centred labels when bCenter is true and hides the eight numbered name/value
	/// labels, or does the reverse.
	/// </summary>
	void SetBottomCenter(bool bCenter)
	{
		if(uiLabelBottom_center) 		{ uiLabelBottom_center.gameObject.SetActive(bCenter); }	
		if(uiLabelBottom_center_value) 	{ uiLabelBottom_center_value.gameObject.SetActive(bCenter); }
		
		if(uiLabelBottom_1) 		{ uiLabelBottom_1.gameObject.SetActive(!bCenter); }
		if(uiLabelBottom_2) 		{ uiLabelBottom_2.gameObject.SetActive(!bCenter); }
		if(uiLabelBottom_3) 		{ uiLabelBottom_3.gameObject.SetActive(!bCenter); }
		if(uiLabelBottom_4) 		{ uiLabelBottom_4.gameObject.SetActive(!bCenter); }
		if(uiLabelBottom_1_value) 	{ uiLabelBottom_1_value.gameObject.SetActive(!bCenter); }
		if(uiLabelBottom_2_value) 	{ uiLabelBottom_2_value.gameObject.SetActive(!bCenter); }
		if(uiLabelBottom_3_value) 	{ uiLabelBottom_3_value.gameObject.SetActive(!bCenter); }
		if(uiLabelBottom_4_value) 	{ uiLabelBottom_4_value.gameObject.SetActive(!bCenter); }		
	}
	
    /// <summary>
    /// Writes the mid lane title and its one entry without any null or empty handling. An empty
    /// string just leaves the label blank.
    /// </summary>
    void SetMidLane(string szOptionName, string szOption_1)
	{ 
		if(uiLabelSubject_Mid) 		{ uiLabelSubject_Mid.text = szOptionName; }
		if(uiLabelMid) 			{ uiLabelMid.text = szOption_1; }
	}

	/// <summary>
	/// Hides the tooltip, then asks the pet panel, if one is registered with UIManager, to
	/// reinitialise. The go argument is not read.
	/// </summary>
	void funcReturn( GameObject go )
	{
		this.gameObject.SetActive( false );
		if( UIManager.Inst.ngPetPanel != null )
			UIManager.Inst.ngPetPanel.InitPet();
	}
}
#endregion 테이블 설계 변경후 코드

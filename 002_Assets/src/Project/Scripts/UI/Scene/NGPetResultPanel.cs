/*
 * Shows the outcome of a pet enchant, merge or option change. SetResult stores the success flag
 * and the result kind, switches the success and fail panels, starts a two-second effect and plays
 * a sound. SetResultData then fills in the result pet's icon, name, level, enchant, state and
 * grade, and writes the result text from the values SetResult stored, so SetResult should come
 * first. SetResultSrcPet supplies the source pet, whose tooltip becomes the "before" text.
 * funcConfirm picks where the pet panel goes next based on the stored result kind.
 */
using UnityEngine;

public class NGPetResultPanel : MonoBehaviour
{
	public GameObject		successObj;
	public GameObject		failObj;

	public UISprite			uiSpriteIcon;
	public UILabel			uiLabelName;
	public UILabel			uiLabelLevel;
	public UILabel			uiLabelEnchant;
	public UILabel			uiLabelState;
	public UILabel			uiLabelSrcStat;
	public UILabel			uiLabelAfterStat;
	public UILabel			uiLabelResult;

	public GameObject[]		uiGradeObjs = new GameObject[4];

	public GameObject		fxSuccess;
	public GameObject		fxFail;
	public GameObject		fxExplosion;

	NGPet					ngPetSrc;
	NGPet					ngPetResult;

	/// <summary>
	/// 1 means success; every other value is treated as failure throughout.
	/// </summary>
	byte					bySuccess;

	ePetResult				resultState;

	/// <summary>
	/// Copied when SetResultSrcPet is called, so the "before" text is the tooltip the source pet
	/// had at that moment.
	/// </summary>
	string					szSrcTooltip = string.Empty;

	public void SetResultData( NGPet ngPet )
	{
		ngPetResult = ngPet;

		UpdateResult( ngPetResult );

		// Relies on bySuccess and resultState from an earlier SetResult; before that call,
		// bySuccess is 0 and the fail message is shown.
		if( bySuccess == 1 ) // 승리
		{
			SetTooltip( resultState );
		}
		else
		{
			SetFailMessage( resultState );
		}
	}

	public void DeActiveAllObjects()
	{
		if( successObj )
			successObj.SetActive( false );

		if( failObj )
			failObj.SetActive( false );
	}

	public void UpdateResult( NGPet ngPet )
	{
		if( ngPet != null )
		{
			SetIcon( ngPet.dwIndex );
			SetName( ngPet.szName );
			SetLevel( ngPet.byLevel );
			SetEnchant( ngPet.nEnchant );
			SetState( ngPet.bSelect );

			SetGrade( ngPet.byGrade );
		}
	}

	public void SetResultSrcPet( NGPet ngPet )
	{
		ngPetSrc = ngPet; 

		if( ngPetSrc != null )
		{
			szSrcTooltip = ngPetSrc.szTooltip;
		}
	}

	void SetIcon( int index )
	{
		if( uiSpriteIcon != null )
		{
			uiSpriteIcon.spriteName = NGPetPanel.GetBigIcon( index );
		}
	}

	void SetName( string name )
	{
		if( uiLabelName != null )
		{
			uiLabelName.text = name;
		}
	}

	void SetLevel( byte byLevel )
	{
		if( uiLabelLevel != null )
		{
			// Level 0 and enchant 0 leave the label empty instead of showing "Lv.0" or "+0".
			if( byLevel == 0 )
				uiLabelLevel.text = string.Empty;
			else
				uiLabelLevel.text = string.Format( "Lv.{0}", byLevel );
		}
	}

	void SetEnchant( int nEnchant )
	{
		if( uiLabelEnchant != null )
		{
			if( nEnchant == 0 )
				uiLabelEnchant.text = string.Empty;
			else
				uiLabelEnchant.text = string.Format( "+{0}", nEnchant );
		}
	}

	void SetState( bool bSelect )
	{
		if( uiLabelState != null )
		{
			uiLabelState.text = ( bSelect ) ? StringDefine.Get( 1210 ) : string.Empty;
		}
	}

	void SetGrade( byte byGrade )
	{
		// Needs at least four slots; only the first four are used.
		if( ( uiGradeObjs != null ) && ( uiGradeObjs.Length > 3 ) )
		{
			for( int i = 0; i < 4; ++i )
			{
				if( uiGradeObjs[ i ] != null )
				{
					// Turns on the first byGrade marks: grade 2 lights indices 0 and 1, grade 0
					// gives -1 so none show, and grade 4 or higher shows all four.
					uiGradeObjs[ i ].SetActive( i <= byGrade - 1 && true );
				}
			}
		}
	}

	public void SetResult( byte success, ePetResult eResult )
	{
		bySuccess = success;
		resultState = eResult;

		SetUIObjects();
		SetEffectObj( bySuccess );

		if( bySuccess == 1 ) // 승리
		{
			SetTooltip( resultState );

			Managers.Audio.Play( "E_Arb_Success" );
		}
		else
		{
			SetFailMessage( resultState );

			Managers.Audio.Play( "E_Arb_Fail" );
		}
	}

	void SetUIObjects()
	{
		// A merge always shows the fail panel and hides the success panel, whatever bySuccess
		// holds; the other kinds follow bySuccess.
		if( resultState == ePetResult.Merge )
		{
			if( successObj )
				successObj.SetActive( false );

			if( failObj )
				failObj.SetActive( true );
		}
		else
		{
			if( successObj )
				successObj.SetActive( ( bySuccess == 1 ) && true );

			if( failObj )
				failObj.SetActive( ( bySuccess != 1 ) && true );
		}
	}

	void SetEffectObj( byte success )
	{
		if( success == 1 )
		{
			SetSuccessFx( true );

			// Invoke finds the method by its name string, so renaming SuccessFxOff or FailFxOff
			// would stop the effect from turning off after two seconds.
			Invoke( "SuccessFxOff", 2f );
		}
		else
		{
			SetFailFx( true );

			Invoke( "FailFxOff", 2f );
		}
	}

	void SuccessFxOff()
	{
		SetSuccessFx( false );
	}

	void SetSuccessFx( bool bActive )
	{
		if( fxSuccess )
		{
			fxSuccess.SetActive( bActive );

			if( bActive ) 
				NGPetPanel.PlayAllTweeners( fxSuccess );
			else
				NGPetPanel.ResetAllTweeners( fxSuccess );
		}
	}

	void FailFxOff()
	{
		SetFailFx( false );
	}

	void SetFailFx( bool bActive )
	{
		if( fxFail )
		{
			fxFail.SetActive( bActive );
		}

		if( bActive )
			NGPetPanel.PlayAllTweeners( fxFail );
		else
			NGPetPanel.ResetAllTweeners( fxFail );
	}

	void funcConfirm( GameObject go )
	{
		switch( resultState )
		{
		case ePetResult.Enchant:
			// Enchant results at +5 or higher close the whole pet panel; lower ones return to the
			// enchant panel.
			if( ( ngPetResult != null ) && ( ngPetResult.nEnchant >= 5 ) )
			{
				DeActiveAllObjects();
				UIManager.Inst.ngPetPanel.funcClose( go );
			}
			else
			{
				UIManager.Inst.ngPetPanel.EnchantPanelChange( go );
			}
			break;

		case ePetResult.Merge:
			DeActiveAllObjects();
			UIManager.Inst.ngPetPanel.funcClose( go );
			break;

		// Option changes hand back through ResultPanelChange; any other result kind does nothing
		// here.
		case ePetResult.OptionChange:
			UIManager.Inst.ngPetPanel.ResultPanelChange( go );
			break;
		}
	}

	/// <summary>
	/// Enchant and option change fill the same before and after stat labels; a merge instead writes
	/// the result label, formatting the text with ID 1211 with the result pet's name.
	/// </summary>
	public void SetTooltip( ePetResult eResult )
	{
		if( eResult == ePetResult.Enchant )
		{
			if( uiLabelSrcStat != null )
			{
				if( ngPetSrc )
					uiLabelSrcStat.text = szSrcTooltip;
			}

			if( uiLabelAfterStat != null )
			{
				if( ngPetResult )
					uiLabelAfterStat.text = ngPetResult.szTooltip;
			}
		}
		else if( eResult == ePetResult.Merge )
		{
			if( uiLabelResult != null )
			{
				if( ngPetResult )
					uiLabelResult.text = string.Format( StringDefine.Get( 1211 ), ngPetResult.szName );
			}
		}
		else if( eResult == ePetResult.OptionChange )
		{
			if( uiLabelSrcStat != null )
			{
				if( ngPetSrc )
					uiLabelSrcStat.text = szSrcTooltip;
			}

			if( uiLabelAfterStat != null )
			{
				if( ngPetResult )
					uiLabelAfterStat.text = ngPetResult.szTooltip;
			}
		}
	}

	/// <summary>
	/// Every failure kind gets the same message text.
	/// </summary>
	public void SetFailMessage( ePetResult eResult )
	{
		if( uiLabelResult != null )
		{
			uiLabelResult.text = StringDefine.Get( 1212 );
		}
	}
}

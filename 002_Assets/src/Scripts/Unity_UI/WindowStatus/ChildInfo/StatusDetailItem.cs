/*
 * One row of a status detail list: a title, a value label and two sliders, one for an ability's
 * current total and one for its base. Set(int) first picks whose data to read: the album's ended
 * child, the friend's child or the player's own child. It then works out a maximum from
 * ngStatusDetail or the family table, and assigns TotalValue and BaseValue, whose setters turn
 * each value into a bar fraction of maxTotalValue. Finally it builds a colour-tagged value label
 * and slides the optional rank mark to the family maximum. Set(string, int, int) fills a row from
 * given values instead.
 */
using UnityEngine;

public class StatusDetailItem : MonoBehaviour
{
	public UISprite sprTitle;	// 베이스 타이틀을 변경을 위함
	/// <summary>
	/// Taken in Awake from the sliders' foreground widgets; Set swaps the base bar's sprite by
	/// whether the ability is valid.
	/// </summary>
	UISprite sprSliderTotal;
	UISprite sprSliderBase;
	public UILabel labelTitle;
	public UILabel labelValue;
	
	public UISlider sliderTotal;
	public UISlider sliderBase;
	
	public UIEventListener listenerTitle;
	
	public UISprite sprFamilyRankMark;
	
	string titleSprName;
	/// <summary>
	/// Kept so the BaseValue setter can tell ordinary abilities (below 10) from the others.
	/// </summary>
	int _abilityType;
	int maxTotalValue;
	/// <summary>
	/// Only written in the family-table branch of Set; for other types it keeps the value from an
	/// earlier call.
	/// </summary>
	int maxFamilyValue;

	int totalValue;
	int baseValue;
	ChildData child;
	public int TotalValue
	{
		get{
			return totalValue;
		}
		// The bar fraction is capped at 1, so a total of 150 against a maximum of 100 gives a full
		// bar; a maximum of 0 also fills it.
		set{
			totalValue = value;
			if( sliderTotal != null )
			{
				if( maxTotalValue != 0 )
					sliderTotal.value = Mathf.Min( totalValue / (float)maxTotalValue, 1.0f );
				else
					sliderTotal.value = 1.0f;
			}
		}
	}
	
	public int BaseValue
	{
		get{
			return baseValue;
		}
		set{
			baseValue = value;
			if( sliderBase != null )
			{
				if( maxTotalValue != 0 )
				{
					if( _abilityType < 10 )
					{
						sliderBase.value = Mathf.Min( baseValue / (float)maxTotalValue, 1.0f );
					}
					else
					{
						// For types 10 and up the base bar is also capped at the family maximum's
						// share: base 80, maximum 100 and family maximum 60 give min(0.8, 0.6) =
						// 0.6.
						sliderBase.value = Mathf.Min( baseValue / (float)maxTotalValue, Mathf.Min( maxFamilyValue / (float)maxTotalValue, 1.0f ) );
					}
				}
				else
					sliderBase.value = 1.0f;
			}
		}
	}

	void Awake()
	{
		if( sprTitle != null )
			titleSprName = sprTitle.spriteName;
		
		// listenerTitle must be assigned in the scene, since it is used without a null check.
		listenerTitle.onHover = this.OnHoverTitle;
		
		if( sliderBase != null )
		{
			sprSliderBase = sliderBase.foregroundWidget.GetComponent< UISprite >();
		}
		
		if( sliderTotal != null )
		{
			sprSliderTotal = sliderTotal.foregroundWidget.GetComponent< UISprite >();
		}

	}
	
	void OnHoverTitle( GameObject go, bool state )
	{
	}
	
	public void Set( int abilityType )
	{
		_abilityType = abilityType;
		// A visible album takes precedence over the friend room when choosing whose child to show.
		if ((UIManager.Inst.ngAlbum != null) && UIManager.Inst.ngAlbum.IsVisible())
		{
			child = Managers.FamilyData.Endchild;
		}
		else
		{
			if(Managers.FriendRoomData.bIsFrienRoom)
			{
				child = Managers.FriendRoomData.friendChildData;
			}
			else
			{
				child = Managers.FamilyData.child;
			}
		}
		
		bool bAbility = false;
		string sColor = "[FFFFFF]";
		// The title string id is 10000 plus the type, so type 3 reads string 10003.
		labelTitle.text = StringDefine.Get( 10000 + abilityType );
		// 부모의 보정 능력치를 받습니다.
		ushort abilityValue = 0;
		// The returned open type decides whether abilityValue is used as the cap; open type 2 also
		// colours the maximum red.
		byte abilityOpenType = UIManager.Inst.ngStatusDetail.GetAbilityInfo(abilityType, out abilityValue);;
		bool bValidAbility = UIManager.Inst.ngStatusDetail.CheckValidAbility(abilityType);
		
		// This local hides the field of the same name; the field is only updated through the
		// TotalValue setter below.
		short totalValue = (short)child.ability.GetAbility( abilityType );
		
		//	일반 능력치 ( 체력, 순종, 기술, 지능 ) 의 최대치
		//	체력-낙-기-지
		
		GameTableStruct.PMO_FAMILY_TABLE lpRef;
		
		// For types 1 to 9, the cap comes from abilityValue only if the ability is valid;
		// otherwise it is 0, which shows no maximum.
		if( abilityType > 0 && abilityType < 10 )
		{
			if( bValidAbility == true )
			{
				maxTotalValue = abilityValue;
				if( abilityOpenType == 2 )
					sColor = "[FF5555]";
			}
			else
			{
				maxTotalValue = 0;
			}
		}
		
		//	체성, 매력 최대치 - 체성3-낙3-기3-지3 매력 - baseMaxValue
		else if( abilityType == 10 )
		{		
			// Type 10 is capped by the child's current value of ability 1.
			maxTotalValue = (short)child.ability.GetAbility( 1 );
		}
		
		//	체력, 낙, 기, 지만 체크하자, 다른 사용 테이블에 TED값은 빈칸인걸로 압니다..
		else
		{
			if (Managers.table.m_tbl_Family.TryGetValue((int)Managers.FamilyData.FamilyRank, out lpRef) == true)
			{
				switch (abilityType)
				{
				// Types 17 to 20 are sums of three base abilities (see GetSumEstimateBase), so the
				// family maximum is tripled: wFamilyAbilityMax 100 gives 300.
				case 17:
					bAbility = true;
					maxFamilyValue = lpRef.wFamilyAbilityMax * 3;
				break;
				case 18:
					bAbility = true;
					maxFamilyValue = lpRef.wFamilyAbilityMax * 3;
				break;
				case 19:
					bAbility = true;
					maxFamilyValue = lpRef.wFamilyAbilityMax * 3;
				break;
				case 20:
					bAbility = true;
					maxFamilyValue = lpRef.wFamilyAbilityMax * 3;
				break;
				default:
					maxFamilyValue = lpRef.wFamilyAbilityMax;
				break;
				}
			}
			else
			{
				maxTotalValue = 0;
			}
			
			// For types 11 and up, the cap shown comes from abilityOpenType being non-zero.
			if( abilityOpenType != 0 )
			{
				maxTotalValue = abilityValue;
				if( abilityOpenType == 2 )
					sColor = "[FF5555]";
			}
			else
			{
				maxTotalValue = 0;
			}
		}

		// maxTotalValue has to be settled before these two assignments, because both setters
		// divide by it.
		TotalValue = totalValue;
		
		if( bAbility == true )
		{
		    BaseValue = GetSumEstimateBase( abilityType );
		}
		else
		{
		    BaseValue = (short)child.abilityBase.GetAbility(abilityType);
		}
		
		//	총 능력치가 예비값보다 크면 -20의 기본 능력치 + 15의 경험치 예비값 = 2, 기본 30인 능력치지만 50 이 표시되는것이다
		if( totalValue != baseValue )
		{
			sliderTotal.gameObject.SetActive( true );
			if( bValidAbility == true )
			{
			if( sprSliderBase != null )
				{
					sprSliderBase.spriteName = "MUI_statusprogress01";
				}
			}
			else
			{
				if( sprSliderBase != null )
				{
					sprSliderBase.spriteName = "MUI_statusprogress03";
				}
			}
			
			if( bAbility == true )
			{
				if( totalValue != baseValue )
				{
					if( maxTotalValue == 0 )
						labelValue.text = string.Format( "[FFFFFF]{0}([10FFDB]{1}{2}[FFFFFF])", totalValue, totalValue - baseValue > 0 ? "+" : string.Empty, totalValue - baseValue );
					else
						labelValue.text = string.Format( "[FFFFFF]{0}([10FFDB]{1}{2}[FFFFFF])/{3}{4}", totalValue, totalValue - baseValue > 0 ? "+" : string.Empty, totalValue - baseValue, sColor, maxTotalValue );
				}
				else if( maxTotalValue == 0 )
					labelValue.text = string.Format( "[FFFFFF]{0}", totalValue );
				else
					labelValue.text = string.Format( "[FFFFFF]{0}/{1}{2}", totalValue, sColor, maxTotalValue );
			}
			else
			{
				// Type 10 colours its maximum red when the total is above it, rather than using
				// sColor.
				if( abilityType == 10 )
					labelValue.text = string.Format("[FFFFFF]{0}([10FFDB]{1}{2}[FFFFFF])/{3}{4}", totalValue, totalValue - baseValue > 0 ? "+" : string.Empty, totalValue - baseValue, TotalValue > maxTotalValue ? "[FF5555]" : "[FFFFFF]", maxTotalValue );
				else if( maxTotalValue != 0 )
					labelValue.text = string.Format("[FFFFFF]{0}([10FFDB]{1}{2}[FFFFFF])/{3}{4}", totalValue, totalValue - baseValue > 0 ? "+" : string.Empty, totalValue - baseValue, sColor, maxTotalValue );
				else
					labelValue.text = string.Format("[FFFFFF]{0}([10FFDB]{1}{2}[FFFFFF])", totalValue, totalValue - baseValue > 0 ? "+" : string.Empty, totalValue - baseValue );
			}
		}
		else
		{
			// With total equal to base, only type 10 keeps the total bar visible.
			if( abilityType == 10 )
			{
				sliderTotal.gameObject.SetActive( true );
			}
			else
				sliderTotal.gameObject.SetActive( false );
			if( bValidAbility == true )
			{
				if( sprSliderBase != null )
				{
					sprSliderBase.spriteName = "MUI_statusprogress01";
				}
				if( maxTotalValue == 0 )
				{
					labelValue.text = string.Format( "[FFFFFF]{0}", TotalValue );
				}
				else
				{
					if( abilityType == 10 )
						labelValue.text = string.Format( "[FFFFFF]{0}/{1}{2}", TotalValue, TotalValue > maxTotalValue ? "[FF5555]" : "[FFFFFF]", maxTotalValue );
					else
						labelValue.text = string.Format( "[FFFFFF]{0}/{1}{2}", TotalValue, sColor, maxTotalValue );
				}
			}
			else
			{
				if( sprSliderBase != null )
				{
					sprSliderBase.spriteName = "MUI_statusprogress03";
				}
				// An invalid ability shows just the plain number, with no colour tags or maximum.
				labelValue.text = TotalValue.ToString();
			}
		}
		
		
		if (sprFamilyRankMark != null)
		{
			// The mark's x is the bar width times the family share: width 200, family maximum 60
			// and maximum 100 put it at 120.
			float percent = Mathf.Min(maxFamilyValue / (float)maxTotalValue, 1.0f); 
			Vector3 pos = new Vector3(sliderBase.foregroundWidget.localSize.x * percent, sprFamilyRankMark.transform.localPosition.y, 0);
			sprFamilyRankMark.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Adds up the three base abilities behind each composite type 17 to 20; any other type returns
	/// 0.
	/// </summary>
	int GetSumEstimateBase( int abilityType )
	{
		int base_sum = 0;

		switch( abilityType )
		{
		case 17:
			base_sum += (short)child.abilityBase.GetAbility(11);
			base_sum += (short)child.abilityBase.GetAbility(12);
			base_sum += (short)child.abilityBase.GetAbility(13);
			break;
		case 18:
			base_sum += (short)child.abilityBase.GetAbility(14);
			base_sum += (short)child.abilityBase.GetAbility(15);
			base_sum += (short)child.abilityBase.GetAbility(16);
			break;
		case 19:
			base_sum += (short)child.abilityBase.GetAbility(21);
			base_sum += (short)child.abilityBase.GetAbility(22);
			base_sum += (short)child.abilityBase.GetAbility(23);
			break;
		case 20:
			base_sum += (short)child.abilityBase.GetAbility(24);
			base_sum += (short)child.abilityBase.GetAbility(25);
			base_sum += (short)child.abilityBase.GetAbility(26);
			break;
		}

		return base_sum;
	}

	/// <summary>
	/// Sets only the base bar, not the total one. maxTotalValue is assigned first because the
	/// BaseValue setter reads it, along with whatever _abilityType an earlier call left.
	/// </summary>
	public void Set( string title, int total, int maxTotal )
	{
		labelTitle.text = title;
		if(labelValue != null)
		{
			labelValue.text = total.ToString();
		}
		maxTotalValue = maxTotal;
		BaseValue = total;
	}
}

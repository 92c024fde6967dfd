/*
 * A labelled bar for one ability, with an optional marker bar and a floating change label.
 * SetAbility takes the maximum from NGEstimate.AbilityMax and shows the bar with value -1, meaning
 * no reading yet. A coroutine then polls each frame until the child's ability exists and passes it
 * to UpdataValue. UpdataValue shows the change from the previous reading, replays the tweens,
 * moves the bar and turns the number red when the bar is not above the mark.
 */
using UnityEngine;
using System.Collections;

public class StatusSliderInfo : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelValue;
	public TweenScale tsValue;
	
	public UISlider sliderValue;
	public UISlider sliderMark;
	// 고른 능력치가 얼만큼 변했는지 체크 (선택된 능력치 위젯들만 체크)
	public UILabel labelDelta;
	public TweenPosition tpDelta;			//	타이머 감소 모션에 맞춰 이용
	/// <summary>
	/// Divisor for both the value bar and the mark bar.
	/// </summary>
	[HideInInspector]
	public int nMax = 0;
	/// <summary>
	/// -1 means nothing has been read yet, which stops UpdataValue from showing a change.
	/// </summary>
	[HideInInspector]
	public int nValue = 0;
	[HideInInspector]
	public int nAbilityType = 0;
	[HideInInspector]
	public bool bUpdata = false;
	
	/// <summary>
	/// 시작시 UI쪽 값 초기화
	/// </summary>
	public void Init()
	{
		gameObject.SetActive( false );
		labelName.text = string.Empty;
		labelValue.text = string.Empty;
	}
	
	/// <summary>
	/// 능력치 설정, 없는 능력치면 슬라이더 숨기자
	/// </summary>
	public void SetAbility( int nAbilityType, int nMark, Color clrBar )
	{
		//	예비적 능력치가 없으면 슬라이더를 숨기자
		this.nAbilityType = nAbilityType;
		if( nAbilityType == 0 )
		{
			gameObject.SetActive( false );
			return;
		}
		
		int nMax;
		int nValue;
		NGEstimate.AbilityMax( nAbilityType, out nMax, out nValue );
		
		// Passing -1 means the label first shows Clamp(-1, 0, nMax) = "0", and the first real
		// reading shows no change label.
		SetData( Ability.GetAbilityString( nAbilityType ), nMax, -1, nMark, clrBar );
		
		//	능력치 갱신
		StartCoroutine( EnumeratorAbility() );
	}
	
	public void SetData( string strLabel, int nMax, int nValue, int nMark, Color clrBar )
	{
		// Activating here also lets SetAbility start its coroutine, which Unity refuses on an
		// inactive object.
		gameObject.SetActive( true );
		
		this.nMax = nMax;
		this.nValue = nValue;
		if( labelName )
			labelName.text = strLabel;
		
		if( labelValue )
			labelValue.text = Mathf.Clamp( nValue, 0, nMax ).ToString();
		
		if( sliderValue )
		{
			UISprite spr = sliderValue.foregroundWidget.gameObject.GetComponent<UISprite>();
			if( spr )
				spr.color = clrBar;
			sliderValue.value = (float)nValue / (float)nMax;
		}
		
		if( sliderMark )
		{
			if( nMark != -1 )
			{
				// The mark sits at its share of the maximum: mark 40 with maximum 100 gives 0.4.
				sliderMark.value = (float)nMark / (float)nMax;
			}
			else
			{
				sliderMark.gameObject.SetActive( false );
			}
		}
		
		if( labelDelta )
		{
			labelDelta.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Waits a frame at a time until the ability exists, then applies it once and ends.
	/// </summary>
	IEnumerator EnumeratorAbility()
	{
		if( this.nAbilityType == 0 )
			yield break;
		
		while( true )
		{
			if( Managers.FamilyData.child.ability.GetAbility( nAbilityType ) != null )
			{
				short value = (short)Managers.FamilyData.child.ability.GetAbility( nAbilityType );
				UpdataValue( value );
				
				break;
			}
			
			yield return null;
		}
	}
	
	public void UpdataAbility()
	{
		if( nAbilityType == 0 )
			return;
		
		if( Managers.FamilyData.child.ability.GetAbility( nAbilityType ) != null )
		{
			short value = (short)Managers.FamilyData.child.ability.GetAbility( nAbilityType );
			UpdataValue( value );
		}
		
		else
		{
			// Retries through Invoke by method name once a second until the ability exists.
			Invoke( "UpdataAbility", 1f );
		}
	}
	
	///<summary>
	/// 새로운 값으로 갱신
	///</summary>
	public void UpdataValue( int nNewValue )
	{
		// An unchanged value returns early, so the tweens are not replayed.
		if( this.nValue == nNewValue )
			return;
		
		if( labelDelta && this.nValue != -1 )
		{
			labelDelta.gameObject.SetActive( true );
			
			// The format gives "+5" for a rise of 5 and "-3" for a fall of 3.
			labelDelta.text = string.Format("{0:+0;-0; 0}", nNewValue - this.nValue);
			
			if( tpDelta )
			{
				tpDelta.ResetToBeginning();
				tpDelta.Play();
			}
		}
		
		this.nValue = nNewValue;
		
		if( labelValue )
			labelValue.text = Mathf.Clamp( this.nValue, 0, nMax ).ToString();
		
		if( tsValue )
		{
			tsValue.ResetToBeginning();
			tsValue.Play();
		}
		
		//	수치 변화
		if( sliderValue )
		{
			sliderValue.value = (float)this.nValue / (float)nMax;
		}
		
		//	기준치보다 낮으면 빨간색으로 변경
		if( labelValue )
		{
			if( sliderMark )
			{
				if( sliderValue )
					labelValue.color = ( sliderValue.value > sliderMark.value ) ? Color.white : Color.red;
			}
		}
	}
	
	//	끝나면 hide 시키자
	public void Finished_TweenPosition()
	{
		// Hides the object of the tweener whose callback is running, found through
		// UITweener.current.
		UITweener.current.gameObject.SetActive( false );
	}
}

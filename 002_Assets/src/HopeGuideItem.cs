using System;
using UnityEngine;

/// <summary>
/// Hope guide item.
/// 희망 길라잡이 UI 리소스 항목 유닛 처리 컴포넌트
/// </summary>
public class HopeGuideItem : MonoBehaviour {
	
	public UISprite imgGoal;			// 목표달성여부 표시 인디케이스 Img
	public GameObject objComplete;		// 목표달성여부 표시 마크 오브젝트
	public UILabel labelDesc;			// 길라잡이 텍스트
	public UILabel labelStatus;			// 현재 능력치 수치


	/// <summary>
	/// 능력치 관련 아이템 데이터 셋팅
	/// </summary>
	/// <param name="nIndex">능력치 인덱스</param>
	/// <param name="sValueUp">조건1 수치 (최소 수치)</param>
	/// <param name="sValueDown">조건2 수치 (최대 수치)</param>
	public void SetAbilityData(int nIndex, ushort sValueUp, ushort sValueDown)
	{
		// The ability value is narrowed to 16 bits before it is compared.
		System.Int16 nValue = (System.Int16)Managers.FamilyData.child.ability.GetAbility(nIndex);

		bool bSatisfy = false;
		string szDesc = Ability.GetAbilityString(nIndex);
		string szStatus = string.Empty;
		string szAbilityValue = string.Empty;

		// up
		if (sValueUp == 0)
		{
			if (nValue < sValueDown) bSatisfy = true;
			
			// NGUI colour tags show the value blue when the condition is met and red when it is
			// not.
			szAbilityValue = (bSatisfy? "[0000ff]" + nValue.ToString() : "[ff0000]" + nValue.ToString() + "[ffffff]");
			szDesc += " " + sValueDown + " 미만";
			szStatus = "현재 보유 수치 " + szAbilityValue;
		}
		// down
		else if (sValueDown == 0) {
			if (sValueUp <= nValue) bSatisfy = true;

			szAbilityValue = (bSatisfy? "[0000ff]" + nValue.ToString() : "[ff0000]" + nValue.ToString() + "[ffffff]");
			szDesc += " " + sValueUp + " 이상";
			szStatus = "현재 보유 수치 " + szAbilityValue;
		}
		// up & down
		else {
			// The lower bound is inclusive and the upper bound exclusive: up 10, down 20 accepts
			// 10 to 19.
			if (sValueUp <= nValue && nValue < sValueDown) bSatisfy = true;

			szAbilityValue = (bSatisfy? "[0000ff]" + nValue.ToString() : "[ff0000]" + nValue.ToString() + "[ffffff]");
			szDesc += " " + sValueUp + " 이상  " + sValueDown + " 미만";
			szStatus = "현재 보유 수치 " + szAbilityValue;
		}

		if(bSatisfy == true) {
			imgGoal.spriteName = "MUI_schedulelmark02";
			objComplete.SetActive(true);
		}
		else {
			// Any unmet row clears this shared static flag. This class never sets it back to true.
			NGHopeGuide.bImmEnable = false;
			imgGoal.spriteName = "MUI_schedulelmark01";
			objComplete.SetActive(false);
		}

		labelDesc.text = szDesc;
		labelStatus.text = szStatus;
	}

	public void SetConditionData(int type, string szDesc, int nCount)
	{
		labelDesc.text = szDesc;

		if (Managers.FamilyData.ConditionFunc.ConditionCal(type, nCount))
		{
			imgGoal.spriteName = "MUI_schedulelmark02";
			objComplete.SetActive(true);
		}
		else
		{
			NGHopeGuide.bImmEnable = false;
			imgGoal.spriteName = "MUI_schedulelmark01";
			objComplete.SetActive(false);
		}

	}
}

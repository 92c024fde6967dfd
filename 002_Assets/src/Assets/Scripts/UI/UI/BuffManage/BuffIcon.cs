using System;

// 상태 버프 아이콘 (테이블 버프는 5 부터)
public enum BuffIcon
{
	/// <summary>
	/// Members take 0 to 4. A sixth member would collide with table buff 0, which is stored as 5.
	/// </summary>
	eDiseaseState,
	eDegradationState,
	eLoveState,
	eMisdeedState,
	eStressState
}

// 팡팡(클레이 사격) 보상 옵션 종류 (PMMBene 표의 byOpttyp)
public enum _EVEFESTIVALSUPTYPE
{
	EVEFPLAYUP = 5,				// 플레이 시간 +초
	EVEFCOMBOPERCUP = 6,		// 콤보 점수 +%
	EVEFPERFECTREWARDUP = 7,	// 퍼펙트 점수 +%
	EVEFSPECIALTIMEUP = 8,		// 피버 시간 +초
}

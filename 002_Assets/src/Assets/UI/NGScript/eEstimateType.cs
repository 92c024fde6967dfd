// 엔딩 평가 항목
public enum eEstimateType
{
	Daughter,
	Wedding,
	Job,
	Item,
	Horoscope,
}

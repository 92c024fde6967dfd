// 클레이 종류 (이펙트 이름으로도 쓴다)
public enum eClayType
{
	Normal = 0,
	Boom = 1,
}

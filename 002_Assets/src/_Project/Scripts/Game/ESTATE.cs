// 딸의 질병 상태 (ChildData.Disease)
public enum ESTATE
{
	SICK = 1,
}

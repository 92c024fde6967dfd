// 병원 치료 결과 (cureRes)
public class revPck_Cure
{
	public byte byResult;
}

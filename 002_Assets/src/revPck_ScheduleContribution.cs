// 교회 기부 결과 (contributionRes)
public class revPck_ScheduleContribution
{
	public byte byResult;
}

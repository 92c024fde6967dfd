// 자동 스케줄 패킷의 능력치 항목 (arrAbility[20])
public class autoScheduleAbility
{
	/// <summary>
	/// Twenty of these entries make up the auto schedule ability array.
	/// </summary>
	public byte byAbilityIndex;
	public short sValue;
}

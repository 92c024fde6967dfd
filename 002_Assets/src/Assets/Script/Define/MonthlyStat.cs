// 월초에 알려 줄 능력치 변화 하나
public class MonthlyStat
{
	public byte byAbilType;
	public short sAbilValue;

	public MonthlyStat(byte abilType, short abilValue)
	{
		byAbilType = abilType;
		sAbilValue = abilValue;
	}
}

// revPck_UpdateAbility 의 능력치 변화 항목
public class UpdateAbility
{
	public byte byAbilityIndex;
	public short sValue;
}

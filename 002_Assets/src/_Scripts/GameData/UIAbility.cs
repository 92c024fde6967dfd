using System;

// 스케줄 진행 중 하루씩 쌓이는 능력치 변화
public class UIAbility
{
	public string name;
	public byte byAbilityType;
	public float value;
	public float delta;
	public float dailyDelta;
	public float curDailyDelta;

	public void OneStep()
	{
		curDailyDelta = dailyDelta;
		delta += dailyDelta;
	}

	public void ClearDailyValue()
	{
		delta = 0f;
		curDailyDelta = 0f;
	}
}

// 시간이 정해진 버프 하나
public class ClayBuff
{
	float fRemainTime;

	public bool IsActive()
	{
		return fRemainTime > 0f;
	}

	public void Start(float time)
	{
		fRemainTime = time;
	}

	// 시간을 보내고, 이번에 끝났으면 true
	public bool Tick(float deltaTime)
	{
		if (fRemainTime <= 0f)
			return false;
		fRemainTime -= deltaTime;
		return fRemainTime <= 0f;
	}

	public void Stop()
	{
		fRemainTime = 0f;
	}
}

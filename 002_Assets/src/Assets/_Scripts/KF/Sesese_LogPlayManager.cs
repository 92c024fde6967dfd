using UnityEngine;
using System.Collections.Generic;

// 세세세 게임의 친구 플레이 기록 (서버가 보낸 순서대로) 을 들고 있는다
public class Sesese_LogPlayManager : MonoBehaviour
{
	public static Sesese_LogPlayManager Inst;

	public Dictionary<int, byte[]> dicLogHistory = new Dictionary<int, byte[]>();

	void Awake()
	{
		Inst = this;
	}

	void OnDestroy()
	{
		if (Inst == this)
			Inst = null;
	}

	public void SetLogHistory(int index, byte[] logData)
	{
		dicLogHistory[index] = logData;
	}
}

using System;
using UnityEngine;

// 로딩 영상 재생기: 영상 길이만큼 재생한 뒤 onFinished 를 부른다 (화면 출력은 없음)
public class MoviePlayer : MonoBehaviour
{
	public float fLength = 3f;	// 영상 길이(초)
	public Action<MoviePlayer> onFinished;

	bool bPlaying;
	float fTime;

	public bool isPlaying { get { return bPlaying; } }

	public void Play()
	{
		fTime = 0f;
		bPlaying = true;
	}

	public void Stop()
	{
		bPlaying = false;
	}

	void Update()
	{
		if (!bPlaying)
			return;

		fTime += Time.deltaTime;
		if (fTime >= fLength)
		{
			bPlaying = false;
			if (onFinished != null)
				onFinished(this);
		}
	}
}

/*
 * Plays named sounds, each on its own AudioSource. All sources sit on one GameObject that persists
 * across scenes and is created on first access to Inst. The first Play of a name adds that name's
 * source and asks AssetBundleManager to load the clip by the same name; the load callback stores
 * the clip and plays it. Later plays reuse the stored clip. IsPlay is false for names never
 * played.
 */
using UnityEngine;
using System.Collections.Generic;

// 킹덤 페스티벌(로비, 미니게임) 효과음/배경음: 이름마다 AudioSource 하나, 클립은 번들에서 읽는다
public class ClaySoundManager : MonoBehaviour
{
	static ClaySoundManager inst;
	public static ClaySoundManager Inst
	{
		get
		{
			if (inst == null)
			{
				GameObject go = new GameObject("ClaySoundManager");
				DontDestroyOnLoad(go);
				inst = go.AddComponent<ClaySoundManager>();
			}
			return inst;
		}
	}

	Dictionary<string, AudioSource> dicSource = new Dictionary<string, AudioSource>();

	public void Play(string name)
	{
		Play(name, 1f, false);
	}

	public void Play(string name, bool bLoop)
	{
		Play(name, 1f, bLoop);
	}

	public void Play(string name, float volume, bool bLoop)
	{
		AudioSource source = null;
		if (!dicSource.TryGetValue(name, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			dicSource.Add(name, source);
		}
		// Volume and loop are set before a possible load, so the delayed play uses them.
		source.volume = volume;
		source.loop = bLoop;

		if (source.clip != null)
			source.Play();
		else
			AssetBundleManager.ObjectLoader.LoadObject(name, funcClipLoadCompleted, source);
	}

	void funcClipLoadCompleted(object res, object param)
	{
		AudioSource source = (AudioSource)param;
		source.clip = res as AudioClip;
		// A result that isn't an AudioClip leaves clip null, so nothing plays and the next Play
		// loads again.
		if (source.clip != null)
			source.Play();
	}

	public bool IsPlay(string name)
	{
		AudioSource source = null;
		return dicSource.TryGetValue(name, out source) && source.isPlaying;
	}
}

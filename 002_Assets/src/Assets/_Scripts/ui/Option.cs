/*
 * Option values are read from PlayerPrefs when constructed. They are written back only by Save and
 * applied to audio and texture quality only by Accept.
 */
using UnityEngine;

// 게임 옵션 (FamilyData.option): PlayerPrefs 에 저장하고 소리와 화질에 적용한다
public class Option
{
	public float musicVolume;
	public float effectVolume;
	public bool texQuality;		// true: 고화질
	public bool privateProfile;
	public bool privateQuest;
	public bool haloEffect;

	public Option()
	{
		// Defaults used when no key exists: full volumes, high texture quality, privateProfile and
		// haloEffect on, privateQuest off.
		musicVolume = PlayerPrefs.GetFloat("OptMusicVolume", 1f);
		effectVolume = PlayerPrefs.GetFloat("OptEffectVolume", 1f);
		texQuality = PlayerPrefs.GetInt("OptTexQuality", 1) == 1;
		privateProfile = PlayerPrefs.GetInt("OptPrivateProfile", 1) == 1;	// Kakao messages from friends: on until the player turns them off
		privateQuest = PlayerPrefs.GetInt("OptPrivateQuest", 0) == 1;
		haloEffect = PlayerPrefs.GetInt("OptHaloEffect", 1) == 1;
	}

	public void Copy(Option src)
	{
		musicVolume = src.musicVolume;
		effectVolume = src.effectVolume;
		texQuality = src.texQuality;
		privateProfile = src.privateProfile;
		privateQuest = src.privateQuest;
		haloEffect = src.haloEffect;
	}

	public void Save()
	{
		PlayerPrefs.SetFloat("OptMusicVolume", musicVolume);
		PlayerPrefs.SetFloat("OptEffectVolume", effectVolume);
		// Booleans are stored as 1 or 0, and the constructor treats only 1 as true.
		PlayerPrefs.SetInt("OptTexQuality", texQuality ? 1 : 0);
		PlayerPrefs.SetInt("OptPrivateProfile", privateProfile ? 1 : 0);
		PlayerPrefs.SetInt("OptPrivateQuest", privateQuest ? 1 : 0);
		PlayerPrefs.SetInt("OptHaloEffect", haloEffect ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Settings take effect only when this runs; constructing or copying an Option changes nothing
	/// on screen or in sound.
	/// </summary>
	public void Accept()
	{
		SoundSet();
		// A master texture limit of 0 uses full-size textures; 1 drops one mip level, halving
		// texture width and height.
		QualitySettings.masterTextureLimit = texQuality ? 0 : 1;
	}

	public void SoundSet()
	{
		Managers.Audio._BGVolume = musicVolume;
		Managers.Audio._effectVolume = effectVolume;
	}
}

/*
 * StartCreateCharacter clears any previous copy and sets Loading. Update then retries creating the
 * player copy each frame until one exists, parents it here and moves to Idle, switching to Playing
 * once its animation runs. While bMoveCamera is set, the camera stays fCameraDist in front of the
 * character, looking at a point one unit above it.
 */
using UnityEngine;

// 왕국 축제 화면의 내 캐릭터: UI 용 복제 캐릭터를 만들어 friendCamera 앞에 세운다.
public class CharacterCustomizingEx : MonoBehaviour
{
	public enum ePlay
	{
		None,
		Loading,
		Idle,
		Playing,
	}

	public ePlay play = ePlay.None;
	public Camera friendCamera;
	public bool bMoveCamera = true;
	public float fCameraDist = 3.0f;

	GameObject character;

	public void StartCreateCharacter()
	{
		ClearCharacter();
		play = ePlay.Loading;
	}

	public void ClearCharacter()
	{
		if (character != null)
			Destroy(character);
		character = null;
		play = ePlay.None;
	}

	void Update()
	{
		if (play == ePlay.Loading)
		{
			character = UICharacterMgr.CreatePlayerGO();
			if (character == null)
				return;
			character.transform.parent = transform;
			play = ePlay.Idle;
		}

		if (character == null || friendCamera == null)
			return;

		if (play == ePlay.Idle && character.animation != null && character.animation.isPlaying)
			play = ePlay.Playing;

		if (bMoveCamera)
		{
			Vector3 look = character.transform.position + Vector3.up;
			friendCamera.transform.position = look + character.transform.forward * fCameraDist;
			friendCamera.transform.LookAt(look);
		}
	}
}

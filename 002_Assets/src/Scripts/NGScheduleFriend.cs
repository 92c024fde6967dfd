/*
 * Shows the profile picture of the friend helping with a schedule and plays a short success
 * animation over it. SetFriendData fills both portrait textures from the first friend entry that
 * is flagged as assistor or matches curHelpFriendId. StartFX hides the still portrait, shows and
 * tweens the action portrait and day sprite, and spawns a copy of the success effect. DeleteFX
 * runs after a delay; it resets and hides those, restores the still portrait and destroys the
 * copy.
 */
using UnityEngine;
using System;

public class NGScheduleFriend : MonoBehaviour
{
	public UITexture uiTextureFriend;
	public UITexture uiTextureFriendAction;

	public UISprite uiSpriteDay = null;

	//FX
	public GameObject fxFriendSuccess = null;
	private GameObject tempFX = null;

	/// <summary>
	/// The effect template stays inactive; only its clones are shown.
	/// </summary>
	private void Awake()
	{
		if (fxFriendSuccess != null)
		{
			fxFriendSuccess.SetActive(false);
		}
	}

	public void SetFriendData()
	{
		foreach (FriendData v in Managers.FriendsData.dicAppFriendData.Values)
		{
			if (v != null)
			{
				// Entries that are neither flagged nor equal to curHelpFriendId, ignoring case,
				// are skipped. The chosen entry's flag is cleared, so a later call picks it only
				// by ID, and only one entry is applied.
				if (v.bAssistor == false
				    && v.szUserID.ToLower() != Managers.FriendsData.curHelpFriendId.ToLower())
					continue;

				v.bAssistor = false;
				if (v.image == null)
				{
					v.image = KakaoManager.Instance.GetProfileImg(v.szUserID);
				}

				if (uiTextureFriend != null)
				{
					uiTextureFriend.mainTexture = v.image;

					uiTextureFriend.gameObject.SetActive(true);
				}

				if (uiTextureFriendAction != null)
				{
					uiTextureFriendAction.mainTexture = v.image;
				}
				break;
			}
		}
	}

	/// <summary>
	/// The action portrait is hidden whether activating or deactivating, and the status panel's
	/// left buttons follow bActive.
	/// </summary>
	public void SetActive(bool bActive)
	{
		if (this.gameObject)
		{
			this.gameObject.SetActive(bActive);
		}

		if (uiTextureFriendAction != null)
		{
			uiTextureFriendAction.gameObject.SetActive(false);
		}

		if (UIManager.Inst.ngStatus != null)
		{
			UIManager.Inst.ngStatus.SetLeftButtonsDown(bActive);
		}
	}

	public void StartFX()
	{
		if (uiTextureFriend != null)
		{
			uiTextureFriend.gameObject.SetActive(false);
		}

		if (uiTextureFriendAction != null)
		{
			uiTextureFriendAction.gameObject.SetActive(true);
			PlayAllTweeners(uiTextureFriendAction.gameObject);
		}

		if (uiSpriteDay)
		{
			uiSpriteDay.gameObject.SetActive(true);
			PlayAllTweeners(uiSpriteDay.gameObject);
		}

		SuccessEffect();
	}

	private void SuccessEffect()
	{
		if (fxFriendSuccess != null)
		{
			fxFriendSuccess.SetActive(false);
			// The template is deactivated first, so the clone also starts inactive until it is
			// placed. tempFX holds only the latest clone.
			tempFX = GameObject.Instantiate(fxFriendSuccess) as GameObject;
			if (tempFX)
			{
				if (uiTextureFriendAction != null)
				{
					tempFX.transform.parent = uiTextureFriendAction.gameObject.transform;
					tempFX.transform.position = uiTextureFriendAction.gameObject.transform.position;
					// Moves the clone one unit lower on z than the action portrait.
					tempFX.transform.position += new Vector3(0f, 0f, -1f);
				}

				tempFX.SetActive(true);
			}

			if (Managers.scheduleDialog.scheduleType == ScheduleType.Arbeit)
			{
				// Invoke counts scaled time; for example, at timeScale 2 the delay becomes 0.9 for
				// Arbeit and 0.7 otherwise.
				Invoke("DeleteFX", 1.8f * (1f / Time.timeScale));
			}
			else
			{
				Invoke("DeleteFX", 1.4f * (1f / Time.timeScale));
			}
		}
	}

	private void DeleteFX()
	{
		if (uiTextureFriend != null)
		{
			uiTextureFriend.gameObject.SetActive(true);
		}

		if (uiTextureFriendAction != null)
		{
			ResetAllTweeners(uiTextureFriendAction.gameObject);
			uiTextureFriendAction.gameObject.SetActive(false);
		}

		if (uiSpriteDay)
		{
			ResetAllTweeners(uiSpriteDay.gameObject);
			uiSpriteDay.gameObject.SetActive(false);
		}

		if (tempFX)
		{
			GameObject.Destroy(tempFX);
		}
	}

	void PlayAllTweeners(GameObject go)
	{
		if (go)
		{
			UITweener[] tweeners = go.GetComponentsInChildren<UITweener>(true);
			foreach (UITweener tweener in tweeners)
			{
				if (tweener != null)
				{
					tweener.PlayForward();
				}
			}
		}
	}

	void ResetAllTweeners(GameObject go)
	{
		if (go)
		{
			UITweener[] tweeners = go.GetComponentsInChildren<UITweener>(true);
			foreach (UITweener tweener in tweeners)
			{
				if (tweener != null)
				{
					tweener.ResetToBeginning();
				}
			}
		}
	}
}

/*
 * Shows a speech bubble whose text comes from the dialog table and fades in after a delay; each
 * SetTalk call restarts the tween and cancels any fade-in still pending from an earlier call.
 */
using UnityEngine;
using System;

public class AppraiserItem : MonoBehaviour
{
	public UILabel labelTalk;
	public TweenAlpha tweenAlpha;
	public UISprite spriteBG;

	void Start()
	{
		tweenAlpha.enabled = false;
		labelTalk.color = UICommon.Color(64, 64, 64, 0);
	}

	public void SetTalk(int nRanking, int fDelay, bool bType, bool bsuccess, int speechIdx)
	{
		if (bType)
		{
			// The key is built from the rank and the outcome: rank 2 gives "bubble2_S" on success
			// and "bubble2_F" on failure.
			labelTalk.text = Managers.uiDialog.GetSpeechIdx(0, "bubble" + Convert.ToString(nRanking) + (bsuccess ? "_S" : "_F"), speechIdx);
		}
		else
		{
			labelTalk.text = Managers.uiDialog.GetSpeechIdx(0, "bubble" + Convert.ToString(nRanking), speechIdx);
		}

		tweenAlpha.ResetToBeginning();
		labelTalk.color = UICommon.Color(64, 64, 64, 0);
		spriteBG.width = labelTalk.width + 60;

		CancelInvoke("InvokeDelay");
		Invoke("InvokeDelay", fDelay);
	}
	
	public void InvokeDelay()
	{
		tweenAlpha.Play();
	}
}

/*
 * Runs the 12 lamps around the roulette board. When idle, one lamp at a time fades in and the
 * chase steps forward every second; during a spin, NGRoulette sets the lit index from the board
 * angle, and at the end Glitter fades all lamps and the main tween together. Stepping pauses while
 * tweenAlpha is enabled.
 */
using UnityEngine;

public class NGRouletteLight : MonoBehaviour 
{
    public TweenAlpha tweenAlpha;
	
    private float fTimeMax = 1f;
    private float fTime;

    public TweenAlpha[] transLight = new TweenAlpha[12];

    private int nIndex;

	void Start()
	{
        fTime = fTimeMax;

	    foreach (var trans in transLight)
	    {
	        trans.enabled = false;
            trans.duration = 1f;
	    }

        tweenAlpha.enabled = false;
    }

    void Update()
    {
        if (tweenAlpha.enabled) return;

        if (fTime > 0)
        {
            fTime -= Time.deltaTime;
            if (fTime < 0)
            {
                SetPosition();
            }
        }
    }

    public void SetPosition()
    {
        // Fades out the current lamp and steps to the next, wrapping from the last back to 0.
        transLight[nIndex].alpha = 0;
        transLight[nIndex].enabled = false;

        fTime = fTimeMax;
        nIndex++;

        if (nIndex > transLight.Length - 1)
        {
            nIndex = 0;
        }

        transLight[nIndex].duration = 1f;
        transLight[nIndex].ResetToBeginning();
        transLight[nIndex].PlayForward();
    }

    /// <summary>
    /// 애니메이션커브에서부터 돌림판 각도 인덱스를 받아옴
    /// </summary>
    public void SetPosition(int _nIndex)
    {
        // Restarting the timer stops the idle step from moving the lamp while a spin sets it every
        // frame.
        fTime = fTimeMax;

        if (nIndex != _nIndex)
        {
            transLight[nIndex].alpha = 0;
            transLight[nIndex].enabled = false;

            // An index equal to the length, such as 12 from an angle of 0, wraps to 0.
            nIndex = Mathf.Clamp(_nIndex, 0, transLight.Length);
            if (nIndex == transLight.Length)
                nIndex = 0;

            transLight[nIndex].duration = 3f;
            transLight[nIndex].ResetToBeginning();
            transLight[nIndex].PlayForward();
        }
    }

    public void Glitter()
    {
        foreach (TweenAlpha tween in transLight)
        {
            tween.duration = 3f;
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }
}

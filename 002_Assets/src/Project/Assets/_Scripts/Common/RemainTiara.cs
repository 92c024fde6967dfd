/*
 * Keeps a five-icon counter and its label in step with the static NGStatus counters, polling them
 * every frame. When the count changes, the label shows MAX at the cap or "x" plus the count above
 * it, and the first icons up to the count are lit while the rest are grey. Below the cap, with
 * time remaining, the label is overwritten every frame with an mm:ss countdown.
 */
using UnityEngine;

public class RemainTiara : MonoBehaviour
{
    public UILabel labelCount;
    public UISprite[] spriteTiara = new UISprite[5];

    /// <summary>
    /// Last seen value of NGStatus.ActingPower, used to repaint only on change. It starts at 0, so
    /// icons keep their scene colours until the static count first differs from 0.
    /// </summary>
    private int ActingPower = 0;

	void Update ()
    {
        if (ActingPower != NGStatus.ActingPower)
        {
            ActingPower = NGStatus.ActingPower;

            // A count below the maximum sets no text here; the countdown at the end of Update
            // fills the label instead.
            if (NGStatus.ActingPower == NGStatus.MaxActingPower)
            {
                labelCount.text = "MAX";
            }
            else if ( NGStatus.ActingPower > NGStatus.MaxActingPower )
            {
                labelCount.text = "x" + NGStatus.ActingPower.ToString();
                // The scale tween, if the label has one, is restarted from its beginning on each
                // change while above the cap.
                var punch = labelCount.GetComponent<TweenScale>();
                if (punch != null)
                {
                    punch.ResetToBeginning();
                    punch.Play();
                }
            }

            // For example, a count of 3 lights icons 0 to 2 and greys 3 and 4; any count of 5 or
            // more lights all five.
            for (int i = 0; i < 5; ++i)
            {
                if (NGStatus.ActingPower > i)
                {
                    spriteTiara[i].color = Color.white;
                }
                else
                    spriteTiara[i].color = new Color(.5f, .5f, .5f, 1f);
            }
        }

        // This runs every frame, not only on change. For example, 125.7 seconds becomes 125,
        // giving "02:05", because each "0#" part pads to at least two digits.
        if (NGStatus.ActingPower < NGStatus.MaxActingPower && NGStatus.RemainSec > 0f)
            labelCount.text = string.Format("{0:0#}:{1:0#}", (int)NGStatus.RemainSec / 60, (int)NGStatus.RemainSec % 60);
	}
} // class RemainTiara

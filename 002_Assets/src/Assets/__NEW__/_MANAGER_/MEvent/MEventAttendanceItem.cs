/*
 * Holds the UI references for one attendance day cell, which MEventAttendance.Show fills in after
 * cloning.
 */
using UnityEngine;

public class MEventAttendanceItem : MonoBehaviour
{
	public UILabel labelDay;
	public UILabel labelName;
	public UISprite spriteItem;
	public UISprite spriteSuccess;
	public TweenAlpha tweenSuccessAlpha;
	public TweenScale tweenSuccessScale;

}

/*
 * Pairs an animation name with its clip; the constructor sets only the name.
 */
using UnityEngine;

public class RotAnimInfo
{
	public string szName;
	public AnimationClip aClip;

	public RotAnimInfo(string szName)
	{
		this.szName = szName;
	}
}

// Stand-in for the 2D Toolkit (tk2d) sprite animator: plays a named clip. Sprites are not drawn here, so playing keeps
// the clip name and how long it has played.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string currentClip;
	public float clipTime;

	public void Play(string name)
	{
		currentClip = name;
		clipTime = 0f;
	}

	void Update() { if (currentClip != null) clipTime += Time.deltaTime; }
}

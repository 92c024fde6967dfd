/*
 * Keeps an orthographic camera's orthographicSize in step with the screen's shape, recomputing
 * only when the resolution changes or recalculationNow is set. Start disables the component when
 * there is no camera or it is not orthographic.
 */
using UnityEngine;

/// <summary>
/// 1280 x 720 기준으로 해상도에 맞춰서 orthographicSize가 설정됨
/// </summary>
[System.Obsolete("Use AspectRatio instead")]
public class OrthographicSize : MonoBehaviour
{
	public Vector2 target = new Vector2(4f, 3f);
	private float fRate = 0.75f;
	private Vector2 backupScreenSize = Vector2.zero;

	public bool recalculationNow = false;

	// Use this for initialization
	void Start()
	{
		if (!camera) {
			Debug.LogWarning("OrthographicSize: Camera is not attached");
			enabled = false;
			return;
		}
		if (!camera.orthographic) {
			enabled = false;
			return;
		}
		Update();
	}

	// Update is called once per frame
	void Update()
	{
		if (!camera) {
			enabled = false;
			return;
		}

		if (recalculationNow || backupScreenSize.x != Screen.width || backupScreenSize.y != Screen.height) {
			recalculationNow = false;
			backupScreenSize.x = Screen.width;
			backupScreenSize.y = Screen.height;
			fRate = target.y / target.x;
			// With target 4:3 (fRate 0.75), an 800x800 screen gives 480, while 1280x720 gives 270
			// and is clamped up to 360.
			camera.orthographicSize = Mathf.Clamp(360f * ((float)Screen.height / (float)Screen.width) / fRate, 360f, 10000f);
		}
	}
}

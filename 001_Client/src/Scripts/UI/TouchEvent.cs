using UnityEngine;

/// <summary>
/// 터치 입력 : 화면 좌표를 GUI 좌표로, 여러 손가락 드래그 확인
/// </summary>
public class TouchEvent
{
	static int dragCount;

	public static Vector2 GUIPosition(Vector3 screenPosition)
	{
		return new Vector2(screenPosition.x, Screen.height - screenPosition.y);
	}

	// 매 프레임 움직인 손가락 수를 센다
	public static void Update()
	{
		dragCount = 0;
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Moved)
				dragCount++;
		}
	}

	public static bool IsMultiDrag(int count)
	{
		return dragCount >= count;
	}
}

using UnityEngine;

// 순위 목록을 비추는 카메라: 주어진 항목(월드 위치)이 화면 맨 위(TopOn) 또는 맨 아래(BottomOn)에 오도록 카메라를 옮긴다
public class UITopOnChild : MonoBehaviour
{
	// 화면 높이의 절반 (직교 카메라면 orthographicSize)
	float HalfHeight
	{
		get
		{
			Camera cam = GetComponent<Camera>();
			return (cam != null && cam.orthographic) ? cam.orthographicSize : 0f;
		}
	}

	public void TopOn(Vector3 worldPos)
	{
		MoveY(worldPos.y - HalfHeight);
	}

	public void BottomOn(Vector3 worldPos)
	{
		MoveY(worldPos.y + HalfHeight);
	}

	void MoveY(float y)
	{
		Vector3 pos = transform.position;
		pos.y = y;
		transform.position = pos;
	}
}

using UnityEngine;

// 컬러 휠의 채도/명도 선택 사각형: 썸을 끌면 현재 색상(hue)과 합쳐 색을 알린다.
public class UISelectColor : MonoBehaviour
{
	public delegate void SetColorDelegate(Color color);
	public SetColorDelegate onSetColor;

	public GameObject goThumb;
	public UISprite sprHue;
	public float size = 200f;

	float hue;

	/// <summary> 색상 슬라이더가 바뀜 </summary>
	public void SetHue(float h)
	{
		hue = h;
		sprHue.color = new HSBColor(hue, 1f, 1f).ToColor();
		Apply();
	}

	/// <summary> 알리지 않고 썸을 색에 맞춤 </summary>
	public void SetHSB(float h, float s, float b)
	{
		hue = h;
		sprHue.color = new HSBColor(hue, 1f, 1f).ToColor();
		goThumb.transform.localPosition = new Vector3((s - 0.5f) * size, (b - 0.5f) * size, goThumb.transform.localPosition.z);
	}

	void OnDrag(Vector2 delta)
	{
		Vector3 pos = goThumb.transform.localPosition + new Vector3(delta.x, delta.y, 0f);
		float half = size * 0.5f;
		pos.x = Mathf.Clamp(pos.x, -half, half);
		pos.y = Mathf.Clamp(pos.y, -half, half);
		goThumb.transform.localPosition = pos;
		Apply();
	}

	void Apply()
	{
		Vector3 pos = goThumb.transform.localPosition;
		Color color = new HSBColor(hue, pos.x / size + 0.5f, pos.y / size + 0.5f).ToColor();
		if (onSetColor != null)
			onSetColor(color);
	}
}

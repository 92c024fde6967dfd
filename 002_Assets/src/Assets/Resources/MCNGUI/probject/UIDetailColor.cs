using UnityEngine;

// 컬러 휠의 색상(hue) 슬라이더. bSliderUpdate 가 false 면 코드에서 바꾼 값 한 번은 알리지 않는다.
public class UIDetailColor : MonoBehaviour
{
	public UISlider slider;
	public UISelectColor selColor;
	[HideInInspector]
	public bool bSliderUpdate = true;

	void Awake()
	{
		EventDelegate.Add(slider.onChange, OnChange);
	}

	void OnChange()
	{
		if (!bSliderUpdate)
		{
			bSliderUpdate = true;
			return;
		}
		selColor.SetHue(slider.value);
	}
}

using UnityEngine;

// 컬러 휠: 색상 슬라이더(detailColor)와 채도/명도 선택(selColor)
public class UIColorWheel : MonoBehaviour
{
	public UISelectColor selColor;
	public UIDetailColor detailColor;

	/// <summary> 휠을 주어진 색에 맞춤 (알리지 않음) </summary>
	public void SetColor(Color color)
	{
		HSBColor hsb = new HSBColor(color);
		detailColor.bSliderUpdate = false;
		detailColor.slider.value = hsb.h;
		detailColor.bSliderUpdate = true;
		selColor.SetHSB(hsb.h, hsb.s, hsb.b);
	}
}

using UnityEngine;

// IMGUI 화면 비율: 가로 1280 기준으로 그린 GUI 를 단말기 화면에 맞춘다
public static class Rate
{
	public const float BASE_WIDTH = 1280f;
	static int width, height;

	public static float Scale
	{
		get { return Screen.width / BASE_WIDTH; }
	}

	// 화면 크기가 지난번 확인 뒤 바뀌었나
	public static bool isChange()
	{
		if (width == Screen.width && height == Screen.height)
			return false;
		width = Screen.width;
		height = Screen.height;
		return true;
	}

	public static void ScaleGUI()
	{
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Scale, Scale, 1f));
	}

	// 글꼴이 없는 스킨은 공용 큰 글꼴을 쓴다
	public static GUISkin Skin(GUISkin skin)
	{
		if (skin != null && skin.font == null)
			skin.font = UICommon.fontBig;
		return skin;
	}
}

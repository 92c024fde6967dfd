using System;
using UnityEngine;

/// <summary>
/// UI 공용 함수 : 색, 폰트, 화면 영역, 조사 처리, 날짜 저장
/// </summary>
public class UICommon
{
	public static Font fontBig;

	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}

	public static Color Color(int r, int g, int b)
	{
		return Color(r, g, b, 255);
	}

	public static Color Color(int r, int g, int b, int a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	// 곡선의 비율을 min~max 로 (돌림판은 끝 값을 음수 비율로 둔다)
	public static float ClampRate(float value, float min, float max)
	{
		return min + (max - min) * value;
	}

	// 0~1 비율을 cos 곡선으로 부드럽게 min~max 로
	public static float ClampRateCos(float rate, float min, float max)
	{
		return min + (max - min) * (1f - Mathf.Cos(Mathf.Clamp01(rate) * Mathf.PI)) * 0.5f;
	}

	// point 를 pivot 기준으로 회전 (angle 은 Z축 각도)
	public static Vector3 RotateAroundPivot(float angle, Vector3 point, Vector3 pivot)
	{
		return RotateAroundPivot(Quaternion.Euler(0f, 0f, angle), point, pivot);
	}

	public static Vector3 RotateAroundPivot(Quaternion rotation, Vector3 point, Vector3 pivot)
	{
		return rotation * (point - pivot) + pivot;
	}

	public static Rect CenterRect(float width, float height)
	{
		return new Rect((Screen.width - width) * 0.5f, (Screen.height - height) * 0.5f, width, height);
	}

	public static Rect GUIToScreenRect(Rect rect)
	{
		Vector2 pos = GUIUtility.GUIToScreenPoint(new Vector2(rect.x, rect.y));
		return new Rect(pos.x, pos.y, rect.width, rect.height);
	}

	public static void Label(Rect rect, string text, GUIStyle style)
	{
		GUI.Label(rect, text, style);
	}

	// 입력된 이름이 글자와 숫자로만 되어 있으면 받아들인다
	public static void CheckName(ref string name, string newName)
	{
		foreach (char c in newName)
		{
			if (!char.IsLetterOrDigit(c))
				return;
		}
		name = newName;
	}

	// "을(를)", "이(가)", "은(는)", "과(와)", "(으)로" 를 앞 글자의 받침에 맞게 고른다
	static readonly string[][] postpositions =
	{
		new[] { "을(를)", "을", "를" }, new[] { "이(가)", "이", "가" }, new[] { "은(는)", "은", "는" },
		new[] { "과(와)", "과", "와" }, new[] { "(으)로", "으로", "로" }, new[] { "이(여)", "이여", "여" },
	};

	public static string Postposition(string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		foreach (string[] p in postpositions)
		{
			int i;
			while ((i = text.IndexOf(p[0])) >= 0)
			{
				bool batchim = i > 0 && text[i - 1] >= '가' && text[i - 1] <= '힣' && (text[i - 1] - '가') % 28 != 0;
				if (p[2] == "로" && i > 0 && (text[i - 1] - '가') % 28 == 8)
					batchim = false;	// ㄹ 받침 뒤에는 "로"
				text = text.Substring(0, i) + (batchim ? p[1] : p[2]) + text.Substring(i + p[0].Length);
			}
		}
		return text;
	}

	public static void Postposition(ref string text)
	{
		text = Postposition(text);
	}

	public static void SetDay(string key, DateTime date)
	{
		PlayerPrefs.SetString(key, date.ToString("yyyy-MM-dd"));
		PlayerPrefs.Save();
	}

	// 저장된 날짜에서 오늘까지 지난 날 수. 저장된 날짜가 없으면 date 는 DateTime.MinValue
	public static int GetDay(string key, out DateTime date)
	{
		if (!DateTime.TryParse(PlayerPrefs.GetString(key, ""), out date))
			date = DateTime.MinValue;
		return (DateTime.Now.Date - date.Date).Days;
	}

	public static void DeleteDay(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}
}

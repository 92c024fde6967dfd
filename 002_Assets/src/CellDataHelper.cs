using UnityEngine;

// 지형 셀 속성 (발자국 이펙트의 재질). 현재 씬의 셀 맵 Resources "CellData/<씬 이름>" 을 읽는다:
// 한 줄이 z 한 칸, 쉼표로 구분한 x 칸마다 재질 비트 (1 유닛 = 1 칸). 셀 맵이 없거나 범위 밖이면 기본 지면(0).
public static class CellDataHelper
{
	public class CellProperty
	{
		public byte byMaterial;
	}

	static string s_szScene;
	static string[] s_rows = new string[0];

	public static CellProperty GetCellProperty(float x, float z)
	{
		if (s_szScene != Application.loadedLevelName)
		{
			s_szScene = Application.loadedLevelName;
			TextAsset map = Resources.Load("CellData/" + s_szScene, typeof(TextAsset)) as TextAsset;
			s_rows = map != null ? map.text.Split('\n') : new string[0];
		}

		CellProperty prop = new CellProperty();
		int ix = Mathf.FloorToInt(x), iz = Mathf.FloorToInt(z);
		if (iz >= 0 && iz < s_rows.Length)
		{
			string[] cells = s_rows[iz].Trim().Split(',');
			if (ix >= 0 && ix < cells.Length) byte.TryParse(cells[ix], out prop.byMaterial);
		}
		return prop;
	}

	// 재질 비트 중 가장 높은 것의 번호 (1 ~ 8), 없으면 0
	public static int ConvertCellProperty(CellProperty prop)
	{
		for (int i = 7; i >= 0; i--)
			if ((prop.byMaterial & (1 << i)) != 0) return i + 1;
		return 0;
	}
}

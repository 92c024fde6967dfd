// Stand-in for HSBColor (Unify community wiki script): a colour as hue, saturation, brightness and alpha (each 0..1),
// converted to and from RGB.
using UnityEngine;

public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a) { this.h = h; this.s = s; this.b = b; this.a = a; }
	public HSBColor(float h, float s, float b) : this(h, s, b, 1f) { }
	public HSBColor(Color col) { this = FromColor(col); }

	public static HSBColor FromColor(Color color)
	{
		HSBColor ret = new HSBColor(0f, 0f, 0f, color.a);
		float r = color.r, g = color.g, bl = color.b;
		float max = Mathf.Max(r, Mathf.Max(g, bl));
		if (max <= 0f) return ret;
		float min = Mathf.Min(r, Mathf.Min(g, bl));
		float dif = max - min;
		if (max > min)
		{
			if (g == max) ret.h = (bl - r) / dif * 60f + 120f;
			else if (bl == max) ret.h = (r - g) / dif * 60f + 240f;
			else if (bl > g) ret.h = (g - bl) / dif * 60f + 360f;
			else ret.h = (g - bl) / dif * 60f;
			if (ret.h < 0f) ret.h += 360f;
		}
		ret.h /= 360f;
		ret.s = dif / max;
		ret.b = max;
		return ret;
	}

	public static Color ToColor(HSBColor hsb)
	{
		float r = hsb.b, g = hsb.b, bl = hsb.b;
		if (hsb.s != 0f)
		{
			float max = hsb.b, dif = hsb.b * hsb.s, min = hsb.b - dif, h = hsb.h * 360f;
			if (h < 60f) { r = max; g = h * dif / 60f + min; bl = min; }
			else if (h < 120f) { r = -(h - 120f) * dif / 60f + min; g = max; bl = min; }
			else if (h < 180f) { r = min; g = max; bl = (h - 120f) * dif / 60f + min; }
			else if (h < 240f) { r = min; g = -(h - 240f) * dif / 60f + min; bl = max; }
			else if (h < 300f) { r = (h - 240f) * dif / 60f + min; g = min; bl = max; }
			else if (h <= 360f) { r = max; g = min; bl = -(h - 360f) * dif / 60f + min; }
			else { r = 0f; g = 0f; bl = 0f; }
		}
		return new Color(Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(bl), hsb.a);
	}

	public Color ToColor() { return ToColor(this); }
}

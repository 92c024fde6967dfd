/*
 * Static immediate-mode drawing helpers: style lookup with a fallback, a texture scaled and
 * rotated about a pivot, and raw GL quads and lines for a cooldown sweep, rotated UVs and
 * polylines. The GL calls draw at once, so the cooldown and UV methods act only on Repaint events,
 * and InitCooltime supplies the material DrawCooltime sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMacro
{
	public static Color barRed	 = UICommon.Color(189,  43,  46, 255);
	public static Color barGreen = UICommon.Color(145, 205,   9, 255);
	public static Color barBlue	 = UICommon.Color( 90, 200, 220, 255);
	
	public enum TextAnchor
	{
		None			=   0,
		Left              = 1,
		Center            = 2,
		Right             = 3,
		/// <summary>
		/// BIT is 15, covering the low bits where Left, Center and Right (1 to 3) sit; each value
		/// from Fraction up is a single higher bit.
		/// </summary>
		BIT					  = 15,
		Fraction          = 16,
		Time              = 32,
		Float             = 64,
		TextOnly          = 128,
	}

	public static GUISkin commonSkin = null;

	// Use this for getting style. 
	public static GUIStyle GetStyle(GUISkin skin, string name)
	{
		GUIStyle style = skin.GetStyle(name);
		// A skin without the named style gives callers a blank GUIStyle instead of null.
		if (style == null) {
			style = new GUIStyle();
		}
		return style;
	}

	public static void DrawTexture(Rect rc, Texture2D tex, Vector2 pivot, Vector2 scale, float angle)
	{
		Matrix4x4 matrixOld = GUI.matrix;
		// Resetting to identity lets the scale and rotate calls build only the local pivot
		// transform, which is then applied after the existing GUI matrix and undone once the
		// texture is drawn.
		GUI.matrix = Matrix4x4.identity;
		GUIUtility.ScaleAroundPivot(scale, pivot);
		GUIUtility.RotateAroundPivot(angle, pivot);
		GUI.matrix = matrixOld * GUI.matrix;
		GUI.DrawTexture(rc, tex);
		GUI.matrix = matrixOld;
	}
	
	private static Material matCooltime = null;
	
	public static void InitCooltime(Material _matCooltime)
	{
		matCooltime = _matCooltime;
	}
	
	// 쿨타임 표시 (Rotate Cutoff)
	public static void DrawCooltime(Rect rect, Color color, float fCutoff)
	{
		if (Event.current.type != EventType.Repaint) {
			return;
		}
		
		// Keeps the cutoff strictly inside 0 to 1, so 1.2 becomes 0.9999 and 0 becomes 0.0001.
		fCutoff = Mathf.Clamp(fCutoff, 0.0001f, 0.9999f);
		
		if (matCooltime != null) {
			matCooltime.SetVector("_Color", color);
			matCooltime.SetFloat("_Cutoff", fCutoff);
			matCooltime.SetPass(0);
		}
		
		rect = UICommon.GUIToScreenRect(rect);
		
		Vector2 pos, size;
		Matrix4x4 mat = GUI.matrix;
		// The rect is converted to screen space and its top-left and bottom-right corners pushed
		// through the GUI matrix; size holds the bottom-right corner, not a width and height.
		pos = mat.MultiplyPoint(new Vector2(rect.xMin, rect.yMin));
		size = GUI.matrix.MultiplyPoint(new Vector2(rect.xMax, rect.yMax));
		
		GL.PushMatrix();
		// Top is 0 so y grows downward like GUI coordinates; the quad maps V=1 to the top edge.
		GL.LoadPixelMatrix(0.0f, Screen.width, Screen.height, 0.0f);
		GL.Begin(GL.QUADS);
		GL.TexCoord(new Vector3(0.0f, 1.0f, 0));
		GL.Vertex(new Vector3(pos.x, pos.y, 0));
		GL.TexCoord(new Vector3(1.0f, 1.0f, 0));
		GL.Vertex(new Vector3(size.x, pos.y, 0));
		GL.TexCoord(new Vector3(1.0f, 0.0f, 0));
		GL.Vertex(new Vector3(size.x, size.y, 0));
		GL.TexCoord(new Vector3(0.0f, 0.0f, 0));
		GL.Vertex(new Vector3(pos.x, size.y, 0));
		GL.End();
		GL.PopMatrix();

	}
	
	// UV Rotate
	public static void DrawUVRotate(Rect rect, Material material, float angle)
	{
		if (Event.current.type != EventType.Repaint) {
			return;
		}
		
		material.SetPass(0);
		
		rect = UICommon.GUIToScreenRect(rect);
		
		Vector2 pos, size;
		Matrix4x4 mat = GUI.matrix;
		pos = mat.MultiplyPoint(new Vector2(rect.xMin, rect.yMin));
		size = GUI.matrix.MultiplyPoint(new Vector2(rect.xMax, rect.yMax));
		
		GL.PushMatrix();
		GL.LoadPixelMatrix(0.0f, Screen.width, Screen.height, 0.0f);
		GL.Begin(GL.QUADS);
		// Each corner's texture coordinate goes through UICommon.RotateAroundPivot about the UV
		// centre (0.5, 0.5), so angle turns the sampled image inside a fixed quad.
		GL.TexCoord( UICommon.RotateAroundPivot(angle, new Vector3(0.0f, 1.0f, 0), new Vector2(0.5f, 0.5f)) );
		GL.Vertex(new Vector3(pos.x, pos.y, 0));
		GL.TexCoord( UICommon.RotateAroundPivot(angle, new Vector3(0.0f, 0.5f, 0), new Vector2(0.5f, 0.5f)) );
		GL.Vertex(new Vector3(pos.x, size.y, 0));
		GL.TexCoord( UICommon.RotateAroundPivot(angle, new Vector3(0.5f, 0.5f, 0), new Vector2(0.5f, 0.5f)) );
		GL.Vertex(new Vector3(size.x, size.y, 0));
		GL.TexCoord( UICommon.RotateAroundPivot(angle, new Vector3(0.5f, 1.0f, 0), new Vector2(0.5f, 0.5f)) );
		GL.Vertex(new Vector3(size.x, pos.y, 0));
		GL.End();
		GL.PopMatrix();

	}

	static Material lineMaterial = null;

	public static void DrawLine(List<Vector2> listPos, Color color, float width)
	{
        if (lineMaterial == null)
        {
            // Built once on first use and hidden from the scene and from saving; its shader blends
            // by source alpha with depth writes and culling off.
            lineMaterial = new Material("Shader \"Lines/Colored Blended\" {" +
                   "SubShader { Pass { " +
                   "   BindChannels { Bind \"Color\",color }" +
                   "   Blend SrcAlpha OneMinusSrcAlpha" +
                   "   ZWrite Off Cull Off Fog { Mode Off }" +
                   "} } }");
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        }

		lineMaterial.SetPass(0);
		GL.Color(color);
		// Widths up to 1 draw one GL line per consecutive pair of points, and fewer than two
		// points emit no vertices. No pixel matrix is loaded here, so the current matrix applies.
		if (width <= 1.0f) {
			GL.Begin(GL.LINES);

			for (int i = 0; i < listPos.Count - 1; ++i)
			{
				GL.Vertex(listPos[i]);
				GL.Vertex(listPos[i + 1]);
			}
		} else {
			// Wider lines become one quad per segment: both ends are pushed outward along the
			// segment by width, and the corners are offset by plus and minus a vector of length
			// width.
			GL.Begin(GL.QUADS);
			Vector3 p1;
			Vector3 p2;
			for (int i = 0; i < listPos.Count - 1; ++i) {
				Vector3 pos1 = listPos[i];
				Vector3 pos2 = listPos[i + 1];
				p1 = new Vector3(pos2.y, pos1.x);
				p2 = new Vector3(pos1.y, pos2.x);
				Vector3 n = p1 - p2;
				Vector3 normal = n.normalized * width;
				Vector3 v1 = new Vector3(pos1.x, pos1.y);
				Vector3 v2 = new Vector3(pos2.x, pos2.y);
				v1 += (v1 - v2).normalized * width;
				v2 += (v2 - v1).normalized * width;
				GL.Vertex(v1 - normal);
				GL.Vertex(v1 + normal);
				GL.Vertex(v2 + normal);
				GL.Vertex(v2 - normal);
			}
		}
		
		GL.End();
	}
}

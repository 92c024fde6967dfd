/*
 * Draws sub-rectangles of one texture atlas by key. Add turns a pixel rect measured from the
 * top-left into texture coordinates measured from the bottom-left and caches it with its pixel
 * size, which Draw looks up. On a 256x256 texture, pixel rect (0, 0, 64, 32) becomes x 0 to 0.25
 * and y 0.875 to 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITextureUV
{
	public Texture2D tex;

	//참조용
	public float texWidth; 
	public float texHeight;
	Dictionary<string, UVData> dicUV = new Dictionary<string, UVData>();
	
	public UITextureUV(Texture2D tex)
	{
		this.tex = tex;

		texWidth = (float)tex.width;
		texHeight = (float)tex.height;
	}
	
	public void Add(string key, Rect uv)
	{
		// The first Add for a key wins; later ones with the same key are ignored.
		if (!dicUV.ContainsKey(key)) {
			Rect uvNormalized = Rect.MinMaxRect(uv.xMin / texWidth, 1f - uv.yMax / texHeight, uv.xMax / texWidth, 1f - uv.yMin / texHeight);
			dicUV.Add(key, new UVData(uvNormalized, uv.width, uv.height));
		}
	}
	
	public void Draw(float x, float y, string key)
	{
		if (dicUV.ContainsKey(key)) {
			UVData ud = dicUV[key];
			GUI.DrawTextureWithTexCoords(new Rect(x, y, ud.width, ud.height), tex, ud.uv);
		} else {
			// An unknown key draws nothing and only logs the key.
			Debug.Log(key);
		}
	}

	public void Draw(Rect rc, string key)
	{
		if (dicUV.ContainsKey(key)) {
			UVData ud = dicUV[key];
			GUI.DrawTextureWithTexCoords(rc, tex, ud.uv);
		} else {
			Debug.Log(key);
		}
	}

	public static void Draw(Texture2D tex, Rect rc, Rect uv)
	{
		float texWidth = (float)tex.width;
		float texHeight = (float)tex.height;
		Rect uvNormalized = Rect.MinMaxRect(uv.xMin / texWidth, 1f - uv.yMax / texHeight, uv.xMax / texWidth, 1f - uv.yMin / texHeight);

		GUI.DrawTextureWithTexCoords(rc, tex, uvNormalized);
	}

	private class UVData
	{
		public Rect uv;
		public float width;
		public float height;

		public UVData(Rect uv, float width, float height)
		{
			this.uv = new Rect(uv);
			this.width = width;
			this.height = height;
		}
	}
}

/*
 * Turns a string with inline "<Color=" tags into coloured text segments laid out side by side on
 * one line, and draws them as labels centred on a rect. Set parses and measures the segments with
 * the shared style and must run before Draw. ClearTag uses the same parsing to return only the
 * text.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class ColorText
{
    [Serializable]
    public class TextData
    {
        public Rect rc;
        public Color color;
        public string text;

        /// <summary>
        /// Width of "_" in the first style ever passed in. It is cached once and reused for every
        /// instance and every style.
        /// </summary>
        static float underline;

        public TextData(float x, Color color, string text, GUIStyle style)
        {
            if (underline == 0.0f)
            {
                Vector2 rcUnder = style.CalcSize(new GUIContent("_"));
                underline = rcUnder.x;
            }

            this.color = color;
            this.text = text;

            // The text is measured with "_" appended and then the underscore's width is removed. x
            // is the running sum of the earlier segments' widths.
            Vector2 rc = style.CalcSize(new GUIContent(text + "_"));
            this.rc = new Rect(x, 0, rc.x - underline, rc.y);
        }
    }

    public Rect rcSize;

    public GUIStyle style = new GUIStyle();
    public List<TextData> data = new List<TextData>();

    static string[] separator = new string[] { "<Color=" };

    public void Set(string text)
    {
        data.Clear();

        float fSize = 0.0f;
        string[] asplit = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < asplit.Length; ++i)
        {
            // A segment is coloured only when its seventh character is '>'. The six characters
            // before it are read as hex pairs, so "FF0000>Hi" gives 255,0,0 and the text "Hi".
            // Non-hex digits there make Convert.ToInt32 throw.
            if (asplit[i].Length > 6 && asplit[i][6] == '>')
            {
                // 색상입력
                int r = Convert.ToInt32(asplit[i].Substring(0, 2), 16);
                int g = Convert.ToInt32(asplit[i].Substring(2, 2), 16);
                int b = Convert.ToInt32(asplit[i].Substring(4, 2), 16);

                data.Add(new TextData(fSize, UICommon.Color(r, g, b), asplit[i].Substring(7), style));
            }
            else
            {
                // 일반색상
                data.Add(new TextData(fSize, Color.white, asplit[i], style));
            }

            fSize += data[data.Count - 1].rc.width;
        }

        rcSize = new Rect(0, 0, fSize, data.Count > 0 ? data[data.Count - 1].rc.height : 0);
    }

    public void Draw(Rect rc)
    {
        // Only the position changes here; the size stays what Set measured.
        rcSize.center = rc.center;

        GUI.BeginGroup(rcSize);
        {
            foreach (TextData item in data)
            {
                style.normal.textColor = item.color;
                GUI.Label(item.rc, item.text, style);
            }
        }
        GUI.EndGroup();
    }

    static public string ClearTag(string text)
    {
        string rtn = "";
        string[] asplit = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < asplit.Length; ++i)
        {
            if (asplit[i].Length > 6 && asplit[i][6] == '>')
            {
                // 색상입력
                rtn += asplit[i].Substring(7);
            }
            else
            {
                // 일반색상
                rtn += asplit[i];
            }
        }

        return rtn;
    }
}

/*
 * Collects Unity log messages into a bounded list once Set enables the log callback, and forwards
 * each one to an optional static handler. Draw renders them with IMGUI as a scrolling list above a
 * 200-pixel detail pane, which shows the clicked message with its stack trace. ObjectSerializer
 * turns an object of a given type into an indented XML string and back, logging XML errors and
 * returning an empty string or null for them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIConsole
{
    public delegate void FuncConsole(string message, string stackTrace, LogType type);
    /// <summary>
    /// Optional hook shared by all instances. HandleLog calls it after storing each message.
    /// </summary>
    public static FuncConsole funcConsole;
    private struct ConsoleMessage
    {
        public readonly string message;
        public readonly string stackTrace;
        public readonly LogType type;

        public ConsoleMessage(string message, string stackTrace, LogType type)
        {
            this.message = message;
            this.stackTrace = stackTrace;
            this.type = type;
        }
    }

    private bool bUse;
    private int max;
    /// <summary>
    /// Registers or clears the application's single log callback, so enabling one instance replaces
    /// any other handler. max caps how many entries are kept.
    /// </summary>
    public void Set(bool bUse, int max)
    {
        this.bUse = bUse;
        this.max = max;

        if (bUse)
        {
            Application.RegisterLogCallback(HandleLog);
        }
        else
        {
            Application.RegisterLogCallback(null);
        }
    }

    public void Clear()
    {
        entries.Clear();
        nSelect = -1;
    }

    private List<ConsoleMessage> entries = new List<ConsoleMessage>();
    private int nSelect = -1;
    private GUIStyle styleTextArea;
    private GUIStyle styleLabel;
    private Vector2 pos2;

    void HandleLog(string message, string stackTrace, LogType type)
    {
        // Keeps only the newest max entries by dropping the oldest before each add.
        if (entries.Count >= max)
        {
            entries.RemoveAt(0);
        }

        ConsoleMessage entry = new ConsoleMessage(message, stackTrace, type);
        entries.Add(entry);

        if (funcConsole != null)
        {
            funcConsole(message, stackTrace, type);
        }
    }

    public void Draw(Rect rc, ref Vector2 pos)
    {
        if (styleTextArea == null)
        {
            styleTextArea = new GUIStyle(GUI.skin.textArea);
            styleTextArea.wordWrap = false;
            styleTextArea.fontSize = 24;
        }

        if (styleLabel == null)
        {
            styleLabel = new GUIStyle(GUI.skin.label);
            styleLabel.wordWrap = false;
            styleLabel.fontSize = 24;
        }

        GUI.Box(rc, "");

        rc.yMax -= 200;
        Rect rcText = new Rect(0, 0, rc.width, 25);

        // Only the visible rows are drawn, and maxLine is the number of rows that fit plus one for
        // a partly shown row. Example: a 500-pixel list with 25-pixel rows gives 21, and scrolled
        // to y=260 the drawing starts at row 10, at y=250.
        int maxLine = (int)(rc.height / rcText.height) + 1;
        pos = GUI.BeginScrollView(rc, pos, new Rect(0, 0, rc.width - 20, entries.Count * rcText.height));
        {
            int nStart = Mathf.Clamp((int)pos.y / (int)rcText.height, 0, entries.Count);
            rcText.y = nStart * rcText.height;

            for (int n = nStart; n < nStart + maxLine && n < entries.Count; ++n)
            {
                ConsoleMessage stMsg = entries[n];
                switch (stMsg.type)
                {
                    case LogType.Error:
                    case LogType.Exception: GUI.contentColor = Color.red; break;
                    case LogType.Warning: GUI.contentColor = Color.yellow; break;
                    default: GUI.contentColor = Color.white; break;
                }

                // The selected row uses the text-area style so it stands out from the plain
                // labels.
                GUI.Label(rcText, stMsg.message, nSelect == n ? styleTextArea : styleLabel);

                // select
                if (Event.current.type == EventType.MouseUp && rcText.Contains(Event.current.mousePosition))
                {
                    nSelect = n;
                    pos2 = Vector2.zero;
                }

                rcText.y += rcText.height;
            }
        }
        GUI.EndScrollView();
        // Reset so that controls drawn after the console are not tinted by the last row's colour.
        GUI.contentColor = Color.white;

        rc.y = rc.yMax;
        rc.height = 200;

        // The detail content has a fixed 2000x500 area whatever the message length.
        Rect rcBox = new Rect(0, 0, 2000, 500);
        pos2 = GUI.BeginScrollView(rc, pos2, rcBox);
        if (nSelect != -1)
        {
            GUI.Label(rcBox, entries[nSelect].message + "\n\n" + entries[nSelect].stackTrace, styleTextArea);
        }
        else
        {
            GUI.Label(rcBox, "");
        }
        GUI.EndScrollView();
    }
}

public class ObjectSerializer
{
    /// <summary>
    /// Writes the object as indented XML into the string builder. An XmlException is logged and
    /// gives an empty string.
    /// </summary>
    static public string Serialize(object pObject, System.Type type)
    {
        System.Xml.Serialization.XmlSerializer Ser = new System.Xml.Serialization.XmlSerializer(type);

        System.Text.StringBuilder SB = new System.Text.StringBuilder();

        string strData = "";

        try
        {
            System.IO.TextWriter tw = new System.IO.StringWriter(SB);

            using (System.Xml.XmlTextWriter PrjFile = new System.Xml.XmlTextWriter(tw))
            {
                PrjFile.Formatting = System.Xml.Formatting.Indented;

                Ser.Serialize(PrjFile, pObject);

                strData = SB.ToString();
            }
        }
        catch (System.Xml.XmlException Ex)
        {
            strData = "";
            Debug.Log("ObjectSerializer:Serialize XmlException " + Ex.Message);
        }

        return strData;
    }

    static public object Deserialize(string strData, System.Type type)
    {
        object pObject = null;

        try
        {
            System.Xml.Serialization.XmlSerializer Ser = new System.Xml.Serialization.XmlSerializer(type);

            using (System.IO.TextReader tr = new System.IO.StringReader(strData))
            using (System.Xml.XmlTextReader xr = new System.Xml.XmlTextReader(tr))
            {
                // A null XmlResolver stops external entities from being fetched, and only
                // significant whitespace is reported.
                xr.XmlResolver = null;
                xr.WhitespaceHandling = System.Xml.WhitespaceHandling.Significant;
                xr.Normalization = true;

                pObject = Ser.Deserialize(xr);
            }
        }
        catch (System.Xml.XmlException Ex)
        {
            pObject = null;
            Debug.Log("ObjectSerializer:Deserialize XmlException " + Ex.Message);
        }
        catch (System.InvalidOperationException Ex)
        {
            pObject = null;
            Debug.Log("ObjectSerializer:Deserialize InvalidOperationException " + Ex.Message);
        }

        return pObject;
    }
}

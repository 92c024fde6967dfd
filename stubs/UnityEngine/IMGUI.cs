// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI and GL. Nothing is laid out or drawn: buttons are
// never pressed, text fields give back their text, sizes are measured with a fixed character size.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// mouseUp repeats MouseUp's value 1, so the two names compare equal.
	/// </summary>
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12, mouseUp = 1 }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Layout;
		public Vector2 mousePosition;
		public int button, clickCount;
		public KeyCode keyCode;
		public char character;
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag; } }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public void Use() { type = EventType.Used; }
		/// <summary>
		/// Only a bare KeyCode name is parsed, without regard to case, and anything else gives
		/// KeyCode.None. Unity also reads modifier prefixes in this string.
		/// </summary>
		public static Event KeyboardEvent(string key) { return new Event { type = EventType.KeyDown, keyCode = System.Enum.TryParse(key, true, out KeyCode k) ? k : KeyCode.None }; }
		public override bool Equals(object obj) { return obj is Event e && e.type == type && e.keyCode == keyCode; }
		public override int GetHashCode() { return (int)type ^ (int)keyCode; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyleState { public Color textColor = Color.black; public Texture2D background; }
	public class RectOffset
	{
		public int left, right, top, bottom;
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
		public Rect Remove(Rect r) { return new Rect(r.x + left, r.y + top, r.width - horizontal, r.height - vertical); }
		public Rect Add(Rect r) { return new Rect(r.x - left, r.y - top, r.width + horizontal, r.height + vertical); }
	}

	public class GUIStyle
	{
		static GUIStyle s_none;
		public static GUIStyle none { get { return s_none ?? (s_none = new GUIStyle { name = "none" }); } }
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState(), focused = new GUIStyleState();
		public RectOffset padding = new RectOffset(), margin = new RectOffset(), border = new RectOffset();
		public TextAnchor alignment;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public bool wordWrap, richText, stretchWidth, stretchHeight;
		public float fixedWidth, fixedHeight;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name; alignment = other.alignment; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle;
			wordWrap = other.wordWrap; richText = other.richText; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			// The copy shares the original's RectOffset and GUIStyleState objects, so changing
			// copy.padding.left also changes the original. Unity's copy gets its own.
			padding = other.padding; margin = other.margin; border = other.border;
			normal = other.normal; active = other.active; hover = other.hover; focused = other.focused;
		}
		/// <summary>
		/// Sizes come from a fixed character width instead of Unity's font measurement. For
		/// example, "abc" at fontSize 0 measures 3 × 8.4 = 25.2 wide and 16.8 high, before padding.
		/// </summary>
		float CharWidth { get { return (fontSize > 0 ? fontSize : 14) * 0.6f; } }
		float LineHeight { get { return (fontSize > 0 ? fontSize : 14) * 1.2f; } }
		public Vector2 CalcSize(GUIContent content)
		{
			string t = content?.text ?? "";
			int longest = 0;
			foreach (string line in t.Split('\n')) longest = Mathf.Max(longest, line.Length);
			return new Vector2(longest * CharWidth + padding.horizontal, t.Split('\n').Length * LineHeight + padding.vertical);
		}
		public float CalcHeight(GUIContent content, float width)
		{
			string t = content?.text ?? "";
			int perLine = Mathf.Max(1, (int)((width - padding.horizontal) / CharWidth));
			int lines = 0;
			foreach (string line in t.Split('\n')) lines += wordWrap ? Mathf.Max(1, (line.Length + perLine - 1) / perLine) : 1;
			return lines * LineHeight + padding.vertical;
		}
	}

	public class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" }, label = new GUIStyle { name = "label" }, button = new GUIStyle { name = "button" },
			window = new GUIStyle { name = "window" }, textField = new GUIStyle { name = "textfield" }, textArea = new GUIStyle { name = "textarea" },
			toggle = new GUIStyle { name = "toggle" };
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in new[] { box, label, button, window, textField, textArea, toggle }) if (s.name == styleName) return s;
			foreach (GUIStyle s in customStyles) if (s.name == styleName) return s;
			return null;
		}
	}

	public class GUIContent
	{
		public string text = "", tooltip = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white, contentColor = Color.white, backgroundColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static bool changed, enabled = true;
		static string s_focused = "";

		public static void Label(Rect r, string text) { }
		public static void Label(Rect r, string text, GUIStyle style) { }
		public static void Label(Rect r, GUIContent content) { }
		public static void Label(Rect r, GUIContent content, GUIStyle style) { }
		public static void Label(Rect r, Texture image) { }
		public static void Box(Rect r, string text) { }
		public static void Box(Rect r, string text, GUIStyle style) { }
		public static void Box(Rect r, GUIContent content, GUIStyle style) { }
		public static void Box(Rect r, Texture image) { }
		/// <summary>
		/// None of the Button overloads ever report a click, whereas Unity returns true when the
		/// button is pressed.
		/// </summary>
		public static bool Button(Rect r, string text) { return false; }
		public static bool Button(Rect r, string text, GUIStyle style) { return false; }
		public static bool Button(Rect r, GUIContent content) { return false; }
		public static bool Button(Rect r, GUIContent content, GUIStyle style) { return false; }
		public static bool Button(Rect r, Texture image) { return false; }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return false; }
		/// <summary>
		/// Toggle, TextField and PasswordField return their input unchanged, since no user input
		/// reaches them here.
		/// </summary>
		public static bool Toggle(Rect r, bool value, string text) { return value; }
		public static bool Toggle(Rect r, bool value, string text, GUIStyle style) { return value; }
		public static bool Toggle(Rect r, bool value, GUIContent content, GUIStyle style) { return value; }
		public static string TextField(Rect r, string text) { return text; }
		public static string TextField(Rect r, string text, GUIStyle style) { return text; }
		public static string TextField(Rect r, string text, int maxLength, GUIStyle style) { return text; }
		public static string PasswordField(Rect r, string password, char maskChar) { return password; }
		public static string PasswordField(Rect r, string password, char maskChar, int maxLength, GUIStyle style) { return password; }
		public static string PasswordField(Rect r, string password, char maskChar, GUIStyle style) { return password; }
		public static void DrawTexture(Rect r, Texture image) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) { }
		public static void DrawTextureWithTexCoords(Rect r, Texture image, Rect texCoords) { }
		public static void DrawTextureWithTexCoords(Rect r, Texture image, Rect texCoords, bool alphaBlend) { }
		/// <summary>
		/// The window function is never called and the rectangle comes back as given, unlike Unity,
		/// which runs the function to draw the window's contents.
		/// </summary>
		public static Rect Window(int id, Rect r, WindowFunction func, string text) { return r; }
		public static Rect Window(int id, Rect r, WindowFunction func, string text, GUIStyle style) { return r; }
		public static Rect Window(int id, Rect r, WindowFunction func, GUIContent content, GUIStyle style) { return r; }
		public static Rect Window(int id, Rect r, WindowFunction func, GUIContent content) { return r; }
		public static void DragWindow() { }
		public static void DragWindow(Rect r) { }
		public static void BringWindowToFront(int id) { }
		public static void FocusWindow(int id) { }
		public static void BeginGroup(Rect r) { }
		public static void BeginGroup(Rect r, GUIStyle style) { }
		public static void EndGroup() { }
		public static Vector2 BeginScrollView(Rect r, Vector2 pos, Rect view) { return pos; }
		public static Vector2 BeginScrollView(Rect r, Vector2 pos, Rect view, bool alwaysH, bool alwaysV) { return pos; }
		public static void EndScrollView() { }
		public static void SetNextControlName(string name) { }
		public static void FocusControl(string name) { s_focused = name ?? ""; }
		public static string GetNameOfFocusedControl() { return s_focused; }
	}
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class GUIUtility
	{
		public static int hotControl, keyboardControl;
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			Vector3 p = new Vector3(pivot.x, pivot.y, 0f);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot)
		{
			Vector3 p = new Vector3(pivot.x, pivot.y, 0f);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		/// <summary>
		/// These return the point unchanged and ignore GUI.matrix and any group offset, which Unity
		/// applies.
		/// </summary>
		public static Vector2 GUIToScreenPoint(Vector2 p) { return p; }
		public static Vector2 ScreenToGUIPoint(Vector2 p) { return p; }
	}

	public static class GL
	{
		public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1;
		/// <summary>
		/// All GL calls have empty bodies, so nothing is drawn.
		/// </summary>
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
		public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void TexCoord(Vector3 v) { }
		public static void TexCoord2(float x, float y) { }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
	public class TouchScreenKeyboard
	{
		public string text = "";
		public bool active = true, done;
		public static bool hideInput;
		/// <summary>
		/// done is never set and active stays true unless the caller changes it.
		/// </summary>
		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text ?? "" }; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { return Open(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure) { return Open(text); }
	}
}

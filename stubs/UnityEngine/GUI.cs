// Stand-in of the Unity engine (not the engine itself): the immediate-mode GUI; nothing is drawn, what is shown is recorded.
namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter = 4 }
	public enum ScaleMode { ScaleAndCrop = 1 }

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		static GUISkin defaultSkin = new GUISkin();
		public static GUISkin skin { get { return defaultSkin; } set { defaultSkin = value ?? new GUISkin(); } }
		public static Color contentColor = Color.white;
		public static bool enabled = true;

		static void Record(string kind, string text, Rect r)
		{
			if (Event.current != null && Event.current.type == EventType.Repaint)
				Engine.drawing.Add(new Engine.GuiItem { Kind = kind, Text = text, Rect = r });
		}
		// The button a press inside it made hot; it takes the release that follows.
		static Rect? hot;
		// A press inside the rect is used and makes the button hot; the release after it is used too, and is a click when it is inside, as the engine's button reports one.
		public static bool Button(Rect r, string text) { return Button(r, text, null); }
		public static bool Button(Rect r, string text, GUIStyle style)
		{
			Record("Button", text, r);
			Event e = Event.current;
			if (e == null || !enabled) return false;
			if (e.type == EventType.MouseDown && r.Contains(e.mousePosition)) { hot = r; e.Use(); }
			if (e.type != EventType.MouseUp || !hot.Equals(r)) return false;
			hot = null;
			e.Use();
			return r.Contains(e.mousePosition);
		}
		public static void Label(Rect r, string text) { Record("Label", text, r); }
		public static void DrawTexture(Rect r, Texture image) { Record("Texture", image == null ? "" : image.name, r); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode m) { DrawTexture(r, image); }
		// A press or drag inside the rect sets the value from the pointer's x.
		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			Record("Slider", value.ToString("0.00"), r);
			Event e = Event.current;
			if (e != null && enabled && (e.type == EventType.MouseDown || e.type == EventType.MouseDrag) && r.Contains(e.mousePosition))
			{
				e.Use();
				return left + (right - left) * Mathf.Clamp01((e.mousePosition.x - r.x) / r.width);
			}
			return value;
		}
	}
}

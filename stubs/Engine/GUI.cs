// Stand-in for the Unity engine's immediate-mode GUI: each frame records every control drawn, with
// its rect on screen after GUI.matrix, and answers a click at a screen point given by the host with
// the first control under it; a clicked TextField takes the text that the host types next.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleCenter }
	public enum ScaleMode { StretchToFill }

	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public TextAnchor alignment;
		public float fixedHeight;
		public GUIStyleState normal = new GUIStyleState();
		/// <summary>
		/// A string here makes a fresh style that carries only the name, whereas Unity looks the
		/// named style up in the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle verticalScrollbarThumb = new GUIStyle { name = "verticalscrollbarthumb" };
	}

	// One control drawn in a frame: its kind, its rect on screen, its text (or texture) and value.
	public class GUIControl
	{
		public string kind, text, value, skin;
		public Rect rect;
		public override string ToString() => $"{kind} {rect} \"{text?.Replace("\n", "\\n")}\"{(value == null ? "" : " = " + value)} [{skin}]";
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static List<GUIControl> Drawn = new List<GUIControl>();
		private static List<GUIControl> drawing = new List<GUIControl>();
		private static readonly GUISkin standard = new GUISkin { name = "default" };
		private static readonly Stack<Vector2> scrolls = new Stack<Vector2>();
		private static GUISkin current;
		private static Vector2? click, clicked;
		private static Vector2 clickedAt;
		private static string typed;
		private static int focus = -1, fields;

		public static GUISkin skin { get => current ?? standard; set => current = value; }

		// The host's side: a click at a screen point and typed text, answered in the next frame.
		public static void Click(float x, float y) => click = new Vector2(x, y);
		public static void Type(string text) => typed = text;

		internal static void BeginFrame()
		{
			clicked = click;
			click = null;
			drawing = new List<GUIControl>();
			fields = 0;
			if (clicked != null) focus = -1;
		}

		internal static void EndFrame()
		{
			Drawn = drawing;
			clicked = null;
			typed = null;
		}

		private static Rect Place(Rect r)
		{
			Vector2 offset = scrolls.Count > 0 ? scrolls.Peek() : Vector2.zero;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + offset.x, r.y + offset.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + offset.x + r.width, r.y + offset.y + r.height, 0));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		private static GUIControl Record(string kind, Rect r, string text, string value, GUIStyle style = null)
		{
			GUIControl control = new GUIControl { kind = kind, rect = Place(r), text = text, value = value, skin = style?.name ?? skin.name };
			drawing.Add(control);
			return control;
		}

		// True once, for the first control drawn under this frame's click.
		private static bool Hit(GUIControl control)
		{
			if (clicked == null || !control.rect.Contains(clicked.Value)) return false;
			clickedAt = clicked.Value;
			clicked = null;
			return true;
		}

		public static void Label(Rect position, string text) => Record("Label", position, text, null);
		public static void Label(Rect position, string text, GUIStyle style) => Record("Label", position, text, null, style);
		public static void Box(Rect position, Texture image) => Record("Box", position, image?.name, null);
		public static void Box(Rect position, Texture image, GUIStyle style) => Record("Box", position, image?.name, null, style);
		/// <summary>
		/// The scale mode, alpha blending and aspect arguments are ignored here, while Unity uses
		/// them to fit and blend the texture.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => Record("DrawTexture", position, image?.name, null);
		public static bool Button(Rect position, string text) => Hit(Record("Button", position, text, null));

		public static bool Toggle(Rect position, bool value, string text)
		{
			if (Hit(Record("Toggle", position, text, value ? "on" : "off"))) value = !value;
			return value;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			GUIControl grid = Record("SelectionGrid", position, string.Join("|", texts), selected.ToString());
			if (!Hit(grid)) return selected;
			int rows = (texts.Length + xCount - 1) / xCount;
			int column = (int)((clickedAt.x - grid.rect.x) * xCount / grid.rect.width);
			int row = (int)((clickedAt.y - grid.rect.y) * rows / grid.rect.height);
			return Math.Min(row * xCount + column, texts.Length - 1);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			GUIControl slider = Record("HorizontalSlider", position, null, value.ToString("0.##"));
			if (!Hit(slider)) return value;
			float share = Mathf.Clamp((clickedAt.x - slider.rect.x) / slider.rect.width, 0, 1);
			return leftValue + share * (rightValue - leftValue);
		}

		public static string TextField(Rect position, string text)
		{
			int id = fields++;
			// Typed text replaces the field's whole text in this stub, unlike Unity, where
			// keystrokes edit it at the cursor.
			if (id == focus && typed != null) text = typed;
			if (Hit(Record("TextField", position, text, id == focus ? "focused" : null))) focus = id;
			return text;
		}

		/// <summary>
		/// The scroll position comes back unchanged, viewRect is ignored and nothing is clipped,
		/// while Unity returns the position the user scrolls to and clips the contents to position.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Record("ScrollView", position, null, scrollPosition.ToString());
			scrolls.Push(new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y) + (scrolls.Count > 0 ? scrolls.Peek() : Vector2.zero));
			return scrollPosition;
		}

		public static void EndScrollView() => scrolls.Pop();
	}
}

// Stand-in for the game engine's immediate-mode GUI (not served by any registry). Nothing renders:
// each control drawn in a frame is recorded with its kind, screen rectangle (after group, window and
// scroll offsets), text, texture name and style name. GUILayout places controls in a plain flow.
// A button or toggle takes the host's release when the point lies in its rectangle, unless an
// earlier control in the frame took it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIControl
	{
		public string kind, text, texture, style;
		public Rect rect;
		public override string ToString()
		{
			return string.Format("{0} [{1:0} {2:0} {3:0} {4:0}]{5}{6}{7}", kind, rect.x, rect.y, rect.width, rect.height,
				string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", "\\n") + "\"",
				texture == null ? "" : " tex=" + texture, string.IsNullOrEmpty(style) ? "" : " style=" + style);
		}
	}

	public class GUIContent
	{
		public string text, tooltip;
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle horizontalScrollbar = new GUIStyle("horizontalscrollbar");
		public GUIStyle verticalScrollbar = new GUIStyle("verticalscrollbar");
		public GUIStyle textArea = new GUIStyle("textarea");

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style = customStyles.FirstOrDefault(s => s.name == styleName);
			if (style == null)
			{
				Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
				return new GUIStyle();
			}
			return style;
		}
	}

	public class GUILayoutOption
	{
		internal string kind;
		internal float value;
	}

	public enum EventType { MouseDown, MouseUp, Repaint, Layout }

	public class Event
	{
		public EventType type = EventType.Repaint;
		/// <summary>
		/// current is one fixed object whose type stays Repaint unless something sets it, whereas
		/// Unity sets it to the event being handled.
		/// </summary>
		public static Event current { get; } = new Event();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		class Group
		{
			public Vector2 origin, cursor, size;
			public bool horizontal;
		}

		class Context
		{
			public Vector2 offset;
			public readonly Stack<Group> layout = new Stack<Group>();
		}

		internal static readonly List<GUIControl> controls = new List<GUIControl>();
		static readonly Stack<Context> contexts = new Stack<Context>();
		public static Color color = Color.white;
		public static GUISkin skin { get; set; } = new GUISkin { name = "default" };
		static bool used;

		internal static void BeginFrame()
		{
			used = false;
			controls.Clear();
			contexts.Clear();
			contexts.Push(new Context());
		}

		static Context Current { get { return contexts.Peek(); } }

		internal static Rect Record(string kind, Rect local, string text, Texture texture, GUIStyle style)
		{
			var rect = new Rect(local.x + Current.offset.x, local.y + Current.offset.y, local.width, local.height);
			Texture background = texture ?? style?.normal.background;
			controls.Add(new GUIControl { kind = kind, rect = rect, text = text, texture = background?.name, style = style?.name });
			return rect;
		}

		// The first control that takes the release uses it up for the rest of the frame's GUI pass.
		internal static bool Clicked(Rect screenRect)
		{
			// Only the release point is checked; Unity's button also needs the press to have begun
			// on the same control.
			return !used && Input.released && screenRect.Contains(Input.guiPoint) && (used = true);
		}

		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null, style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, null, image, style); }
		public static void Box(Rect position, string text) { Record("Box", position, text, null, null); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Record("Button", position, text, null, style)); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return Clicked(Record(value ? "Toggle(on)" : "Toggle(off)", position, text, null, style)) ? !value : value;
		}

		static void Push(Vector2 offset) { contexts.Push(new Context { offset = Current.offset + offset }); }
		public static void BeginGroup(Rect position) { Push(new Vector2(position.x, position.y)); }
		public static void EndGroup() { contexts.Pop(); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("Window", clientRect, text, null, null);
			Push(new Vector2(clientRect.x, clientRect.y));
			func(id);
			contexts.Pop();
			return clientRect;
		}
		/// <summary>
		/// Does nothing; in Unity it lets the user drag the window, and Window then returns the
		/// moved rectangle, while here Window returns clientRect unchanged.
		/// </summary>
		public static void DragWindow() { }

		/// <summary>
		/// The returned position is always the one passed in; Unity returns it moved by the user's
		/// scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			Record("ScrollView", position, null, null, null);
			Push(new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
			return scrollPosition;
		}
		public static void EndScrollView() { contexts.Pop(); }

		// GUILayout's plain flow: down in a vertical group, right in a horizontal one.
		internal static Rect Place(GUILayoutOption[] options)
		{
			// Each control is 100 by 20 unless a Width, Height or MinHeight option is given, with
			// MinHeight used as an exact height; Unity sizes controls from their content and
			// style, and ExpandWidth has no effect here.
			float width = 100, height = 20;
			foreach (var o in options)
				if (o.kind == "Width")
					width = o.value;
				else if (o.kind == "Height" || o.kind == "MinHeight")
					height = o.value;
			Group g = Top();
			var r = new Rect(g.origin.x + g.cursor.x, g.origin.y + g.cursor.y, width, height);
			Move(g, width, height);
			return r;
		}

		// The innermost layout group, a vertical one at the origin when none is open.
		static Group Top()
		{
			if (Current.layout.Count == 0)
				Current.layout.Push(new Group());
			return Current.layout.Peek();
		}

		static void Move(Group g, float width, float height)
		{
			if (g.horizontal)
			{
				g.cursor.x += width;
				g.size = new Vector2(g.cursor.x, Mathf.Max(g.size.y, height));
			}
			else
			{
				g.cursor.y += height;
				g.size = new Vector2(Mathf.Max(g.size.x, width), g.cursor.y);
			}
		}

		internal static void BeginLayoutGroup(bool horizontal)
		{
			Group parent = Top();
			Current.layout.Push(new Group { origin = parent.origin + parent.cursor, horizontal = horizontal });
		}

		internal static void EndLayoutGroup()
		{
			Group g = Current.layout.Pop();
			if (Current.layout.Count > 0)
				Move(Current.layout.Peek(), g.size.x, g.size.y);
		}

		internal static void Space(float pixels)
		{
			Group g = Top();
			Move(g, g.horizontal ? pixels : 0, g.horizontal ? 0 : pixels);
		}

		internal static void BeginArea(Rect screenRect)
		{
			Push(Vector2.zero);
			Current.layout.Push(new Group { origin = new Vector2(screenRect.x, screenRect.y) });
		}
		internal static void EndArea() { contexts.Pop(); }
		internal static void PushScroll(Vector2 scroll, GUILayoutOption[] options)
		{
			Rect r = Place(options);
			Record("ScrollView", r, null, null, null);
			Push(new Vector2(r.x - scroll.x, r.y - scroll.y));
		}
	}

	public static class GUILayout
	{
		static GUILayoutOption Option(string kind, float value) { return new GUILayoutOption { kind = kind, value = value }; }
		public static GUILayoutOption Width(float width) { return Option("Width", width); }
		public static GUILayoutOption Height(float height) { return Option("Height", height); }
		public static GUILayoutOption MinHeight(float minHeight) { return Option("MinHeight", minHeight); }
		public static GUILayoutOption ExpandWidth(bool expand) { return Option("ExpandWidth", expand ? 1 : 0); }

		public static void BeginArea(Rect screenRect) { GUI.BeginArea(screenRect); }
		public static void EndArea() { GUI.EndArea(); }
		public static void BeginHorizontal() { GUI.BeginLayoutGroup(true); }
		public static void EndHorizontal() { GUI.EndLayoutGroup(); }
		public static void BeginVertical() { GUI.BeginLayoutGroup(false); }
		public static void EndVertical() { GUI.EndLayoutGroup(); }
		public static void Space(float pixels) { GUI.Space(pixels); }
		/// <summary>
		/// Adds no space; in Unity it pushes the controls that follow to the far end of the group.
		/// </summary>
		public static void FlexibleSpace() { }

		public static void Label(string text, GUIStyle style) { GUI.Record("Label", GUI.Place(new GUILayoutOption[0]), text, null, style); }
		public static void Label(Texture image, GUIStyle style) { GUI.Record("Label", GUI.Place(new GUILayoutOption[0]), null, image, style); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Label", GUI.Place(options), text, null, null); }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.Record("Box", GUI.Place(options), text, null, null); }
		/// <summary>
		/// Returns the text unchanged; Unity returns the text as the user edited it.
		/// </summary>
		public static string TextArea(string text, params GUILayoutOption[] options) { GUI.Record("TextArea", GUI.Place(options), text, null, null); return text; }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Clicked(GUI.Record("Button", GUI.Place(options), content.text, null, null)); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return GUI.Clicked(GUI.Record(value ? "Toggle(on)" : "Toggle(off)", GUI.Place(options), text, null, null)) ? !value : value;
		}
		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return Toggle(value, content.text, options); }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options)
		{
			GUI.PushScroll(scrollPosition, options);
			return scrollPosition;
		}
		public static void EndScrollView() { GUI.EndArea(); }
	}
}

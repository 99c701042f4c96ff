// Stand-in for the Unity engine: the immediate-mode GUI that draws the leaderboard's name field.
namespace UnityEngine {
	public struct Color {
		public float r, g, b;
		public Color (float r, float g, float b) {
			this.r = r; this.g = g; this.b = b;
		}
		public static Color red { get { return new Color (1, 0, 0); } }
		public static Color green { get { return new Color (0, 1, 0); } }
		public static Color blue { get { return new Color (0, 0, 1); } }
		public static Color yellow { get { return new Color (1, 0.92f, 0.016f); } }
		public static Color black { get { return new Color (0, 0, 0); } }
	}

	public struct Rect {
		public Rect (float x, float y, float width, float height) {
		}
	}

	public class RectOffset {
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public int fontSize;
		public RectOffset border = new RectOffset ();
		public GUIStyleState normal = new GUIStyleState ();
	}

	public class GUISkin {
		public GUIStyle button = new GUIStyle ();
	}

	public static class GUI {
		public static GUISkin skin { get; } = new GUISkin ();
		internal static string digitato;

		// Returns what the player typed into the field, cut to its maximum length, else the text it was given.
		public static string TextField (Rect position, string text, int maxLength, GUIStyle style) {
			if (digitato == null) {return text;}
			string s = digitato.Length > maxLength ? digitato.Substring (0, maxLength) : digitato;
			digitato = null;
			return s;
		}
	}
}

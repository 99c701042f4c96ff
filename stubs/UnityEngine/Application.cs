// Stand-in for the Unity engine: the application, time, log, input and screen of a device.
namespace UnityEngine {
	public static class Application {
		public static string persistentDataPath { get; internal set; } = ".";
		internal static string livelloDaCaricare;
		internal static bool uscita;

		// The player builds that scene next frame.
		public static void LoadLevel (string name) {
			livelloDaCaricare = name;
		}

		public static void Quit () {
			uscita = true;
		}

		public static void OpenURL (string url) {
			Motore.Uscita.WriteLine ("opens " + url);
		}
	}

	public static class Time {
		public const float fixedDeltaTime = 0.02f;
		public const float deltaTime = fixedDeltaTime;
	}

	public static class Debug {
		public static void Log (object message) {
			Motore.Uscita.WriteLine ("log: " + message);
		}
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static bool escPremuto;

		// True in the frame in which the player presses the key.
		public static bool GetKey (KeyCode key) {
			return escPremuto;
		}
	}

	public static class Screen {
		public const int height = 720;
	}
}

// Stand-in for the Unity engine: the UI components that the game sets, and the speaker.
namespace UnityEngine {
	public class AudioClip {
		public string name;
	}

	public class AudioSource : Behaviour {
		// The speaker: prints the clip that plays.
		public void PlayOneShot (AudioClip clip) {
			Motore.Uscita.WriteLine ("sound: " + clip.name);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = string.Empty;
		public Color color;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}

	public class Image : Behaviour {
		public Color color;
	}

	public class Slider : Behaviour {
		public float value;
	}
}

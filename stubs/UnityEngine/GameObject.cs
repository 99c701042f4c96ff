// Stand-in for the Unity engine: the scene's objects and their components.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}
	}

	public class Transform {
		/// <summary>
		/// Unlike Unity, moving a parent here leaves its children's positions unchanged.
		/// </summary>
		public Vector3 position;
	}

	public class GameObject {
		public string name;
		internal readonly List<GameObject> figli = new List<GameObject> ();
		internal readonly List<Component> componenti = new List<Component> ();
		GameObject padre;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (padre == null || padre.activeInHierarchy); } }
		public Transform transform { get; } = new Transform ();

		internal GameObject (string name) {
			this.name = name;
			Motore.radici.Add (this);
		}

		internal GameObject parent {
			get { return padre; }
			set {
				(padre == null ? Motore.radici : padre.figli).Remove (this);
				padre = value;
				(padre == null ? Motore.radici : padre.figli).Add (this);
			}
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		internal Component AddComponent (System.Type tipo) {
			Component c = (Component)System.Activator.CreateInstance (tipo);
			c.gameObject = this;
			componenti.Add (c);
			if (c is MonoBehaviour m) {Motore.script.Add (m);}
			return c;
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool avviato;

		// As Unity does: runs at once up to its first yield, then on from frame to frame.
		public void StartCoroutine (IEnumerator routine) {
			// Unlike Unity, what the routine yields is ignored: it steps once a frame, even after
			// its GameObject is deactivated.
			if (routine.MoveNext ()) {Motore.coroutine.Add (routine);}
		}
	}
}

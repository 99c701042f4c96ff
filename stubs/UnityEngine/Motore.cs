// Stand-in for the Unity engine: its frame loop, which the player runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	internal static class Motore {
		internal static List<GameObject> radici = new List<GameObject> ();
		internal static List<MonoBehaviour> script = new List<MonoBehaviour> ();
		internal static List<IEnumerator> coroutine = new List<IEnumerator> ();
		internal static TextWriter Uscita = Console.Out;
		static readonly Dictionary<(Type, string), MethodInfo> metodi = new Dictionary<(Type, string), MethodInfo> ();

		// The scene is emptied before the next one is built.
		internal static void Svuota () {
			radici.Clear ();
			script.Clear ();
			coroutine.Clear ();
		}

		// One frame: Start once before the first update, then FixedUpdate, Update, the coroutines and OnGUI,
		// each only while its GameObject is active in the hierarchy and the behaviour enabled.
		internal static void Frame () {
			foreach (MonoBehaviour m in script) {
				if (!m.avviato && Attivo (m)) {
					m.avviato = true;
					Chiama (m, "Start");
				}
			}
			Chiama ("FixedUpdate");
			Chiama ("Update");
			foreach (IEnumerator c in coroutine.ToArray ()) {
				if (!c.MoveNext ()) {coroutine.Remove (c);}
			}
			Chiama ("OnGUI");
		}

		static bool Attivo (MonoBehaviour m) {
			return m.enabled && m.gameObject.activeInHierarchy;
		}

		static void Chiama (string nome) {
			foreach (MonoBehaviour m in script) {
				if (m.avviato && Attivo (m)) {Chiama (m, nome);}
			}
		}

		static void Chiama (MonoBehaviour m, string nome) {
			(Type, string) chiave = (m.GetType (), nome);
			if (!metodi.TryGetValue (chiave, out MethodInfo mi)) {
				mi = chiave.Item1.GetMethod (nome, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
				metodi[chiave] = mi;
			}
			mi?.Invoke (m, null);
		}
	}
}

// The console player: does the engine's part for this game. It builds the scenes, runs the frames,
// and turns typed commands into the taps and keys of a device.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class Player {
	/// <summary>
	/// Base address that replaces the game's web host in the Gestore's URL fields.
	/// </summary>
	readonly string server;
	readonly TextWriter uscita;
	/// <summary>
	/// Name of the scene built last; the constructor runs frames until it is "main".
	/// </summary>
	string scena;
	float tempo;

	/// <summary>
	/// Sets the engine's output and data folder, requests "carica", and returns only after a scene
	/// named "main" has been built.
	/// </summary>
	public Player (string dati, string server, TextWriter uscita) {
		this.server = server;
		this.uscita = Motore.Uscita = uscita;
		Directory.CreateDirectory (dati);
		Application.persistentDataPath = dati;
		Application.uscita = false;
		Application.LoadLevel ("carica");
		while (scena != "main") {
			Frame ();
		}
	}

	public bool Finito {
		get { return Application.uscita; }
	}

	void Frame () {
		string livello = Application.livelloDaCaricare;
		if (livello != null) {
			// Cleared before building, so a load that the new scene's scripts request is built
			// next frame rather than lost.
			Application.livelloDaCaricare = null;
			Motore.Svuota ();
			Costruisci (scena = livello);
			uscita.WriteLine ("scene " + livello + string.Format (CultureInfo.InvariantCulture, " at {0:0.00} s", tempo));
		}
		Motore.Frame ();
		tempo += Time.deltaTime;
	}

	// Lets that many seconds of play pass, a frame each 0.02 s.
	void Passa (float secondi) {
		// For example, 1 s / 0.02 s gives 50 frames, and a quit ends the loop early.
		for (int n = (int)Math.Round (secondi / Time.deltaTime); n > 0 && !Finito; n--) {
			Frame ();
			// This way Escape reads as pressed in the first frame only.
			Input.escPremuto = false;
		}
	}

	public void Esegui (string riga) {
		riga = riga.Trim ();
		if (riga == string.Empty) {return;}
		string[] parole = riga.Split (' ', 2);
		string argomento = parole.Length > 1 ? parole[1] : string.Empty;
		if (riga == "show") {
			Mostra ();
		} else if (parole[0] == "wait") {
			Passa (float.Parse (argomento, CultureInfo.InvariantCulture));
		} else if (riga == "esc") {
			Input.escPremuto = true;
			Passa (0.1f);
		} else {
			// The whole line is tried first, so "start 2" matches that command exactly; failing
			// that, the first word alone is matched, with the rest as argument, as in "level 3".
			var trovati = tasti.Where (t => t.comando == riga).ToList ();
			if (trovati.Count == 0) {trovati = tasti.Where (t => t.comando == parole[0]).ToList ();}
			if (trovati.Count == 0) {
				uscita.WriteLine (riga + ": no such thing to tap");
				return;
			}
			// Commands such as "start 0" repeat once per level, so the first visible button is
			// used; when none is visible, the default tuple's button is null.
			var tasto = trovati.FirstOrDefault (t => t.bottone.gameObject.activeInHierarchy);
			if (tasto.bottone == null) {
				uscita.WriteLine (riga + ": not on screen, nothing happens");
			} else if (!tasto.bottone.interactable) {
				uscita.WriteLine (riga + ": can't be tapped, nothing happens");
			} else {
				tasto.azione (argomento);
				// Five frames then pass, so the tap takes effect before the next command.
				Passa (0.1f);
			}
		}
	}

	// Looks at the screen: each text on it with its name, then what can be tapped.
	void Mostra () {
		foreach (GameObject o in Motore.radici) {
			Mostra (o);
		}
		uscita.WriteLine ("taps: " + string.Join (", ", tasti.Where (t => t.bottone.gameObject.activeInHierarchy && t.bottone.interactable).Select (t => t.comando)));
	}

	void Mostra (GameObject o) {
		if (!o.activeInHierarchy) {return;}
		foreach (Component c in o.componenti) {
			if (c is Gest_Business) {uscita.WriteLine ("business " + o.name);}
			if (c is Text t && t.enabled && t.text != string.Empty) {uscita.WriteLine (o.name + ": " + t.text);}
		}
		foreach (GameObject f in o.figli) {
			Mostra (f);
		}
	}

	public static void Main (string[] args) {
		string dati = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "Billionaire");
		string server = "http://127.0.0.1:8080";
		// Options come in pairs; a last option without a value is ignored.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--data") {dati = args[i + 1];}
			if (args[i] == "--server") {server = args[i + 1];}
		}
		Player p = new Player (dati, server, Console.Out);
		string riga;
		while (!p.Finito && (riga = Console.ReadLine ()) != null) {
			try {
				p.Esegui (riga);
			} catch (Exception e) when (e is FormatException || e is OverflowException) {
				Console.WriteLine (riga + ": not understood");
			}
		}
	}
}

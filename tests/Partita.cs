// A game played through the console player, as a person plays it, with a data folder of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time, as the assembly attribute sets.
/// </summary>
public class Partita {
	/// <summary>
	/// Each game gets a new temporary folder, so its saves never meet another test's.
	/// </summary>
	public readonly string Dati = Directory.CreateTempSubdirectory ("billionaire").FullName;
	public readonly string Server;
	readonly StringWriter uscita = new StringWriter ();
	public Player P;
	public string Avvio;

	// Server null: no server answers. Solved: the levels solved so far, as class.txt keeps them.
	public Partita (string server = null, int solved = -1) {
		// The port is freed before use, so nothing listens there and every request to it fails.
		Server = server ?? "http://127.0.0.1:" + PortaChiusa ();
		// class.txt holds the id on its first line, the levels solved on its second, and the name
		// on its fourth.
		if (solved >= 0) {File.WriteAllText (Path.Combine (Dati, "class.txt"), "0\n" + solved + "\n0\nAnonymous\n");}
		Avvio = Riapri ();
	}

	public string Riapri () {
		// Only the output written from here on is returned. The writer is shared by every player
		// this game opens.
		int da = uscita.GetStringBuilder ().Length;
		P = new Player (Dati, Server, uscita);
		return uscita.ToString ().Substring (da);
	}

	public string Fa (params string[] comandi) {
		int da = uscita.GetStringBuilder ().Length;
		foreach (string c in comandi) {
			P.Esegui (c);
		}
		return uscita.ToString ().Substring (da);
	}

	public string Mostra (params string[] comandi) {
		return Fa (comandi) + Fa ("show");
	}

	// Level 1 with both of its businesses started.
	public string Avvia () {
		return Fa ("play", "start 0", "wait 15", "collect 0", "wait 15", "collect 0", "wait 1", "start 1", "wait 5");
	}

	// Level 1 played to its end, with two hours away.
	public string Completa () {
		Avvia ();
		Fa ("menu");
		Lontano (0, 7200);
		return Mostra ("play", "wait 1");
	}

	// Dates level q's save that many seconds back, as if the player had been away that long since.
	public void Lontano (int q, int secondi) {
		string f = Path.Combine (Dati, "Quadro" + q);
		string[] righe = File.ReadAllLines (f);
		// The fourth line of a level's save is the time it was saved.
		righe[3] = Ora (-secondi);
		File.WriteAllLines (f, righe);
	}

	// A save of level q as the game writes it: the cash, the double speed left, and each business's level.
	public void Salva (int q, int cassa, float x2, params int[] livelli) {
		// The first line is fixed at 0, then come the double speed flag, its seconds left, the
		// save time and the cash. The twelfth line counts the businesses, each taking eight lines,
		// with its level second.
		List<string> righe = new List<string> { "0", (x2 > 0).ToString (), x2.ToString (), Ora (0), cassa.ToString (), "0", "False", "False", "0", "0", "0", livelli.Length.ToString () };
		foreach (int l in livelli) {
			righe.AddRange (new[] { "False", l.ToString (), "0", "False", "False", "0", "0", "0" });
		}
		File.WriteAllLines (Path.Combine (Dati, "Quadro" + q), righe);
	}

	// The time a save holds, that many seconds from now. The game keeps whole seconds, so the time is taken at the start of one, and a load that follows at once finds just that many seconds away.
	static string Ora (int secondi) {
		System.Threading.Thread.Sleep (1000 - DateTime.Now.Millisecond);
		return DateTime.Now.AddSeconds (secondi).ToString ();
	}

	public string Classe (int riga) {
		return File.ReadAllLines (Path.Combine (Dati, "class.txt"))[riga];
	}

	public static string Testo (string schermo, string nome) {
		// Takes the first line that matches. Null means the field is not on screen, which the
		// tests use to check that a panel is closed.
		Match m = Regex.Match (schermo, "^" + Regex.Escape (nome) + ": (.*)$", RegexOptions.Multiline);
		return m.Success ? m.Groups[1].Value.Trim () : null;
	}

	public static int Numero (string schermo, string nome) {
		// "$ 1,234" gives 1234.
		return int.Parse (Testo (schermo, nome).Replace ("$", string.Empty).Replace (",", string.Empty).Trim ());
	}

	// The goods in the chest, as "held / target" shows them.
	public static int Forziere (string schermo) {
		return int.Parse (Testo (schermo, "chest txt_numris").Split (' ')[0]);
	}

	public static string[] Tocchi (string schermo) {
		// The taps line lists what can be tapped, separated by ", ".
		return Testo (schermo, "taps").Split (", ");
	}

	static int PortaChiusa () {
		TcpListener l = new TcpListener (IPAddress.Loopback, 0);
		l.Start ();
		int porta = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop ();
		return porta;
	}
}

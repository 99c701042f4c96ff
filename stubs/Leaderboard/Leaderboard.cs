// Stand-in for the game's leaderboard web server: in memory, on 127.0.0.1, answering the paths that the game names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Accepts each connection on a background thread and serves it from the thread pool, reading only
/// the request line's path. It answers from per-level score tables kept under one lock: AddScore
/// stores a score and returns its id, TopScore lists the best five, and GrabRank gives a rank with
/// its neighbours. A missing or unparsable parameter gives 400, and an unknown page gives 404.
/// </summary>
public class Leaderboard {
	readonly TcpListener ascolto;
	readonly object chiave = new object ();
	// For each level, each id's name and score S (higher is better).
	readonly Dictionary<int, Dictionary<int, (string nome, int punti)>> livelli = new Dictionary<int, Dictionary<int, (string, int)>> ();
	int ultimoId;

	public int Porta {
		get { return ((IPEndPoint)ascolto.LocalEndpoint).Port; }
	}

	// Port 0 takes a free one.
	public Leaderboard (int porta) {
		ascolto = new TcpListener (IPAddress.Loopback, porta);
		ascolto.Start ();
		new Thread (() => {
			try {
				while (true) {
					TcpClient c = ascolto.AcceptTcpClient ();
					ThreadPool.QueueUserWorkItem (_ => {
						try {
							Servi (c);
						} catch (IOException) {
						}
					});
				}
			} catch (Exception e) when (e is SocketException || e is ObjectDisposedException) {
			}
		}) { IsBackground = true }.Start ();
	}

	public void Stop () {
		ascolto.Stop ();
	}

	void Servi (TcpClient c) {
		using (c) {
			NetworkStream s = c.GetStream ();
			StreamReader r = new StreamReader (s, Encoding.ASCII);
			string[] richiesta = (r.ReadLine () ?? string.Empty).Split (' ');
			while (!string.IsNullOrEmpty (r.ReadLine ())) {
			}
			string stato = "200 OK", corpo;
			try {
				corpo = Rispondi (richiesta.Length > 1 ? richiesta[1] : "/");
			} catch (Exception e) when (e is FormatException || e is KeyNotFoundException || e is OverflowException) {
				stato = "400 Bad Request";
				corpo = e.Message;
			}
			if (corpo == null) {
				stato = "404 Not Found";
				corpo = string.Empty;
			}
			byte[] b = Encoding.UTF8.GetBytes (corpo);
			byte[] h = Encoding.ASCII.GetBytes ("HTTP/1.1 " + stato + "\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + b.Length + "\r\nConnection: close\r\n\r\n");
			s.Write (h);
			s.Write (b);
		}
	}

	public string Rispondi (string url) {
		string[] parti = url.Split ('?', 2);
		Dictionary<string, string> q = new Dictionary<string, string> ();
		foreach (string coppia in (parti.Length > 1 ? parti[1] : string.Empty).Split ('&', StringSplitOptions.RemoveEmptyEntries)) {
			string[] kv = coppia.Split ('=', 2);
			q[kv[0]] = Uri.UnescapeDataString ((kv.Length > 1 ? kv[1] : string.Empty).Replace ('+', ' '));
		}
		string pagina = parti[0].Substring (parti[0].LastIndexOf ('/') + 1);
		lock (chiave) {
			switch (pagina) {
			case "Billionaire.html":
				return "<html><body>Billionaire</body></html>";
			case "AddScore.php":
				int id = int.Parse (q["idh"]);
				if (id == 0) {id = ++ultimoId;}
				Livello (q["quadroh"])[id] = (q["nickh"], int.Parse (q["sech"]));
				return id.ToString ();
			case "TopScore.php":
				return string.Concat (Ordinati (q["quadroh"]).Take (5).Select (p => p.Value.nome + "#" + p.Value.punti + "#"));
			case "GrabRank.php":
				var tutti = Ordinati (q["quadroh"]);
				int pos = tutti.FindIndex (p => p.Key == int.Parse (q["idh"]));
				StringBuilder sb = new StringBuilder ((pos + 1) + "#");
				for (int i = Math.Max (pos - 1, 0); pos >= 0 && i <= pos + 1 && i < tutti.Count; i++) {
					sb.Append ((i + 1) + "#" + tutti[i].Value.nome + "#" + tutti[i].Value.punti + "#");
				}
				return sb.ToString ();
			}
		}
		return null;
	}

	Dictionary<int, (string nome, int punti)> Livello (string quadro) {
		int q = int.Parse (quadro);
		if (!livelli.ContainsKey (q)) {livelli[q] = new Dictionary<int, (string, int)> ();}
		return livelli[q];
	}

	// Highest score first; on a tie, the one who came first.
	List<KeyValuePair<int, (string nome, int punti)>> Ordinati (string quadro) {
		return Livello (quadro).OrderByDescending (p => p.Value.punti).ThenBy (p => p.Key).ToList ();
	}

	public static void Main (string[] args) {
		Leaderboard l = new Leaderboard (args.Length > 0 ? int.Parse (args[0]) : 8080);
		Console.WriteLine ("leaderboard on http://127.0.0.1:" + l.Porta);
		Thread.Sleep (Timeout.Infinite);
	}
}

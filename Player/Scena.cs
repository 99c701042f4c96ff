// The player's part of the engine: builds the scenes "carica" and "main" in code, as the lost scenes held them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public partial class Player {
	// The chains of the eight levels: for each business, its suppliers ("-" for none); the last one feeds the chest.
	static readonly string[] catene = {
		"-,0", "-,0,1", "-,-,0,2 1", "-,0,1,1,2 3",
		"-,-,0 1,0 1,2,4 3", "-,-,0,1 2,1 2,4 3", "-,0,1,2,2,2,5 4 3", "-,-,0 1,2,-,-,4 5 3"
	};

	/// <summary>
	/// The Gestore of the main scene, kept from the last time main was built.
	/// </summary>
	public Gestore gestore;
	/// <summary>
	/// Commands typable in this scene, with button and tap action; rebuilt per scene.
	/// </summary>
	readonly List<(string comando, Button bottone, Action<string> azione)> tasti = new List<(string, Button, Action<string>)> ();

	void Costruisci (string nome) {
		tasti.Clear ();
		if (nome == "carica") {
			Con<caricascena> ("caricascena", null);
		} else {
			CostruisciMain ();
		}
	}

	void CostruisciMain () {
		Gestore g = gestore = Con<Gestore> ("Gestore", null);
		// The arrays sized here hold one entry per level, plus three TV ad items; any array not
		// named is left empty.
		Riempi (g, string.Empty, new Dictionary<string, int> { ["LivelliObj"] = 8, ["LivelliForzieri"] = 8, ["LucchettiObj"] = 8, ["liTVAdv"] = 3 });
		foreach (FieldInfo f in typeof(Gestore).GetFields ()) {
			// Every public field whose name starts with URL has the game's web host swapped for
			// the server address, so requests reach that server.
			if (f.Name.StartsWith ("URL")) {f.SetValue (g, ((string)f.GetValue (g)).Replace ("http://www.games.example", server));}
		}
		// Riempi put each new object straight under the Gestore; these calls nest them in their
		// panels, so hiding a panel hides what is under it.
		Sotto (g.PanelMenu, g.bot_Play, g.bot_restart, g.botClassifica);
		Sotto (g.bot_Play.gameObject, g.txt_Playbut);
		Sotto (g.IconDollari, g.txtCorrentiDollari);
		Sotto (g.LiTVGroup, g.liTVAdv);
		Sotto (g.liTVAdv[2], g.txt_timerX2, g.slid_timerX2);
		Sotto (g.PanelCentro, g.LivelliObj);
		Sotto (g.PanelCentro, g.txt_DXnowtime, g.txt_DXoldnowtime);
		Sotto (g.PanelTargetFatto, g.txt_newrecordtime, g.txt_oldrecordtime, g.objtxt_infonewrecord, g.objtxt_infooldrecord, g.ButNextTargetFatto);
		Etichetta (g.objtxt_infonewrecord, "New Record!");
		Etichetta (g.objtxt_infooldrecord, "No new record");
		Etichetta (g.PanelPause, "Paused");
		Etichetta (g.exiterpanel, "Exit the game?");
		Etichetta (g.PanelTargetFatto, "Level complete!");
		// Starts hidden, so its resume button is neither listed nor tappable until the panel is
		// shown.
		g.PanelPause.SetActive (false);

		g.MyAudioGest = Con<AudioGest> ("AudioGest", null);
		Riempi (g.MyAudioGest, string.Empty, null);
		foreach (FieldInfo f in typeof(AudioGest).GetFields ()) {
			if (f.FieldType == typeof(AudioClip)) {f.SetValue (g.MyAudioGest, new AudioClip { name = f.Name });}
		}
		// Riempi skips script types, so each helper script is created here and linked to the
		// Gestore by hand.
		g.MyAdviser = Con<Adviser> ("Adviser", null);
		g.MyAdviser.MyGestore = g;
		g.MyConnessione = Con<Connessione> ("Connessione", null);
		g.MyConnessione.MyGestore = g;

		// Placed under the menu panel, so its Update snaps the level list only while that panel is
		// active.
		SnapScrollaButtons snap = g.MySnapScrollaButtons = Con<SnapScrollaButtons> ("SnapScrollaButtons", g.PanelMenu);
		snap.MyGestore = g;
		Riempi (snap, string.Empty, new Dictionary<string, int> { ["Bottoni"] = 8 });
		Sotto (snap.contenuto, snap.Bottoni);
		// Each level button gets its label, and its lock is moved under it.
		for (int q = 0; q < 8; q++) {
			Etichetta (snap.Bottoni[q], "Level " + (q + 1));
			Sotto (snap.Bottoni[q], g.LucchettiObj[q]);
			Etichetta (g.LucchettiObj[q], "locked");
		}

		Gest_Classifica classifica = g.MyGest_Classifica = Con<Gest_Classifica> ("Gest_Classifica", g.PanelClassifica);
		classifica.Mygestore = g;
		Riempi (classifica, string.Empty, new Dictionary<string, int> { ["txtNome"] = 5, ["txtPunti"] = 5, ["txtPosizio_2"] = 3, ["txtNome_2"] = 3, ["txtPunti_2"] = 3 });
		classifica.txtwaiter.text = "Wait...";

		DaterDati dd = g.MyDaterDati = Con<DaterDati> ("DaterDati", g.PanelCentro);
		Riempi (dd, string.Empty, null);
		Sotto (dd.objDxsotto, dd.Dx_txt_titoloBusiness, dd.Dx_txt_stato, dd.Dx_txt_level, dd.Dx_txt_maxdep, dd.Dx_txt_earning, dd.Dx_txt_need_R1,
			dd.Dx_txt_need_R2, dd.Dx_txt_valUpgrade, dd.Dx_txt_UpDep, dd.Dx_txt_UpEarning, dd.Dx_txt_UpTime);

		// Built after DaterDati, which gives each level its chest target and business names.
		for (int q = 0; q < 8; q++) {
			CostruisciLivello (g, q);
		}

		Tasto ("play", g.bot_Play, x => g.ContinueGamedaMenu ());
		Tasto ("restart", g.bot_restart, x => g.RestartGamedaMenu ());
		Tasto ("leaderboard", g.botClassifica, x => g.lanciaLeaderboard ());
		// For "level 3" and spacing 300, x = -600 + 40 = -560, which SnapScrollaButtons rounds to
		// index 2, the third level; it also clamps levels out of range.
		Tasto ("level", Con<Button> ("swipe", snap.contenuto), x => snap.contenuto.transform.position = new Vector3 ((1 - int.Parse (x)) * snap.distanzaBottoni + 40, 0, 0));
		Tasto ("rate", Con<Button> ("rate", g.PanelMenu), x => g.ApriRateMe ());
		Tasto ("games", Con<Button> ("games", g.PanelMenu), x => g.ApriOtherGame ());
		// Stores the typed name, which the next GUI.TextField call returns, cut to its maximum
		// length.
		Tasto ("name", Con<Button> ("name", classifica.rifer), x => GUI.digitato = x);
		Tasto ("close", Con<Button> ("close", g.PanelClassifica), x => g.chiudiclassifica ());
		// The ad stub reports the video finished at once, so Gestore.VistoVideo runs within the
		// tap.
		Tasto ("x2", Con<Button> ("x2", g.liTVAdv[0]), x => g.MyAdviser.LanciaAdvX2 ());
		Tasto ("pause", Con<Button> ("pause", g.IconStop), x => g.mettipausa (true));
		Tasto ("resume", Con<Button> ("resume", g.PanelPause), x => g.mettipausa (false));
		Tasto ("menu", Con<Button> ("menu", g.IconMenu), x => g.VaiMenu (true));
		Tasto ("again", Con<Button> ("again", g.PanelTargetFatto), x => g.MenuAgainLivello ());
		Tasto ("next", Con<Button> ("next", g.ButNextTargetFatto), x => g.MenuAlNextLivello ());
		Tasto ("go", Con<Button> ("go", g.ButNextTargetFatto), x => g.PassaAlprossimoNoRstart ());
		Tasto ("stay", Con<Button> ("stay", g.exiterpanel), x => g.Chiudimenuexit ());
		Tasto ("quit", Con<Button> ("quit", g.exiterpanel), x => g.chiudiapp ());
	}

	/// <summary>
	/// Builds level q: a chest, one business per chain entry, a link per supply edge and one from
	/// the last business to the chest.
	/// </summary>
	void CostruisciLivello (Gestore g, int q) {
		GameObject livello = g.LivelliObj[q];
		Gest_Forziere forziere = g.LivelliForzieri[q] = Con<Gest_Forziere> ("chest", livello);
		forziere.MyGestore = g;
		forziere.MyAudioGest = g.MyAudioGest;
		forziere.MyDaterDati = g.MyDaterDati;
		forziere.myquadro = q;
		forziere.numRisorseTarget = g.MyDaterDati.TargetForziere (q);
		Riempi (forziere, "chest ", null);

		// For q = 2, "-,-,0,2 1" means businesses 0 and 1 have no supplier, 2 is supplied by 0,
		// and 3, which feeds the chest, by 2 and 1.
		string[] catena = catene[q].Split (',');
		Gest_Business[] business = new Gest_Business[catena.Length];
		for (int i = 0; i < business.Length; i++) {
			business[i] = Con<Gest_Business> ("B" + i + " " + g.MyDaterDati.NomeBusiness (q, i), livello);
		}
		for (int i = 0; i < business.Length; i++) {
			Gest_Business b = business[i];
			List<Gest_Business> riceventi = new List<Gest_Business> ();
			List<int> slot = new List<int> ();
			List<Gest_Connettore> connettori = new List<Gest_Connettore> ();
			for (int r = 0; r < business.Length; r++) {
				// k is i's place in r's supplier list, and r receives i's output in slot k: with
				// "2 1", business 2 sends to slot 0 of business 3, and business 1 to slot 1.
				int k = Array.IndexOf (catena[r].Split (' '), i.ToString ());
				if (k >= 0) {
					riceventi.Add (business[r]);
					slot.Add (k);
					connettori.Add (Connettore (livello, i + "-" + r));
				}
			}
			b.MyGestore = g;
			b.MyDaterDati = g.MyDaterDati;
			b.MyGest_Forziere = forziere;
			b.MyAudioGest = g.MyAudioGest;
			b.myquadro = q;
			b.myindice = i;
			// "2 1" gives two suppliers; "-" gives none.
			b.numFornitori = catena[i] == "-" ? 0 : catena[i].Split (' ').Length;
			b.numdaFornire = riceventi.Count;
			// Only the last business feeds the chest, through one extra link.
			b.versoForziere = i == business.Length - 1;
			if (b.versoForziere) {connettori.Add (Connettore (livello, i + "-chest"));}
			b.BusinessDaFornire = riceventi.ToArray ();
			b.indtosendRisorsa = slot.ToArray ();
			b.LiConnettori = connettori.ToArray ();
			int n = b.numFornitori;
			// Riempi keeps the fields already set above, since it skips any that are not null; the
			// per-supplier arrays get one entry for each supplier n.
			Riempi (b, "B" + i + " ", new Dictionary<string, int> {
				["RisorseFornite"] = n, ["ConsumoRisorse"] = n, ["ParamConsumoRisorse"] = n, ["MaxRisorseFornibili"] = n,
				["slider_up"] = 3, ["objSlidObjUp"] = 3, ["TxtSlidObjUpFull"] = 3, ["img_fillSlider"] = 3, ["img_sfondoSlider"] = 3,
				["img_pallozzoSlider"] = 3, ["objPacksDollari"] = 5, ["objPacksDollariVolanti"] = 3 });
			Array.Fill (b.ParamConsumoRisorse, 1);
			Sotto (b.objStartBussines, b.but_Start, b.txt_valuestart);
			Sotto (b.objUpgradeMe, b.but_Upgrade, b.txt_valueUpgrade);
			Sotto (b.objinUpGrade, b.txt_mancaTimeUpgrade, b.objTVUpgrade);
			Sotto (b.objBotRiscuoti, b.but_Magazzino, b.imgbut_Magazzino, b.txt_valueMagazzino);
			Sotto (b.objcontenitorePack, b.objPacksDollari);
			Sotto (b.GroupPacksDollariVolanti, b.objPacksDollariVolanti);
			Sotto (b.objGroupSliders, b.objSlidObjUp);
			Sotto (b.objSlidObjDown, b.slider_down, b.txt_mancaTimeProduzione);
			for (int k = 0; k < 3; k++) {
				Sotto (b.objSlidObjUp[k], b.slider_up[k], b.TxtSlidObjUpFull[k], b.img_fillSlider[k], b.img_sfondoSlider[k], b.img_pallozzoSlider[k]);
			}
			b.objTVUpgrade.SetActive (false);
			Tasto ("start " + i, b.but_Start, x => b.Az_butStart ());
			Tasto ("upgrade " + i, b.but_Upgrade, x => b.Az_butUpgrade ());
			Tasto ("collect " + i, b.but_Magazzino, x => b.startPackriscossione ());
			// The info button sits on the business object itself, so it shows whenever its level
			// object does; the tv one sits on objTVUpgrade.
			Tasto ("info " + i, b.gameObject.AddComponent (typeof(Button)) as Button, x => b.impostaDxPannello ());
			Tasto ("tv " + i, b.objTVUpgrade.AddComponent (typeof(Button)) as Button, x => b.lanciaVideoUpgrader ());
		}
		// Level q goes to the field MyBusiness_Lev(q+1), so q = 0 sets MyBusiness_Lev1.
		typeof(Gestore).GetField ("MyBusiness_Lev" + (q + 1)).SetValue (g, business);
	}

	static Gest_Connettore Connettore (GameObject livello, string nome) {
		Gest_Connettore c = Con<Gest_Connettore> ("link " + nome, livello);
		Riempi (c, "link " + nome + " ", null);
		return c;
	}

	// Every UI field that the scene leaves empty is a new object under its owner; arrays are never null, as Unity leaves them.
	static void Riempi (MonoBehaviour mb, string prefisso, Dictionary<string, int> dimensioni) {
		foreach (FieldInfo f in mb.GetType ().GetFields ()) {
			Type tipo = f.FieldType.IsArray ? f.FieldType.GetElementType () : f.FieldType;
			// UI here means a GameObject or a Behaviour that is not a MonoBehaviour, so script
			// fields are never created here and are left for the caller to link.
			bool ui = tipo == typeof(GameObject) || (tipo.IsSubclassOf (typeof(Behaviour)) && !tipo.IsSubclassOf (typeof(MonoBehaviour)));
			// Fields already set are kept, and single fields that are not UI, such as numbers or
			// strings, are left alone.
			if (f.GetValue (mb) != null || (!ui && !f.FieldType.IsArray)) {continue;}
			if (!f.FieldType.IsArray) {
				// Named from prefix plus field, as "B2 but_Start", under the owner's GameObject.
				f.SetValue (mb, Oggetto (tipo, prefisso + f.Name, mb.gameObject));
				continue;
			}
			int n = 0;
			dimensioni?.TryGetValue (f.Name, out n);
			Array a = Array.CreateInstance (tipo, n);
			// Arrays that are not UI keep default values; UI ones get one object per index, named
			// as "B0 slider_up[1]".
			for (int i = 0; ui && i < n; i++) {
				a.SetValue (Oggetto (tipo, prefisso + f.Name + "[" + i + "]", mb.gameObject), i);
			}
			f.SetValue (mb, a);
		}
	}

	static object Oggetto (Type tipo, string nome, GameObject padre) {
		// The new object begins as a root; setting parent moves it under padre, or keeps it a root
		// if padre is null.
		GameObject o = new GameObject (nome) { parent = padre };
		return tipo == typeof(GameObject) ? o : o.AddComponent (tipo);
	}

	static T Con<T> (string nome, GameObject padre) where T : Component {
		return (T)Oggetto (typeof(T), nome, padre);
	}

	static void Etichetta (GameObject o, string testo) {
		((Text)o.AddComponent (typeof(Text))).text = testo;
	}

	/// <summary>
	/// Arrays are walked recursively; each item is a GameObject, or a component whose GameObject is
	/// moved.
	/// </summary>
	static void Sotto (GameObject padre, params object[] figli) {
		foreach (object f in figli) {
			if (f is Array a) {
				Sotto (padre, (object[])a);
			} else {
				(f as GameObject ?? ((Component)f).gameObject).parent = padre;
			}
		}
	}

	void Tasto (string comando, Button bottone, Action<string> azione) {
		tasti.Add ((comando, bottone, azione));
	}
}

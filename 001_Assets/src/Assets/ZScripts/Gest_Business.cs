/*
 * Runs one business in an idle economy. Each frame it adds earnings to a capped storehouse and
 * advances a production timer, but only while every incoming resource slot holds enough stock.
 * When a cycle completes it delivers output to the businesses in BusinessDaFornire, or to the
 * chest in MyGest_Forziere, and then pays its own consumption. Starting and upgrading spend money
 * through Gestore and run a timed countdown. When the countdown ends, LivelloBusiness rises and
 * every level-based value is reloaded from DaterDati. imposta or impostaValorizzati prepares the
 * state and interface, stoppaBusiness and mettipausa halt Update, and avanzaproduzionetempo
 * fast-forwards a span of elapsed time.
 */
using UnityEngine;
using UnityEngine.UI;


public partial class Gest_Business : MonoBehaviour {

	public Gestore MyGestore;
	public DaterDati MyDaterDati;
	public Gest_Forziere MyGest_Forziere;
	public AudioGest MyAudioGest;
	/// <summary>
	/// myquadro and myindice are the keys for every DaterDati lookup. myindice is also compared
	/// with MyDaterDati.lastIndDxupdater to decide whether this business refreshes the side panel.
	/// </summary>
	public int myquadro;
	public int myindice;


	/// <summary>
	/// numFornitori is the number of incoming resource slots. RisorseFornite, ConsumoRisorse,
	/// ParamConsumoRisorse and MaxRisorseFornibili are indexed per slot, and testCoerenzadim logs
	/// when their lengths differ from it.
	/// </summary>
	public int numFornitori;
	public int numdaFornire;
	/// <summary>
	/// When true, finished cycles are delivered to MyGest_Forziere instead of to BusinessDaFornire.
	/// </summary>
	public bool versoForziere;
	public Gest_Business[] BusinessDaFornire;
	public Gest_Connettore[] LiConnettori;
	/// <summary>
	/// Per slot, RisorseFornite is current stock, ConsumoRisorse is what each cycle needs and
	/// removes, ParamConsumoRisorse is the key for both DaterDati lookups, and MaxRisorseFornibili
	/// is the cap that ricevirisorsa enforces.
	/// </summary>
	public int[] RisorseFornite;
	public int[] ConsumoRisorse;
	public int[] ParamConsumoRisorse;
	public int[] MaxRisorseFornibili;
	/// <summary>
	/// indtosendRisorsa[i] is the slot index inside BusinessDaFornire[i] that receives this
	/// business's output.
	/// </summary>
	public int[] indtosendRisorsa;
	public Image[] img_fillSlider;
	public Image[] img_sfondoSlider;
	public Image[] img_pallozzoSlider;


	public Text txt_levelbusiness;
	public Button but_Start;
	public Text txt_valuestart;
	public Button but_Upgrade;
	public Text txt_valueUpgrade;
	public Button but_Magazzino;
	public Image imgbut_Magazzino;
	public Text txt_valueMagazzino;
	public Text txt_mancaTimeProduzione;
	public Text txt_mancaTimeUpgrade;
	public Slider slider_down;
	public Slider[] slider_up;

	public GameObject[] objSlidObjUp;
	public Text[] TxtSlidObjUpFull;
	public GameObject[] objPacksDollari;
	public GameObject[] objPacksDollariVolanti;
	public GameObject GroupPacksDollariVolanti;
	public GameObject objcontenitorePack;
	public GameObject objUpgradeMe;
	public GameObject objinUpGrade;
	public GameObject objGroupSliders;
	public GameObject objSlidObjDown;
	public GameObject objStartBussines;
	public GameObject objBotRiscuoti;
	public GameObject objTVUpgrade;

	public int valuestart;
	public int valueToUpgrade;
	public int LivelloBusiness;
	/// <summary>
	/// DollariInMagazzino accumulates fractional earnings, is clamped to maxMagazzinoAttuale and is
	/// emptied by startPackriscossione.
	/// </summary>
	public float DollariInMagazzino;
	public bool pienoMagazzino;
	public float maxMagazzinoAttuale;
	public float earningBussAttualeSec;
	/// <summary>
	/// While InUpgradeLivello is set, TempoMancanteUpgradeLivello counts down in Update and the
	/// level rises when it reaches zero.
	/// </summary>
	public bool InUpgradeLivello;
	public float TempoMancanteUpgradeLivello;
	public float TempoTotaleUpgradeLivello;

	/// <summary>
	/// TempoInProduzione runs from 0 to TempoMaxdiProduzione; both values are seconds.
	/// </summary>
	public float TempoMaxdiProduzione;
	public float TempoInProduzione;

	/// <summary>
	/// Throttles aggiornaintefaceLenta to at most once every MaxtimeToupdateInterface (0.1 s).
	/// </summary>
	private float timeToupdateInterface;
	private float TimeanimazionePack;
	private float MaxtimeToupdateInterface = 0.1f;
	private float MaxTimeAnimPackVolanti = 0.5f;
	/// <summary>
	/// Upgrades that take longer than this many seconds may show the ad shortcut objTVUpgrade.
	/// </summary>
	private float LimitminVedoADVUpgrade = 300f;
	public bool FermoperRisorseMancanti;
	/// <summary>
	/// stopped is set by stoppaBusiness and cleared only by impostaValorizzati.
	/// </summary>
	private bool stopped;
	private int numpacks;

	public bool inpausa;




	// Use this for initialization
	void Start () {
		// Caches the pack count used as the scale for the storehouse fill display.
		numpacks = objPacksDollari.Length;
		GroupPacksDollariVolanti.SetActive(true);
		testCoerenzadim();
		slider_down.value = 0;

	}

	// Update is called once per frame
	void Update () {

		// Stopped or paused businesses neither earn nor produce nor count down an upgrade.
		if (stopped) {return;}
		if (inpausa) {return;}


		timeToupdateInterface -= Time.deltaTime;
		if (timeToupdateInterface < 0) {
			timeToupdateInterface = MaxtimeToupdateInterface;
			aggiornaintefaceLenta ();
		}


		// Earnings accrue only from level 1 upward, and under Gestore.inPerX2 the amount is added
		// twice. Example: 5 $/s over 0.2 s adds 1, or 2 under x2. Overflow is clamped and turns
		// the collect button red.
		if (LivelloBusiness > 0) {
			DollariInMagazzino += Time.deltaTime * earningBussAttualeSec;
			if (MyGestore.inPerX2) {DollariInMagazzino += Time.deltaTime * earningBussAttualeSec;}
			if (DollariInMagazzino > maxMagazzinoAttuale) {
				DollariInMagazzino = maxMagazzinoAttuale;
				imgbut_Magazzino.color = Color.red;
			} else {
				imgbut_Magazzino.color = Color.green;
			};
			txt_valueMagazzino.text = " $ " + DollariInMagazzino.ToString ("n0");
		};

		// Hides the flying packs once the 0.5 s animation timer started by startPackriscossione
		// runs out.
		if (TimeanimazionePack > 0) {
			TimeanimazionePack -= Time.deltaTime;
			if (TimeanimazionePack <= 0) {
				AttivazionePackVolanti (false);
			}
		};

		// The timer advances only when every slot meets its consumption. When a cycle passes its
		// length and some receiver accepts the delivery, the timer restarts at 0. If no receiver
		// accepts, the timer holds at full, so delivery is retried every frame.
		if (LivelloBusiness > 0 && testHoRisorseSufficienti ()) {
			TempoInProduzione += Time.deltaTime;
			if (MyGestore.inPerX2) {TempoInProduzione += Time.deltaTime;}
			if (TempoInProduzione > TempoMaxdiProduzione) {
				if (eseguiRifornimetiAltriBusiness ()) {
					TempoInProduzione = 0;
				} else {
					TempoInProduzione = TempoMaxdiProduzione;
				};
			};
			slider_down.value = TempoInProduzione / TempoMaxdiProduzione;

			// Example: a 90 s cycle with 15.5 s elapsed leaves 74.5 s, shown as 01:14.
			float tempoMancante = TempoMaxdiProduzione - TempoInProduzione;
			int minuti = (int)(tempoMancante / 60);
			int secondi = (int)(tempoMancante % 60);
			txt_mancaTimeProduzione.text = string.Format ("{0:00}:{1:00}", minuti, secondi);
		};

		if (InUpgradeLivello) {
			TempoMancanteUpgradeLivello -= Time.deltaTime;
			mettiTempoUpgrade ();
			if (TempoMancanteUpgradeLivello <= 0) {
				completatoUpgrade ();
			}
		};


		aggiornaSlidersGroup ();

	}

	//----------------------------------
	void testCoerenzadim () {
		// Mismatches are only logged; nothing is resized.
		if (numFornitori != RisorseFornite.Length) {Debug.Log ("Incoerente Business " + myindice + " RisorseFornite");}
		if (numFornitori != ConsumoRisorse.Length) {Debug.Log ("Incoerente Business " + myindice + " ConsumoRisorse");}
		if (numFornitori != ParamConsumoRisorse.Length) {Debug.Log ("Incoerente Business " + myindice + " ParamConsumoRisorse");}
		if (numFornitori != MaxRisorseFornibili.Length) {Debug.Log ("Incoerente Business " + myindice + " MaxRisorseFornibili");}
		if (numdaFornire != BusinessDaFornire.Length) {Debug.Log ("Incoerente Business " + myindice + " BusinessDaFornire");}
		if (BusinessDaFornire.Length != indtosendRisorsa.Length) {Debug.Log ("Incoerente Business " + myindice + " indtosendRisorsa");}
	}
	//----------------------------------
	void aggiornaintefaceLenta () {

		// At level 0 only the Start price decides whether its button is usable; afterwards only
		// the Upgrade price matters.
		if (LivelloBusiness == 0) {
			if (MyGestore.sufficientidollari (valuestart)) {
				but_Start.interactable = true;
			} else {
				but_Start.interactable = false;
			};
		} else {
			if (MyGestore.sufficientidollari (valueToUpgrade)) {
				but_Upgrade.interactable = true;
			} else {
				but_Upgrade.interactable = false;
			}
		};

		// The number of visible packs is proportional to how full the storehouse is. With 5 packs
		// and 300 of 1000 stored, 300*5/1000 = 1.5 truncates to 1. The count is clamped to the
		// array length.
		int mynumpacks = (int)(DollariInMagazzino * numpacks / maxMagazzinoAttuale);
		if (mynumpacks >= objPacksDollari.Length) {mynumpacks = objPacksDollari.Length;};

		for (int i = 0; i < mynumpacks; i++) {
			objPacksDollari [i].SetActive (true);
		};
		for (int i2 = mynumpacks; i2 < numpacks; i2++) {
			objPacksDollari [i2].SetActive (false);
		};




	}
	//-------------------------------
	void aggiornaSlidersGroup () {
		// Slots with a cap of 0 are skipped, so no division by zero occurs.
		for (int i = 0; i < numFornitori; i++) {
			if (MaxRisorseFornibili [i] > 0) {
				// Multiplying by 1.0f makes the division floating point instead of integer.
				slider_up [i].value = RisorseFornite [i] / (1.0f * MaxRisorseFornibili [i]);
			}
		}
	}
	//-------------------------------
	public void impostaValorizzati () {

		// Rebuilds the interface and every level-dependent value from the current state fields,
		// and also clears stopped.
		stopped = false;
		GroupPacksDollariVolanti.SetActive(true);
		txt_levelbusiness.text = LivelloBusiness.ToString ();
		if (LivelloBusiness == 0) {
			objcontenitorePack.SetActive(false);
			objBotRiscuoti.SetActive(false);
			objGroupSliders.SetActive(false);
			objSlidObjDown.SetActive(false);
		} else {
			objcontenitorePack.SetActive(true);
			objGroupSliders.SetActive(true);
			objSlidObjDown.SetActive(true);
			objBotRiscuoti.SetActive(true);
		};


		if (InUpgradeLivello) {
			objUpgradeMe.SetActive(false);
			objinUpGrade.SetActive(true);
		} else {
			objUpgradeMe.SetActive(true);
			objinUpGrade.SetActive(false);
		};

		// A level-0 business that is not upgrading shows the Start panel in place of the Upgrade
		// panel.
		if (LivelloBusiness == 0 && !InUpgradeLivello) {
			objUpgradeMe.SetActive(false);
			objStartBussines.SetActive(true);
		} else {
			objStartBussines.SetActive(false);
		};


		valuestart = MyDaterDati.valorestartBusiness (myquadro, myindice);
		txt_valuestart.text = "$ " + valuestart.ToString ("n0");
		valueToUpgrade = MyDaterDati.valoreUpgradeBusiness (myquadro, myindice, LivelloBusiness);
		txt_valueUpgrade.text = "$ " + valueToUpgrade.ToString ("n0");
		earningBussAttualeSec = MyDaterDati.valoreEarningBusinessSec (myquadro, myindice, LivelloBusiness);
		maxMagazzinoAttuale = MyDaterDati.valoreMaxMagazzino (myquadro, myindice, LivelloBusiness);
		attivasliderNumFornitori();
		AttivazionePackVolanti (false);
		// Consumption and caps must be loaded before Imposta_FermoperRisorseMancanti compares them
		// with stock.
		TempoMaxdiProduzione = MyDaterDati.TempoMaxdiProduzione (myquadro, myindice, LivelloBusiness);
		TempoTotaleUpgradeLivello = MyDaterDati.tempoUpgradeLevel (myquadro, myindice, LivelloBusiness);
		aggiornavaloriRisorse ();
		Imposta_ValoriConsumiRisorse ();
		Imposta_FermoperRisorseMancanti();

		colaraslider ();


	}


	//-------------------------------
	public void imposta () {
		// Resets to an unstarted, empty business with no supplied resources, then lets
		// impostaValorizzati rebuild values and interface.
		FermoperRisorseMancanti = false;
		LivelloBusiness = 0;
		DollariInMagazzino = 0;
		pienoMagazzino = false;
		InUpgradeLivello = false;
		TempoMancanteUpgradeLivello = 0;
		TempoInProduzione = 0;
		System.Array.Clear (RisorseFornite, 0, RisorseFornite.Length);
		impostaValorizzati ();

	}
	//---------------------
	private void Imposta_ValoriConsumiRisorse () {
		for (int i = 0; i < ConsumoRisorse.Length; i++) {
			ConsumoRisorse [i] = MyDaterDati.valConsRisorse (ParamConsumoRisorse [i], LivelloBusiness);
		}
	}
	//-------------------
	bool testHoRisorseSufficienti () {
		// True only if every slot holds at least its consumption; with no slots the result is
		// true.
		bool ok = true;
		for (int i = 0; i < ConsumoRisorse.Length; i++) {
			if (ConsumoRisorse [i] > RisorseFornite [i]) {
				ok = false;
			}
		};
		return ok;
	}
	//-------------------
	bool eccedoririsorse () {
		// Returns exactly the sufficiency test; the fast-forward loop uses it.
		return testHoRisorseSufficienti ();
	}
	//------------------
	void Imposta_FermoperRisorseMancanti () {
		// Stores the inverse of the sufficiency test, which statobusiness reports.
		FermoperRisorseMancanti = !testHoRisorseSufficienti ();
	}
	//------------------
	private void attivasliderNumFornitori () {
		// Hides every resource slider, then shows the first numFornitori of them. Only counts 1 to
		// 3 show any slider.
		for (int i = 0; i < slider_up.Length; i++) {
			objSlidObjUp [i].SetActive (false);
		};
		switch (numFornitori) {
			case 0:
				break;
			case 1:
				objSlidObjUp [0].SetActive (true);
				break;
			case 2:
				objSlidObjUp [0].SetActive (true);
				objSlidObjUp [1].SetActive (true);
				break;
			case 3:
				objSlidObjUp [0].SetActive (true);
				objSlidObjUp [1].SetActive (true);
				objSlidObjUp [2].SetActive (true);
				break;
		}
	}
	//-----------------------------------
	void  AttivazionePackVolanti (bool modo) {
		for (int i = 0; i < objPacksDollariVolanti.Length; i++) {
			objPacksDollariVolanti [i].SetActive (modo);
		}
	}
	//----------------------------------
	public void startPackriscossione () {
		// The sound plays even when nothing is collected.
		MyAudioGest.suonafrush ();
		// Only the whole-dollar part is sent to Gestore.DollaridaAggiungere and the fraction is
		// lost; for example, 12.7 stored adds 12. The flying packs are switched off and back on,
		// and Update hides them after 0.5 s.
		if (DollariInMagazzino >= 1.0f) {
			MyGestore.DollaridaAggiungere += (int)DollariInMagazzino;
			DollariInMagazzino = 0;
			txt_valueMagazzino.text = " $ 0";
			pienoMagazzino = false;
			imgbut_Magazzino.color = Color.green;
			TimeanimazionePack = MaxTimeAnimPackVolanti;
			AttivazionePackVolanti (false);
			AttivazionePackVolanti (true);
			for (int i = 0; i < numpacks; i++) {
				objPacksDollari [i].SetActive (false);
			}


		}
	}
	//--------------------------
	public bool ricevirisorsa (int ind, int valore) {
		// Accepts a delivery only while the slot is below its cap; an overshoot is clamped.
		// Example: cap 10, stock 8, value 5 gives 13, then 10, and returns true. A second call
		// finds 10 and returns false without adding.
		bool ok = false;
		if (RisorseFornite [ind] >= MaxRisorseFornibili [ind]) {
		} else {
			RisorseFornite [ind] += valore;
			ok = true;
		};

		if (RisorseFornite [ind] >= MaxRisorseFornibili [ind]) {
			RisorseFornite [ind] = MaxRisorseFornibili [ind];
		};

		colaraslider ();

		// Refreshes the side panel only when it currently shows this business.
		if (MyDaterDati.lastIndDxupdater == myindice) {impostaDxPannello ();}



		return ok;

	}//------------
	/// <summary>
	/// Catch-up variant with no cap. It adds only when the business is started or upgrading, and
	/// returns false otherwise.
	/// </summary>
	public bool ricevirisorsaSenzaAzzerare (int ind, int valore) {
		bool ok = false;
		if (LivelloBusiness > 0 || InUpgradeLivello) {
			RisorseFornite [ind] += valore;
			ok = true;
		};




		return ok;

	}


	//------------------
	public bool eseguiRifornimetiAltriBusiness () {

		// Sends one cycle's output. The i-th receiver gets LivelloBusiness*(i+1), so level 3 sends
		// 3 to the first and 6 to the second, while the chest gets LivelloBusiness. ok is true if
		// any receiver accepted, and only then do connectors animate and this business pays its
		// consumption.
		bool ok = false;
		bool esegui;
		if (versoForziere) {
			esegui = MyGest_Forziere.ricevirisorsa (LivelloBusiness);
			if (esegui) {ok = true;};
		} else {
			for (int i = 0; i < BusinessDaFornire.Length; i++) {
				esegui = BusinessDaFornire [i].ricevirisorsa (indtosendRisorsa [i], LivelloBusiness * (i+1));
				if (esegui) {ok = true;};
			}

		};
		if (ok) {
			for (int i = 0; i < LiConnettori.Length; i++) {
				LiConnettori [i].azionapallozzo ();
			}
		};

		if (ok) {
			togliConsumoRisorse ();
			colaraslider ();
		};

		return ok;

	}
	//------------------
	public bool eseguiRifornimetiAltriBusinessSenzaAzzerare () {
		bool ok = false;
		bool esegui = false;
		if (versoForziere) {
			esegui = MyGest_Forziere.ricevirisorsaSenzaAzzerare (LivelloBusiness);
			if (esegui) {ok = true;};
		} else {
			for (int i = 0; i < BusinessDaFornire.Length; i++) {
				esegui = BusinessDaFornire [i].ricevirisorsaSenzaAzzerare (indtosendRisorsa [i], LivelloBusiness * (i+1));
				if (esegui) {ok = true;};
			}

		};

		if (ok) {
			togliConsumoRisorse ();
		};




		return ok;

	}
	//-------------------
	private void togliConsumoRisorseSenzaAzzerare () {
		// Subtracts consumption without refreshing sliders or the side panel.
		for (int i = 0; i < numFornitori; i++) {
			RisorseFornite [i] -= ConsumoRisorse [i];
		}


	}
	//-------------------
	private void togliConsumoRisorse () {
		// Stock can go negative only if consumption exceeds it, which the sufficiency check before
		// production prevents during Update.
		for (int i = 0; i < numFornitori; i++) {
			RisorseFornite [i] -= ConsumoRisorse [i];
		}

		aggiornaSlidersGroup ();

		if (MyDaterDati.lastIndDxupdater == myindice) {impostaDxPannello ();}

	}
	//-------------------
	int statobusiness () {
		// Codes passed to the side panel: 1 not started, 4 halted for missing resources, 3
		// running.
		int stato = 0;
		if (LivelloBusiness == 0) {
			stato = 1;
		} else if (FermoperRisorseMancanti) {
			stato = 4;
		} else {
			stato = 3;
		};

		return stato;

	}
	//-----------------------
	public void impostaDxPannello () {
		// Recomputes the halted flag first, so statobusiness does not report a stale value.
		Imposta_FermoperRisorseMancanti();
		MyDaterDati.AggionaPannelloDx (myquadro, myindice, LivelloBusiness, statobusiness ());

	}
	//------------------
	void mettiInFaseUpgrade () {
		// Starts the countdown using the upgrade time of the current level, so a level-0 start
		// also waits before reaching level 1.
		InUpgradeLivello = true;
		objStartBussines.SetActive(false);
		objUpgradeMe.SetActive(false);
		objinUpGrade.SetActive(true);
		TempoMancanteUpgradeLivello = MyDaterDati.tempoUpgradeLevel (myquadro, myindice, LivelloBusiness);
		TempoTotaleUpgradeLivello = MyDaterDati.tempoUpgradeLevel (myquadro, myindice, LivelloBusiness);
		// When the time exceeds 300 s but quadroCorrente is 0, objTVUpgrade keeps whatever state
		// it had.
		if (TempoMancanteUpgradeLivello > LimitminVedoADVUpgrade) {
			if (MyGestore.quadroCorrente > 0) {objTVUpgrade.SetActive (true);}
		} else {
			objTVUpgrade.SetActive (false);
		}

		mettiTempoUpgrade ();

	}
	//-----------------------
	void completatoUpgrade () {
		// Raises the level, then reloads the cycle length, consumption, earnings, capacity and
		// finally the slot caps for the new level.
		MyAudioGest.suonatic ();
		InUpgradeLivello = false;
		objUpgradeMe.SetActive(true);
		objinUpGrade.SetActive(false);
		LivelloBusiness++;
		valueToUpgrade = MyDaterDati.valoreUpgradeBusiness (myquadro, myindice, LivelloBusiness);
		txt_valueUpgrade.text = "$ " + valueToUpgrade.ToString ("n0");
		txt_levelbusiness.text = LivelloBusiness.ToString ("n0");
		objcontenitorePack.SetActive(true);
		objGroupSliders.SetActive(true);
		objSlidObjDown.SetActive(true);
		objBotRiscuoti.SetActive(true);
		TempoMaxdiProduzione = MyDaterDati.TempoMaxdiProduzione (myquadro, myindice, LivelloBusiness);
		Imposta_ValoriConsumiRisorse ();
		earningBussAttualeSec = MyDaterDati.valoreEarningBusinessSec (myquadro, myindice, LivelloBusiness);
		maxMagazzinoAttuale = MyDaterDati.valoreMaxMagazzino (myquadro, myindice, LivelloBusiness);
		// Stays disabled until aggiornaintefaceLenta re-checks affordability, within 0.1 s.
		but_Upgrade.interactable = false;
		
		if (MyDaterDati.lastIndDxupdater == myindice) {impostaDxPannello ();}
		aggiornavaloriRisorse ();

	}
	//------------------
	void aggiornavaloriRisorse () {
		for (int i = 0; i < MaxRisorseFornibili.Length; i++) {
			MaxRisorseFornibili [i] = MyDaterDati.valMaxRisorse (ParamConsumoRisorse [i], LivelloBusiness);
		}

	}
	//--------------------
	public void Az_butStart () {
		// Ignored during an upgrade. The price is re-read from DaterDati instead of using
		// valuestart, and Portafoglio receives it negated.
		if (InUpgradeLivello) {
			return;
		};
		MyAudioGest.suonatoc ();
		int costosta = MyDaterDati.valorestartBusiness (myquadro, myindice);
		if (MyGestore.sufficientidollari (costosta)) {
			MyGestore.Portafoglio (-costosta);
			mettiInFaseUpgrade ();
		}

	}
	//---------------------
	public void Az_butUpgrade () {
		if (InUpgradeLivello) {
			return;
		};
		MyAudioGest.suonatoc ();
		int costosta = MyDaterDati.valoreUpgradeBusiness (myquadro, myindice, LivelloBusiness);
		if (MyGestore.sufficientidollari (costosta)) {
			MyGestore.Portafoglio (-costosta);
			mettiInFaseUpgrade ();
		}
	}
	//-----------------------
	void mettiTempoUpgrade () {
		// Minutes are not capped at 59; for example, 3725 s shows 62:05.
		int minuti = (int)(TempoMancanteUpgradeLivello / 60);
		int secondi = (int)(TempoMancanteUpgradeLivello % 60);
		txt_mancaTimeUpgrade.text = string.Format ("{0:00}:{1:00}", minuti, secondi);
	}
	//--------------------
	public void lanciaVideoUpgrader () {
		// Records this business's index in Gestore before the ad is launched.
		MyAudioGest.suonatic ();
		MyGestore.indiceBussVideoUpgrade = myindice;
		MyGestore.lanciaAdvUpgrade ();
	}
	//--------------------
	public void CompletaperAdvUpgradae () {
		// Finishes the running upgrade at once.
		TempoMancanteUpgradeLivello = 0;
		completatoUpgrade ();
	}
	//---------------------
	private void colaraslider () {
		// Marks each slot red when its stock is below the consumption and blue otherwise, with a
		// matching background tint.
		for (int i = 0; i < RisorseFornite.Length; i++) {
			if (ConsumoRisorse [i] > RisorseFornite [i]) {
				img_fillSlider [i].color = Color.red;
				img_pallozzoSlider [i].color = Color.red;
				img_sfondoSlider [i].color = new Color (1f,200/255.0f,1f);
			} else {
				img_fillSlider [i].color = Color.blue;
				img_pallozzoSlider [i].color = Color.blue;
				img_sfondoSlider [i].color = new Color (222/255.0f,1f,1f);
			}
		}
	}

	//-----------------------
	public void stoppaBusiness () {
		stopped = true;
		GroupPacksDollariVolanti.SetActive(false);
		objcontenitorePack.SetActive(false);
		objSlidObjDown.SetActive(false);
		objGroupSliders.SetActive(false);
		objStartBussines.SetActive(false);
		objBotRiscuoti.SetActive(false);
		objUpgradeMe.SetActive(false);
		objinUpGrade.SetActive(false);
		objTVUpgrade.SetActive (false);

	}
	//--------------------------
	public void mettipausa (bool modo) {
		// Plays the click sound and sets the flag that makes Update return early.
		MyAudioGest.suonatoc ();
		inpausa = modo;
	}
	//-------------------------
	public void avanzaproduzionetempo (float timesc, float timexx2) {
		// Fast-forwards by timesc+timexx2 seconds. If an upgrade ends inside that span, the
		// remaining upgrade time earns at the old rate, then the level rises and the rest
		// continues at the new one. Example: 100 s left with a 250 s span earns 100 s, then 150 s
		// remain. Otherwise the whole span earns, the countdown drops by timesc only, and no
		// production follows.
		float secondi = timesc + timexx2;
		if (InUpgradeLivello) {
			if (TempoMancanteUpgradeLivello < secondi) {
				DollariInMagazzino += TempoMancanteUpgradeLivello * earningBussAttualeSec;
				if (DollariInMagazzino > maxMagazzinoAttuale) {
					DollariInMagazzino = maxMagazzinoAttuale;
					pienoMagazzino = true;
				};
				LivelloBusiness++;
				InUpgradeLivello = false;
				aggiornaValoriLivello ();

				secondi -= TempoMancanteUpgradeLivello;

			} else {
				DollariInMagazzino += secondi * earningBussAttualeSec;
				if (DollariInMagazzino > maxMagazzinoAttuale) {
					DollariInMagazzino = maxMagazzinoAttuale;
					pienoMagazzino = true;
				};
				TempoMancanteUpgradeLivello -= timesc;
				secondi = 0;
			}

		};


		// Reloads values so that earnings and cycle length match the level reached.
		aggiornaValoriLivello ();

		DollariInMagazzino += secondi * earningBussAttualeSec;
		if (DollariInMagazzino > maxMagazzinoAttuale) {
			DollariInMagazzino = maxMagazzinoAttuale;
			pienoMagazzino = true;
		};

		// A business not yet started does not produce.
		if (LivelloBusiness <= 0) {
			secondi = 0;
		};


		// A cycle length of zero or less would make the loop below never end.
		if (TempoMaxdiProduzione <= 0) {
			secondi = 0;
		};

		bool eseguito = true;

		// Each whole cycle in the span delivers while resources suffice. The loop stops when they
		// run out or no receiver accepts. Example: 250 s with a 90 s cycle runs two cycles and
		// leaves 70 s.
		while (secondi > TempoMaxdiProduzione) {
			if (eccedoririsorse ()) {
				if (eseguiRifornimetiAltriBusinessSenzaAzzerare ()) {
					secondi -= TempoMaxdiProduzione;
				} else {
					break;
				}
			} else {eseguito = true; break;}
		}

		// The leftover seconds go onto the production timer, capped at one full cycle.
		if (eseguito) {
			TempoInProduzione += secondi;
			if (TempoInProduzione > TempoMaxdiProduzione) {
				TempoInProduzione = TempoMaxdiProduzione;
			}
		}

	}//------------------------------------------------------------------------
	public void aggiornaValoriLivello () {
		// Reloads every level-dependent value from DaterDati for the current LivelloBusiness.
		earningBussAttualeSec = MyDaterDati.valoreEarningBusinessSec (myquadro, myindice, LivelloBusiness);
		maxMagazzinoAttuale = MyDaterDati.valoreMaxMagazzino (myquadro, myindice, LivelloBusiness);
		TempoMaxdiProduzione = MyDaterDati.TempoMaxdiProduzione (myquadro, myindice, LivelloBusiness);
		TempoTotaleUpgradeLivello = MyDaterDati.tempoUpgradeLevel (myquadro, myindice, LivelloBusiness);
		Imposta_ValoriConsumiRisorse ();
		aggiornavaloriRisorse ();
	}
	//---
	public void riduciScatola () {
		// Only writes a log line.
		Debug.Log ("faccio");


	}
	//--------
	public void visualStart () {
		// Logs the upgrade times for levels 0 to 9.
		float val = 0;
		Debug.Log("Time upgrade ------------- Q "+myindice );
		for (int i = 0; i < 10; i++) {
			val = MyDaterDati.tempoUpgradeLevel (myquadro, myindice, i);
			Debug.Log ("Time upgrade Q "+myquadro+" I "+myindice+" val : "+val.ToString("n0")) ;
		}



	}

}

/*
 * Tracks resources delivered to a level's chest against a target taken from DaterDati, and shows
 * the progress on a slider and a text. imposta resets progress, while impostaValorizzato keeps it
 * and only reloads the target. Deliveries from a business add to the total. The normal path
 * completes the level in Gestore when the target is reached; the fast-forward path only clamps.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gest_Forziere : MonoBehaviour {

	public Gestore MyGestore;
	public AudioGest MyAudioGest;
	public int myquadro;
	public DaterDati MyDaterDati;
	public Text txt_numris;
	public Slider slider_risorse;
	public int numRisorseCorrente;
	public int numRisorseTarget = 1;

	//-------------------
	public void imposta () {
		numRisorseCorrente = 0;
		numRisorseTarget = MyDaterDati.TargetForziere (myquadro);
		aggiornaslideVal ();

	}
	//--------------
	public void impostaValorizzato () {
		
		numRisorseTarget = MyDaterDati.TargetForziere (myquadro);
		aggiornaslideVal ();

	}
	//------------------
	public bool ricevirisorsa (int valore) {
		bool ok = false;
		numRisorseCorrente += valore;
		if (numRisorseCorrente >= numRisorseTarget) {
			numRisorseCorrente = numRisorseTarget;
			MyGestore.Livellocompletato ();
		} else {
			ok = true;
		}
		aggiornaslideVal ();
		return ok;
	}
	//------------------
	public bool ricevirisorsaSenzaAzzerare (int valore) {
		bool ok = false;
		numRisorseCorrente += valore;
		if (numRisorseCorrente >= numRisorseTarget) {
			numRisorseCorrente = numRisorseTarget;
		} else {
			ok = true;
		}
		return ok;
	}



	//-------------------
	private void aggiornaslideVal () {
		// Example: 3 of 8 sets the slider to 0.375 and the text to "3 / 8".
		slider_risorse.value = numRisorseCorrente / (numRisorseTarget*1.0f);
		txt_numris.text = numRisorseCorrente + " / " + numRisorseTarget;
	}
}

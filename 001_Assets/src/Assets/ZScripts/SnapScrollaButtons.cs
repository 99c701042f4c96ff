/*
 * Every frame snaps the scrolled content to the nearest of its evenly spaced buttons, clamped to
 * the first and last, and reports that index to the Gestore as the selection.
 */
using UnityEngine;

public class SnapScrollaButtons : MonoBehaviour {

	public Gestore MyGestore;
	public GameObject contenuto;
	public GameObject[] Bottoni;
	public float distanzaBottoni = 300;
	public int IndBottoneNear;

	//-------------------
	public void Startare () {
		posizionaAdIndice (0);
	}

	// Update is called once per frame
	void Update () {
		// For example, with spacing 300 and x = -420, round(1.4) = 1, which snaps the content to x
		// = -300.
		int near = (int)System.Math.Round (-contenuto.transform.position.x / distanzaBottoni);
		if (near < 0) {near = 0;}
		if (near > Bottoni.Length - 1) {near = Bottoni.Length - 1;}
		posizionaAdIndice (near);
		MyGestore.quadroinSelezione = IndBottoneNear;
	}
	//-------------------
	public void posizionaAdIndice (int indice) {
		IndBottoneNear = indice;
		contenuto.transform.position = new Vector3 (-indice * distanzaBottoni, contenuto.transform.position.y, 0);
	}
}

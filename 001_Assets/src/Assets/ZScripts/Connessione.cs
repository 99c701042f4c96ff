/*
 * Forwards each TestSuInternet call straight to the Gestore's uptestweb method.
 */
using UnityEngine;

public class Connessione : MonoBehaviour {

	public Gestore MyGestore;

	//-------------------
	public void TestSuInternet () {
		MyGestore.uptestweb ();
	}
}

/*
 * Shows the pallozzo object for 0.7 seconds after azionapallozzo, hiding it when the countdown
 * ends or stoppaPallozzo is called.
 */
using UnityEngine;

public class Gest_Connettore : MonoBehaviour {
	public GameObject pallozzo;
	private float timor;
	// Use this for initialization
	void Start () {
		timor = 0;
		pallozzo.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		// A timor of zero means no countdown is running.
		if (timor > 0) {
			timor -= Time.deltaTime;
			if (timor <= 0) {
				pallozzo.SetActive (false);
			}
		}
		
	}
	//----------------
	public void azionapallozzo () {
		pallozzo.SetActive (true);
		// Calling again while visible restarts the full 0.7 seconds.
		timor = 0.7f;
	}
	//-------------------
	public void stoppaPallozzo () {
		pallozzo.SetActive (false);
		timor = 0;
	}

}

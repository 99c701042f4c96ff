/*
 * Shows leaderboard data that arrives as '#'-terminated fields, and lets the player edit their
 * name. riempitutto fills the top list from alternating name and score fields. riempiMe reads a
 * leading value, then position, name and score triples for the second list. Scores arrive as
 * BigNumClass minus a duration in seconds and are shown as days, hours, minutes and seconds. OnGUI
 * draws a name field placed from rifer, writes changes into Gestore.myname, trims it and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gest_Classifica : MonoBehaviour {
	public Gestore Mygestore;
	public Text[] txtNome;
	public Text[] txtPunti;
	public Text txtwaiter;
	public Text txtIndBuss;
	public Text[] txtPosizio_2;
	public Text[] txtNome_2;
	public Text[] txtPunti_2;
	private float x1, y1,w1,h1;
	private float hFo;
	public GameObject rifer;



	// Use this for initialization
	void Start () {
		// Integer division: a 1080-pixel screen gives hFo 45, a field height of 99 and a width of
		// 990. y1 flips the bottom-up transform position into GUI's top-down coordinates.
		hFo = Screen.height / 24;
		x1 = rifer.transform.position.x;
		y1 = Screen.height - (rifer.transform.position.y + hFo);
		h1 = hFo * 2.2f;
		w1 = h1 * 10;
	}
	
	public void svuota () {
		for (int i = 0; i < txtNome.Length; i++) {
			txtPunti [i].text = "..";
			txtNome [i].text = "..";
		}

		for (int i2 = 0; i2 < txtNome_2.Length; i2++) {
			txtPunti_2 [i2].text = "..";
			txtNome_2 [i2].text = "..";
			txtPosizio_2 [i2].text = ".";
		}

		// Shows the waiting text until riempitutto finishes.
		txtwaiter.enabled = true;
	}
	//---------------------------
	public void mettiIndBus (int indice) {
		txtIndBuss.text = "Business "+(indice+1);
	}
	//------------------------
	public void riempitutto (string riga) {
		int ind = 0;
		string vals = string.Empty;
		bool vednome = true;
		int i = 0;
		// A field is stored only when its '#' arrives, so trailing text without '#' is ignored.
		// Example: "Ann#995#" sets the name Ann and the score BigNumClass-995. Parsing stops after
		// the last row is filled.
		while (i < riga.Length) {
			if (riga [i] == '#') {
				if (vednome) {
					txtNome [ind].text = vals;
				} else {
					int val = int.Parse(vals);
					val = Mygestore.BigNumClass - val;
					// A raw value of 0 means no record. Otherwise 93784 s shows as 1d 2h 3m 4s.
					if (val == Mygestore.BigNumClass) {
						txtPunti [ind].text = "No Record";
					} else {
					
						int giorni = val / (60 * 60 * 24);
						val -= giorni * (60 * 60 * 24);

						int ore = val / (60 * 60);
						val -= ore * (60 * 60);
						int min = val / 60;
						val -= min * 60;
						if (giorni > 0) {
							txtPunti [ind].text = giorni.ToString () + "d " + ore.ToString () + "h " + min.ToString () + "m " + val.ToString () + "s";
						} else if (ore > 0) {
							txtPunti [ind].text = ore.ToString () + "h " + min.ToString () + "m " + val.ToString () + "s";
						} else {
							txtPunti [ind].text = min.ToString () + "m " + val.ToString () + "s";
						}
					};
					ind++;
					if (ind > (txtPunti.Length - 1)) {break;}
				}
				vednome = !vednome;
				vals = string.Empty;
			} else {
				vals += riga [i];
			}
			i++;
		}//------------------------------
		 

		txtwaiter.enabled = false;


	}
    //----------------------------
    public string riempiMe (string riga) {
        Debug.Log("Riga " + riga);
        string ret = "?";
		int ind = 0;
		string vals = string.Empty;
		// fase -1 reads the leading field, which becomes the return value ("?" if no '#' is
		// present). A value below 6 returns at once and leaves the rows untouched. After that,
		// fields cycle through position, name and score.
		int fase = -1;
		int i = 0;
		while (i < riga.Length) {
			if (riga [i] == '#') {
				switch (fase) {
				case -1 :
					ret = vals;
					int num1 = int.Parse (vals);
					if (num1 < 6) {return ret;};
					fase++;
			        break;
				case 0 :
					txtPosizio_2 [ind].text = vals + "°";
					fase++;
					break;
				case 1 :
					txtNome_2 [ind].text = vals;
					fase++;
					break;
				case 2 :
					int val = int.Parse(vals);
					val = Mygestore.BigNumClass - val;
					if (val == Mygestore.BigNumClass) {
						txtPunti_2 [ind].text = "No Record";
					} else {

						int giorni = val / (60 * 60 * 24);
						val -= giorni * (60 * 60 * 24);

						int ore = val / (60 * 60);
						val -= ore * (60 * 60);
						int min = val / 60;
						val -= min * 60;
						if (giorni > 0) {
							txtPunti_2 [ind].text = giorni.ToString () + "d " + ore.ToString () + "h " + min.ToString () + "m " + val.ToString () + "s";
						} else if (ore > 0) {
							txtPunti_2 [ind].text = ore.ToString () + "h " + min.ToString () + "m " + val.ToString () + "s";
						} else {
							txtPunti_2 [ind].text = min.ToString () + "m " + val.ToString () + "s";
						}
					};
					fase = 0;
					ind++;
					break;
				}
				vals = string.Empty;
			} else {
				vals += riga [i];
			}
			i++;
		}
        return ret;
    }
    //--------------------
    public void ripuliremyname()
    {
        // posSep ends at the last newline, so the name keeps only the text before it. A name
        // without a newline is left as it is.
        int posSep = 0;
        bool ok = false;
        for (int i = 0; i < Mygestore.myname.Length; i++)
        {
            if (Mygestore.myname[i] == '\n')
            {
                ok = true;
                posSep = i;
            }
        };
        if (ok)
        {
            string outStr = string.Empty;
            for (int i = 0; i < posSep; i++)
            {
                outStr += Mygestore.myname[i];
            };
            Mygestore.myname = outStr;
        }
    }
    //--------------------
    void OnGUI() {
		// A new style is built every GUI pass, and the field accepts at most 20 characters.
		GUIStyle myStyl = new GUIStyle();
		myStyl.fontSize = (int)(hFo);
		myStyl.border = GUI.skin.button.border;
		myStyl.normal.textColor = Color.black;
		string myval = Mygestore.myname;
		string vecval = myval;
		myval = GUI.TextField (new Rect (x1, y1, w1,h1), myval,20,myStyl);
		// The name is saved only when the text actually changed.
		if (string.Compare(myval,vecval) != 0) {
			Mygestore.myname = myval;
            ripuliremyname();
			Mygestore.SalvaClass();
		}
	}



}

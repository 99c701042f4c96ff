/*
 * Runs a level-based idle business game: it switches between a level-select menu and play, keeps
 * the player's cash and a play timer, and saves and restores each level's progress in a per-level
 * text file. Start reads the profile file, then shows the menu. VaiGame picks the level's business
 * set into MyBusiness_Attuali, restores or resets it through ApriBusiness, and FixedUpdate then
 * drives cash, the X2 timer, connectivity checks and autosaves. Saves and loads share the
 * insalvataggiodata flag, so a read requested while a write runs returns a default instead.
 * Leaderboard calls chain coroutines: submit score, then fetch top scores, then fetch own rank.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;


public class Gestore : MonoBehaviour {
  
    
	public DaterDati MyDaterDati;
	public Adviser MyAdviser;
	public AudioGest  MyAudioGest;
	public SnapScrollaButtons MySnapScrollaButtons;
	public Connessione MyConnessione;

	public GameObject PanelCentro,PanelMenu,PanelClassifica,exiterpanel,PanelTargetFatto,ButNextTargetFatto,PanelPause;
	public GameObject IconMenu,IconStop,IconDollari,IconLivello,IcontxtMenu;

	public GameObject[] LivelliObj; 
	public GameObject[] LucchettiObj; 

	public Gest_Forziere[] LivelliForzieri;
	
	
	public Gest_Business [] MyBusiness_Lev1;
	public Gest_Business [] MyBusiness_Lev2;
	public Gest_Business [] MyBusiness_Lev3;
	public Gest_Business [] MyBusiness_Lev4;
	public Gest_Business [] MyBusiness_Lev5;
	public Gest_Business [] MyBusiness_Lev6;
	public Gest_Business [] MyBusiness_Lev7;
	public Gest_Business [] MyBusiness_Lev8;

	/// <summary>
	/// Business set of the level being played, chosen by assegnaMyBusinessQuadrocorrente from the
	/// eight per-level arrays; SalvaBisiness and ApriBusiness read and write this set, so it must
	/// match the level index passed to them.
	/// </summary>
	public Gest_Business [] MyBusiness_Attuali;
	
	public Gest_Business testbusiness;


	public Text txtCorrentiDollari;
	
	/// <summary>
	/// X2 state: inPerX2 marks the timer as running and timex2 holds its remaining seconds, counted
	/// down from Maxtimex2 (600, ten minutes) in FixedUpdate.
	/// </summary>
	public bool inPerX2;
	float timex2;
	private float Maxtimex2 = 600;
	/// <summary>
	/// Negative countdown to the next connectivity check; FixedUpdate calls the check once it rises
	/// above zero.
	/// </summary>
	private float timeinternet;
	private bool InternetConnesso;
	
	private int myid;
	
	public Text txt_timerX2;
	public Slider slid_timerX2;

	/// <summary>
	/// Cash shown to the player; DollaridaAggiungere is income waiting to be moved into it a little
	/// at a time by modulaAddDollars.
	/// </summary>
	private int DollariCassa;
	public int DollaridaAggiungere;

	/// <summary>
	/// Upper cap for cash, applied after every addition.
	/// </summary>
	private int BillionValue=1000000000;
	
	public bool inexit;
 
	public GameObject[] liTVAdv;
	public Button botClassifica;

	public string URLTest="http://www.games.example/Games/Billionaire.html";

	
	public string URLAddScore="http://www.games.example/Games/abusiness/leaderboard/AddScore.php";
	public string URLGetScore="http://www.games.example/Games/abusiness/leaderboard/TopScore.php";
	public string URLPosScore="http://www.games.example/Games/abusiness/leaderboard/GrabRank.php";

	
	public Gest_Classifica MyGest_Classifica;
	
	/// <summary>
	/// quadroCorrente is the level in play, while quadroinSelezione is the level highlighted in the
	/// menu; oldquadroinSelezione is -1 to force the menu label to refresh.
	/// </summary>
	public int quadroCorrente=0;

	public int quadroinSelezione=0;
	public int oldquadroinSelezione=-1;

	public int indiceBussVideoUpgrade;

	public Text txt_newrecordtime;
	public Text txt_oldrecordtime;
	
	public GameObject objtxt_infooldrecord;
	public GameObject objtxt_infonewrecord;
	
	/// <summary>
	/// Seconds spent in the current level, advanced each fixed step and by the offline time added
	/// on reload.
	/// </summary>
	float secondigiocoQuadro=0;
	int recordQuadro=0;
	
	public Text txt_DXnowtime;
	public  Text txt_DXoldnowtime;
	
	/// <summary>
	/// Best completion time in seconds for the level in play; 0 means no record yet and is the
	/// first line of the level's save file.
	/// </summary>
	int oldrecordTimeCurrentQuadro=0;
	
	
	public bool inPausa=false;
	public  bool inLivelloCompletato=false;
	
	public bool inGame=false;
	
	public int numQuadri;
	
	public GameObject LiTVGroup;
	
	float dimscrenno;
	
	public string myname="Anonymous";
	/// <summary>
	/// Highest level index finished, -1 when none; the menu unlocks every level up to one past it.
	/// </summary>
	public int maxquadroSolved=-1;
	
	/// <summary>
	/// Leaderboard scores are sent as this value minus the record time, so a shorter time ranks
	/// higher.
	/// </summary>
	public int BigNumClass=200000000;
	
	
	System.DateTime datasalvataggio;
	
	float temporagalo=120;
	float maxtemporegalo=600;
	float temporegaloinfase=12;

	/// <summary>
	/// Seconds left until the next autosave; the first one comes 5 s into play, later ones every 20
	/// s.
	/// </summary>
	float deltatimesalvataggio=5;

	public float timelastADV;
	public int  LastquadroinPlay;

	float maxLimitTimeADV=15;
	
	string lastposClass=string.Empty;
	
	public Button bot_restart;
	public Button bot_Play;
	public Text txt_Playbut;
	
	/// <summary>
	/// Set while a level file is written or read; every file method returns early with a default
	/// while it is set.
	/// </summary>
	public bool insalvataggiodata=false;
	
	// Use this for initialization
	void Start () {
		// ApriClass below overwrites this with the stored value when the profile file exists.
		maxquadroSolved=-1;

		BigNumClass=200000000;


		MySnapScrollaButtons.Startare();
		
		IconMenu.SetActive(false);
		IconStop.SetActive(false);
		LiTVGroup.SetActive(false);
		IconDollari.SetActive(false);
		IconLivello.SetActive(false);
		IcontxtMenu.SetActive(true);
		
		numQuadri=LivelliObj.Length;
		testCoerenza();


		quadroinSelezione=0;
		quadroCorrente=-1;
		
		PanelCentro.SetActive(false);
		PanelMenu.SetActive(true);
		PanelClassifica.SetActive(false);
		PanelTargetFatto.SetActive(false);
		exiterpanel.SetActive(false);
		
		
		
		InternetConnesso=false;
		
		DollariCassa=200;
		aggiornatestiDollari();
		
		inexit=false;
		
		// The profile must be loaded before the starting level is computed from maxquadroSolved;
		// with nothing solved -1 + 1 gives level 0.
		ApriClass();
		
		quadroCorrente=maxquadroSolved+1;
		if(quadroCorrente>numQuadri){
			quadroCorrente=numQuadri;
			
		}
		
		// Passing false skips saving, since no level is loaded yet; VaiMenu also sets the lock
		// icons from the loaded progress.
		VaiMenu(false);
		
		uptestweb();
		
	
	}
	
	/// <summary>
	/// Only logs a mismatch between the level, chest and lock arrays; nothing stops later indexing
	/// by level.
	/// </summary>
	void testCoerenza(){
		numQuadri=LivelliObj.Length;
		
		if(numQuadri!=LivelliForzieri.Length){
			Debug.Log("Incoerente Gestore Num Forzieri");
		}
		
		if(numQuadri!=LucchettiObj.Length){
			Debug.Log("Incoerente Gestore Num Lucchetti menu");
		}
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.Escape)){
			
			MyAudioGest.suonatoc();
			
			Attivamenuexit(); 
		}
	
		
	}
	/// <summary>
	/// In play, advances the level clock, cash, X2 timer, connectivity checks and autosave; in the
	/// menu, it updates the play buttons for the highlighted level.
	/// </summary>
	void FixedUpdate () {
		if(inGame){

			if(!inLivelloCompletato){
				secondigiocoQuadro=secondigiocoQuadro+Time.fixedDeltaTime;
			}

			aggiornatestiDollari();
			
			if(DollaridaAggiungere>0){
				modulaAddDollars();
			}
			
			if(inPerX2){
				
				// Example: timex2 = 125 gives 2 minutes and 5 seconds, shown as "02:05".
				int minutes = (int)(timex2/60f);
				int seconds = (int)(timex2%60f);
				
				
				txt_timerX2.text=string.Format("{0:00}:{1:00}",minutes,seconds); 
				
				slid_timerX2.value=timex2/Maxtimex2;
				
				// Inside FixedUpdate, Time.deltaTime returns the fixed step, so this counts down
				// at the same rate as the level clock.
				timex2=timex2-Time.deltaTime;
				if(timex2<=0){
					finitoX2();
					MyAudioGest.suonafrush();
				}
				
			}
		
			timeinternet=timeinternet+Time.deltaTime;
			if(timeinternet>0){
			 	MyConnessione.TestSuInternet();
			 	// After each check the next one waits at least 10 s; mettiInInternet may then
			 	// reset the wait to 10 or 120 s depending on the result.
			 	timeinternet=-10;
			}
			
			mettitimesAttuali();
			
			deltatimesalvataggio=deltatimesalvataggio-Time.fixedDeltaTime;
			// An autosave is skipped once the level is completed, but the 20 s cycle still
			// restarts.
			if(deltatimesalvataggio<0){
				if(!inLivelloCompletato){
					SalvaBisiness(quadroCorrente);
				}
				deltatimesalvataggio=20;
			}
			
		}else{

			// Levels past the first unsolved one cannot be started; for example, with
			// maxquadroSolved = 2 only levels 0 to 3 are playable.
			if(quadroinSelezione>(maxquadroSolved+1)){
				bot_restart.interactable=false;
				bot_Play.interactable=false;
			}else{
				bot_restart.interactable=true;
				bot_Play.interactable=true;
			}
			// The label only changes when the selection changes, so the file-existence check does
			// not run on every step.
			if(oldquadroinSelezione!=quadroinSelezione){
				if(GetIfPlayed(quadroinSelezione)){
				
					txt_Playbut.text="Continue";
				
				}else{
					txt_Playbut.text="Play";
				}
				oldquadroinSelezione=quadroinSelezione;
				
			}
		}

	}
	
	void vistounvideoNoperunPoco(){
		timelastADV=maxLimitTimeADV;
		if(!inPerX2){
			liTVAdv[0].SetActive(false);
			liTVAdv[1].SetActive(true);
		}
	}
	
	/// <summary>
	/// Starts a full 600 s X2 period and shows only the third indicator object; the index argument
	/// is not used.
	/// </summary>
	public void VistoVideo(int ind){
		timex2=Maxtimex2;
		inPerX2=true;
		liTVAdv[0].SetActive(false);
		liTVAdv[1].SetActive(false);
		liTVAdv[2].SetActive(true);
	}
	
	public void VistoVideoUpgrader(int ind){
	
		// Applies the upgrade to the business whose index was stored in indiceBussVideoUpgrade
		// before the request; the argument is not used.
		MyBusiness_Attuali[indiceBussVideoUpgrade].CompletaperAdvUpgradae();
		
		Debug.Log("visto video upgrader");
	}
	
	/// <summary>
	/// When the timer ends, the indicator shows entry 0 if the last check found a connection and
	/// entry 1 otherwise.
	/// </summary>
	void finitoX2(){
		inPerX2=false;
		
		if(InternetConnesso){
			liTVAdv[1].SetActive(false);
			liTVAdv[0].SetActive(true);
			liTVAdv[2].SetActive(false); 
		}else{
			liTVAdv[0].SetActive(false);
			liTVAdv[1].SetActive(true);
			liTVAdv[2].SetActive(false);		
		}
	}
	
	
	public void ApriRateMe(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.rich_business_game");
	}
	public void ApriOtherGame(){
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	
	#region Classifica Server
	public void lanciaLeaderboard(){
		
		MyAudioGest.suonatoc();
		
		MyGest_Classifica.svuota();
		MyGest_Classifica.mettiIndBus(quadroinSelezione);
		
		PanelClassifica.SetActive(true);
		
		mandarecord();
	}
	
	/// <summary>
	/// A name that is empty or contains a newline is replaced with a fixed placeholder before it
	/// goes into the query string.
	/// </summary>
	public void ripuliremyname(){
		bool hoEnter=false;
		
		if(myname.Length==0){
			myname="Anonimous";
		}

		for(int ind=0;ind<myname.Length;ind++){
			if(myname[ind]=='\n'){
				hoEnter=true;
			}
		}
		if(hoEnter){
			myname="Anonimous";
		}
		
	}
	
	/// <summary>
	/// Starts the leaderboard chain for the highlighted level. Example: a record of 3600 s is sent
	/// as 200000000 - 3600 = 199996400, while an unplayed level (record 0) is sent as 0.
	/// </summary>
	public void mandarecord(){
		
		int record=GetOnlyRecordtime(quadroinSelezione);
		
		int punprima=BigNumClass-record;
		
		if(record==0){
			punprima=0;
		}
		
		ripuliremyname();
		
		string queryId = "?idh=" + myid;
		string queryNick = "&nickh=" +myname;
		string querySec = "&sech=" +punprima;
		string queryQuadro = "&quadroh=" +quadroinSelezione.ToString();
		
		// Parameters are joined by plain string concatenation, so the nickname goes into the URL
		// as it is.
		string queryAl = URLAddScore  + queryId  + querySec +queryQuadro+ queryNick;
		
		WWW downloaded = new WWW(queryAl);
		StartCoroutine(WaitForRequestManda(downloaded));
	}
	
	/// <summary>
	/// On success, a player without an id (0) takes the response text as the new id; int.Parse
	/// throws on a non-numeric reply. The profile is saved once an id exists, and the top-score
	/// request follows.
	/// </summary>
	IEnumerator WaitForRequestManda(WWW www){
		
		yield return www;
		if (www.error == null)
		{
			Debug.Log("ritorna con : "+www.text);
			
			if(myid==0){
				myid=int.Parse(www.text);
			}
				
			if(myid>0){
				SalvaClass();
			}
			
			prendirecord();
			
		
			Debug.Log("Set my score FATTO ----  risponde con : "+www.text);
			
		} else {
			
			Debug.Log("WWW Error: set my score "+ www.error);
		}
	}
	
	
	public void prendirecord(){
		
		string queryQuadro = "?quadroh=" +quadroinSelezione.ToString();
		
		string urlAl = URLGetScore+queryQuadro;
		
		WWW downloader = new WWW(urlAl);
		StartCoroutine(WaitForRequestRecords(downloader));
	}
	
	/// <summary>
	/// Passes the raw response to the leaderboard panel and only then asks for the player's own
	/// rank, so rank is filled after the list.
	/// </summary>
	IEnumerator WaitForRequestRecords(WWW www){
		yield return www;
		if(www.error==null){
			MyGest_Classifica.riempitutto(www.text);
			
			prendimiaposcord();
			
			Debug.Log("Top Score ----  risponde con : "+www.text);
		}else{
			Debug.Log("WWW Error: get Top score "+ www.error);
		}
	}
	
	public void prendimiaposcord(){
		
		string queryQuadro = "&quadroh=" +quadroinSelezione.ToString();
		
		string queryId = "?idh=" + myid;
		
		string queryAl = URLPosScore+queryId+queryQuadro;
		WWW downloader = new WWW(queryAl);
		StartCoroutine(WaitForRequestPosizione(downloader));
	}
	IEnumerator WaitForRequestPosizione(WWW www){
		yield return www;
		if(www.error==null){
			Debug.Log("WWW Finale : "+www.text);
			
			MyGest_Classifica.riempiMe(www.text);
			
		}else{
			Debug.Log("WWW Error: set my score "+ www.error);
		}
	}
	
	public void chiudiclassifica(){
		PanelClassifica.SetActive(false);
	}
	#endregion
	
	/// <summary>
	/// Returns to the level menu and stops play; with tosave true the level in play is saved first,
	/// and any income not yet moved into cash is dropped.
	/// </summary>
	public void VaiMenu(bool tosave){
		
		MyAudioGest.suonatoc();
		
		
		inGame=false;
		
		PanelCentro.SetActive(false);
		PanelMenu.SetActive(true);
		
		PanelTargetFatto.SetActive(false);
		
		if(tosave && quadroCorrente>=0){
			SalvaBisiness(quadroCorrente);
		}
		DollaridaAggiungere=0;
		
		for(int ind=0;ind<LucchettiObj.Length;ind++){
			// Unlocks every level up to one past the highest solved; maxquadroSolved = -1 leaves
			// only level 0 open.
			if(ind<=(maxquadroSolved+1)){
				LucchettiObj[ind].SetActive(false);
			}else{
				LucchettiObj[ind].SetActive(true);
			}
		}
		
		IconMenu.SetActive(false);
		IconStop.SetActive(false);
		LiTVGroup.SetActive(false);
		IconDollari.SetActive(false);
		IconLivello.SetActive(false);
		IcontxtMenu.SetActive(true);
	}
	public void ContinueGamedaMenu(){
		VaiGame(false,MySnapScrollaButtons.IndBottoneNear);
	}
	public void RestartGamedaMenu(){
		VaiGame(true,MySnapScrollaButtons.IndBottoneNear);
	}
	
	/// <summary>
	/// Only levels 0 to 7 have a business set; any other value keeps the previous
	/// MyBusiness_Attuali.
	/// </summary>
	public void assegnaMyBusinessQuadrocorrente(){
		switch(quadroCorrente){
			case 0:MyBusiness_Attuali=MyBusiness_Lev1;
				break;
			case 1:MyBusiness_Attuali=MyBusiness_Lev2;
				break;
			case 2:MyBusiness_Attuali=MyBusiness_Lev3;
				break;
			case 3:MyBusiness_Attuali=MyBusiness_Lev4;
				break;
			case 4:MyBusiness_Attuali=MyBusiness_Lev5;
				break;
			case 5:MyBusiness_Attuali=MyBusiness_Lev6;
				break;
			case 6:MyBusiness_Attuali=MyBusiness_Lev7;
				break;
			case 7:MyBusiness_Attuali=MyBusiness_Lev8;
				break;
		}
	}
	
	/// <summary>
	/// Enters play on level, either restoring its save (newgame false) or starting it from scratch.
	/// level indexes LivelliForzieri and LivelliObj directly, so it must be a valid level.
	/// quadroCorrente is set before the business set is chosen and the file is read, since both
	/// depend on it.
	/// </summary>
	public void VaiGame(bool newgame,int level){
		
		DollaridaAggiungere=0;
		
		MyDaterDati.lastIndDxupdater=-1;
		
		inGame=true;
		
		MyAudioGest.suonatic();
		oldquadroinSelezione=-1;
		
		IconMenu.SetActive(true);
		IconStop.SetActive(true);
		LiTVGroup.SetActive(true);
		IconDollari.SetActive(true);
		IconLivello.SetActive(true);
		IcontxtMenu.SetActive(false);
		
		// Starting cash; when a save is loaded below, ApriBusiness overwrites it.
		DollariCassa=200;
		aggiornatestiDollari();
		
		inPausa=false;
		secondigiocoQuadro=0;

		

		quadroCorrente=level;

		LastquadroinPlay=quadroCorrente;

		SalvaClass();
		
		if(newgame){
			inLivelloCompletato=false;
		}
		
		if(quadroCorrente==0){
			LiTVGroup.SetActive(false);
		}else{
			LiTVGroup.SetActive(true);
		}

		
		// The record is read before the level file is loaded; ApriBusiness reads the same first
		// line again when it finds a file.
		if(!GetIfPlayed(quadroCorrente)){
			oldrecordTimeCurrentQuadro=0;
		}else{
			oldrecordTimeCurrentQuadro=GetOnlyRecordtime(quadroCorrente);
		}
		
		
		
		MyDaterDati.setTargetTxt(quadroCorrente);
		
		MyDaterDati.forziereSvuotaDx();
	
		
		assegnaMyBusinessQuadrocorrente();
		
		PanelCentro.SetActive(true);
		PanelMenu.SetActive(false);

		

		// If there is no save file, or the file lock is busy, ApriBusiness returns false and the
		// level is set up as new.
		if(!newgame){
			if(ApriBusiness(quadroCorrente,false)){
				
			 	// e creo i business valorizzati
			 	for(int ind=0;ind<MyBusiness_Attuali.Length;ind++){
				 	MyBusiness_Attuali[ind].impostaValorizzati();
			 	}
			 
			 	LivelliForzieri[level].impostaValorizzato();
			 
			}else{
				// esisteva nessun file commiciaa da zero a impostare
			 	for(int indx=0;indx<MyBusiness_Attuali.Length;indx++){
				 	MyBusiness_Attuali[indx].imposta();
			 	}
			 	LivelliForzieri[level].imposta();

			}
			
		}else{
			// devo ricominciare da zero
			ApriBusiness(quadroCorrente,true);
			
			for(int indx=0;indx<MyBusiness_Attuali.Length;indx++){
			 	MyBusiness_Attuali[indx].imposta();
			}
			LivelliForzieri[level].imposta();
		}

		for(int ind=0;ind<LivelliObj.Length;ind++){
			LivelliObj[ind].SetActive(false);
		}
		LivelliObj[level].SetActive(true);
		
		// Example: a record of 3725 s has no days, so it shows as "Record : 1h 2' 5''".
		if(oldrecordTimeCurrentQuadro==0){
			txt_DXoldnowtime.text="No Record";
		}else{
		
			int tempo11=oldrecordTimeCurrentQuadro;
			int tempGiorni11=tempo11/(60*60*24);
			tempo11-=tempGiorni11*(60*60*24);
		
			int tempoOre11=tempo11/(60*60);
			tempo11-=tempoOre11*(60*60);
			int tempoMinuti11=tempo11/60;
			tempo11-=tempoMinuti11*60;
		
		
			if(tempGiorni11>0){
				txt_DXoldnowtime.text="Record : "+tempGiorni11.ToString()+"d "+tempoOre11.ToString()+"h "+tempoMinuti11.ToString()+"' "+tempo11.ToString()+"''";
			}else{
				if(tempoOre11>0){
					txt_DXoldnowtime.text="Record : "+tempoOre11.ToString()+"h "+tempoMinuti11.ToString()+"' "+tempo11.ToString()+"''";
				}else{
					txt_DXoldnowtime.text="Record : "+tempoMinuti11.ToString()+"' "+tempo11.ToString()+"''";
				}
			}
		
		}
		
		// A restart always starts unpaused; continuing restores the saved pause flag. Either way
		// mettipausa also saves the level.
		if(newgame){
	    	mettipausa(false);
	    }else{
			mettipausa(inPausa);
		}
	
	}
	
	/// <summary>
	/// True when cash covers valore; an exact match counts as enough.
	/// </summary>
	public bool sufficientidollari(int valore){
		
		bool ritornacon=false;
		
		if(valore<=DollariCassa){
			ritornacon=true;
		}
		
		return ritornacon;
	}


	private void aggiornatestiDollari(){
		txtCorrentiDollari.text=DollariCassa.ToString("N0");
	}
	
	/// <summary>
	/// Moves one unit of the lowest non-zero digit of the pending income into cash per fixed step.
	/// Example: 120 pending has last digit 0, so it moves on to 12, whose digit 2 is non-zero; 10
	/// moves, leaving 110, and the whole 120 arrives over 12 steps. Ten digit places cover any int.
	/// </summary>
	private void modulaAddDollars(){
		
		int valoreprovvisorio=DollaridaAggiungere ;
		int valoreprovvisorio1 ;
		int valoredivisione=10;
		int divider=1;
		
		for( int ind1=0;ind1<10;ind1++){
			valoreprovvisorio1=valoreprovvisorio%valoredivisione;

			if(valoreprovvisorio1>0){
				DollaridaAggiungere=DollaridaAggiungere-divider;
				DollariCassa=DollariCassa+divider;
				break;
			}else{
				
				divider=divider*10;
				valoreprovvisorio=valoreprovvisorio/10;
			}
		}
		
		
		// Keeps pushing the autosave back while money is still arriving, so the save happens about
		// 0.8 s after the last transfer.
		deltatimesalvataggio=0.8f;
		
		if(DollariCassa>BillionValue){
			DollariCassa=BillionValue;
		}
	}
	
	
	/// <summary>
	/// Negative values subtract from cash; only the upper cap is enforced.
	/// </summary>
	public void Portafoglio(int valore){
		
		if(valore>0){
			DollariCassa=DollariCassa+valore;
		}else{
			DollariCassa=DollariCassa+valore;
		}
		
		if(DollariCassa>BillionValue){
			DollariCassa=BillionValue;
		}
	}
	
	private void Attivamenuexit(){
		inexit=true;
		exiterpanel.SetActive(true);
	}
	public void Chiudimenuexit(){
		inexit=false;
		exiterpanel.SetActive(false);
	}
	
	public void chiudiapp(){
		
		if(inGame){
			SalvaBisiness(quadroCorrente);
		}
		
		Application.Quit();
	}
	
	#region Get  TEst di Internet
	/// <summary>
	/// Checks connectivity once at startup by fetching the test URL; the result only depends on
	/// whether the request failed.
	/// </summary>
	public void uptestweb(){
		WWW downloaded = new WWW(URLTest);
		StartCoroutine(WaitForRequest(downloaded));
	}
	
	
	IEnumerator WaitForRequest(WWW www){
		
		yield return www;
		if (www.error == null)
		{
		    mettiInInternet(true);
		} else {
			mettiInInternet(false);
		}
		
		
	}
	
	/// <summary>
	/// Sets which indicator object shows: while X2 runs only entry 2; otherwise entry 0 when
	/// connected and entry 1 when not. The leaderboard button is usable only while connected. The
	/// next check is scheduled 10 s later when offline and 120 s later when online.
	/// </summary>
	public void mettiInInternet(bool modo){
		
		InternetConnesso=modo;
		
		
		if(!inPerX2){
			if(InternetConnesso){
				liTVAdv[1].SetActive(false);
				liTVAdv[0].SetActive(true);
				liTVAdv[2].SetActive(false); 
			}else{
				liTVAdv[0].SetActive(false);
				liTVAdv[1].SetActive(true);
				liTVAdv[2].SetActive(false);		
			}
		}else{
			liTVAdv[0].SetActive(false);
			liTVAdv[1].SetActive(false);
			liTVAdv[2].SetActive(true);	
		}
		if(InternetConnesso){ 
				botClassifica.interactable=true;
			}else{
			botClassifica.interactable=false;
			}
		if(!InternetConnesso){
			timeinternet=-10;
		}else{
			timeinternet=-120;
		}
	}
	#endregion
	
	
	
	public void MenuAgainLivello(){
		MenuAlLivello(quadroCorrente);
	}
	
	public void MenuAlNextLivello(){
		MenuAlLivello(quadroCorrente+1);
	}

	/// <summary>
	/// Unlike MenuAlNextLivello, this continues the next level from its save file instead of
	/// restarting it.
	/// </summary>
	public void PassaAlprossimoNoRstart(){
		VaiMenu(false);
		MySnapScrollaButtons.posizionaAdIndice(quadroCorrente+1);
		ContinueGamedaMenu();
	}
	
	public void MenuAlLivello(int ind){
		VaiMenu(false);
		MySnapScrollaButtons.posizionaAdIndice(ind);
		RestartGamedaMenu();
	}
	

	public void lanciaAdvUpgrade(){
		MyAudioGest.suonatic();
		MyAdviser.LanciaAdvUpgrader();
	}
	
	/// <summary>
	/// Splits the level clock into days, hours, minutes and seconds, leaving out leading zero
	/// units. Example: 93784 s is 1 day, 7384 s remain, then 2 h, 184 s, then 3 minutes and 4 s,
	/// shown as "1d 2h 3' 4''".
	/// </summary>
	private void mettitimesAttuali(){
		int tempo=(int)secondigiocoQuadro;
		int tempGiorni=tempo/(60*60*24);
		tempo-=tempGiorni*(60*60*24);
		
		int tempoOre=tempo/(60*60);
		tempo-=tempoOre*(60*60);
		int tempoMinuti=tempo/60;
		tempo-=tempoMinuti*60;

		
		if(tempGiorni>0){
			txt_DXnowtime.text=tempGiorni.ToString()+"d "+tempoOre.ToString()+"h "+tempoMinuti.ToString()+"' "+tempo.ToString()+"''";
		}else{
			if(tempoOre>0){
				txt_DXnowtime.text=tempoOre.ToString()+"h "+tempoMinuti.ToString()+"' "+tempo.ToString()+"''";
			}else{
				txt_DXnowtime.text=tempoMinuti.ToString()+"' "+tempo.ToString()+"''";
			}
		}
	
	}
	
	
	/// <summary>
	/// Ends the level: it records progress, stops every business, shows the finish panel with the
	/// new and previous times, and saves.
	/// </summary>
	public void Livellocompletato(){
		//ferma tutto e calcola i time e il recordquadro e apri la win
		inLivelloCompletato=true;
		
		MyAudioGest.suonatataan();
		
		// LastquadroinPlay is the level entered by VaiGame; raising maxquadroSolved here unlocks
		// the next level in the menu.
		if(maxquadroSolved<LastquadroinPlay){
			maxquadroSolved=LastquadroinPlay;
			SalvaClass();
		}

		
		// The "next" button appears only if a later level exists.
		if(LastquadroinPlay<numQuadri-1){
			ButNextTargetFatto.SetActive(true);
		}else{
			ButNextTargetFatto.SetActive(false);
		}

		PanelTargetFatto.SetActive(true);

		
		for(int ind=0;ind<MyBusiness_Attuali.Length;ind++){
			MyBusiness_Attuali[ind].stoppaBusiness();
		}
		
		int tempo11=(int)secondigiocoQuadro;
		recordQuadro=(int)secondigiocoQuadro;
		int tempGiorni11=tempo11/(60*60*24);
		tempo11-=tempGiorni11*(60*60*24);
		
		int tempoOre11=tempo11/(60*60);
		tempo11-=tempoOre11*(60*60);
		int tempoMinuti11=tempo11/60;
		tempo11-=tempoMinuti11*60;
		
		
		if(tempGiorni11>0){
			txt_newrecordtime.text=tempGiorni11.ToString()+"d "+tempoOre11.ToString()+"h "+tempoMinuti11.ToString()+"' "+tempo11.ToString()+"''";
		}else{
			if(tempoOre11>0){
				txt_newrecordtime.text=tempoOre11.ToString()+"h "+tempoMinuti11.ToString()+"' "+tempo11.ToString()+"''";
			}else{
				txt_newrecordtime.text=tempoMinuti11.ToString()+"' "+tempo11.ToString()+"''";
			}
		}
		
		if(oldrecordTimeCurrentQuadro==0){
			txt_oldrecordtime.text="No previous Record";
		}else{
		
			tempo11=oldrecordTimeCurrentQuadro;
			tempGiorni11=tempo11/(60*60*24);
			tempo11-=tempGiorni11*(60*60*24);
		
			tempoOre11=tempo11/(60*60);
			tempo11-=tempoOre11*(60*60);
			tempoMinuti11=tempo11/60;
			tempo11-=tempoMinuti11*60;
		
		
			if(tempGiorni11>0){
				txt_oldrecordtime.text=tempGiorni11.ToString()+"d "+tempoOre11.ToString()+"h "+tempoMinuti11.ToString()+"' "+tempo11.ToString()+"''";
			}else{
				if(tempoOre11>0){
					txt_oldrecordtime.text=tempoOre11.ToString()+"h "+tempoMinuti11.ToString()+"' "+tempo11.ToString()+"''";
				}else{
					txt_oldrecordtime.text=tempoMinuti11.ToString()+"' "+tempo11.ToString()+"''";
				}
			}
		}
		
		// A lower time, or no earlier record, becomes the new record that SalvaBisiness writes as
		// the file's first line.
		if(recordQuadro<oldrecordTimeCurrentQuadro || oldrecordTimeCurrentQuadro==0){
			objtxt_infooldrecord.SetActive(false);
			objtxt_infonewrecord.SetActive(true);
			oldrecordTimeCurrentQuadro=recordQuadro;
		}else{
			objtxt_infooldrecord.SetActive(true);
			objtxt_infonewrecord.SetActive(false);
		}
		
		SalvaBisiness(quadroCorrente);
		
	}
	
	/// <summary>
	/// Pausing is refused once the level is completed; unpausing always goes through. Every call
	/// passes the state to each business and saves the level.
	/// </summary>
	public void mettipausa(bool modo){ 
		
		if(inLivelloCompletato && modo){
			return;
		}
		
		MyAudioGest.suonatoc();
		
		inPausa=modo;
		
		PanelPause.SetActive(inPausa);
		
		for(int ind=0;ind<MyBusiness_Attuali.Length;ind++){
			MyBusiness_Attuali[ind].mettipausa(modo);
		}
		SalvaBisiness(quadroCorrente);
	}
	

	/// <summary>
	/// Profile file with four lines, in the order ApriClass reads them: player id, highest solved
	/// level, last level played, nickname.
	/// </summary>
	public void SalvaClass(){
		
		string destination=Application.persistentDataPath+"/class.txt";
		
		if(destination!=string.Empty){
			StreamWriter sw1=new StreamWriter(destination);
			sw1.WriteLine(myid);
		
			sw1.WriteLine(maxquadroSolved);

			sw1.WriteLine(LastquadroinPlay);
			
			sw1.WriteLine(myname);
			
			sw1.Flush();
			sw1.Close();
		}
	}
	/// <summary>
	/// Reads the lines in the order SalvaClass writes them; a missing or non-numeric line makes
	/// int.Parse throw.
	/// </summary>
	private void ApriClass(){
		string destination=Application.persistentDataPath+"/class.txt";
		if(File.Exists(destination)){
			StreamReader sr=File.OpenText(destination);
			if(sr!=null){
				string stringaletta=sr.ReadLine();
				myid=int.Parse(stringaletta);
				
				 stringaletta=sr.ReadLine();
				maxquadroSolved=int.Parse(stringaletta);

				stringaletta=sr.ReadLine();
				LastquadroinPlay=int.Parse(stringaletta);
				
				stringaletta=sr.ReadLine();
				myname=stringaletta;
				
				sr.Close();
			}
		}
	}
	
	#region SalvaQuadro
	/// <summary>
	/// Writes the level file "Quadro" plus the index. The line order must match ApriBusiness:
	/// record, X2 flag, X2 time, save time, cash, pending income, pause flag, completed flag, level
	/// time, chest resources, business count, then per business seven fields, its resource count
	/// and that many resource values.
	/// </summary>
	private void SalvaBisiness(int Quadro){
		if(insalvataggiodata){
			return;
		}
		insalvataggiodata=true;
		
		string destination=Application.persistentDataPath+"/Quadro";
		destination+=Quadro.ToString();
		
		
		if(destination!=string.Empty){
			StreamWriter sw1=new StreamWriter(destination);

			// The save time is stored so that ApriBusiness can later add the time spent away.
			datasalvataggio=DateTime.Now;
			
			sw1.WriteLine(oldrecordTimeCurrentQuadro);
			sw1.WriteLine(inPerX2);
			sw1.WriteLine(timex2);
			sw1.WriteLine(datasalvataggio);
			sw1.WriteLine(DollariCassa);
			sw1.WriteLine(DollaridaAggiungere);
			sw1.WriteLine(inPausa);
			
			inLivelloCompletato=false;
			sw1.WriteLine(inLivelloCompletato);
			sw1.WriteLine(recordQuadro);
			sw1.WriteLine(secondigiocoQuadro);
			sw1.WriteLine(LivelliForzieri[Quadro].numRisorseCorrente);
			
			sw1.WriteLine(MyBusiness_Attuali.Length);
			for(int ind1=0;ind1<MyBusiness_Attuali.Length;ind1++){
				Gest_Business buss=MyBusiness_Attuali[ind1];
				
				sw1.WriteLine(buss.FermoperRisorseMancanti);
				sw1.WriteLine(buss.LivelloBusiness);
				sw1.WriteLine(buss.DollariInMagazzino);
				sw1.WriteLine(buss.pienoMagazzino);
				sw1.WriteLine(buss.InUpgradeLivello);
				sw1.WriteLine(buss.TempoMancanteUpgradeLivello);
				sw1.WriteLine(buss.TempoInProduzione);
				
				int numRisorse=buss.RisorseFornite.Length;
				sw1.WriteLine(numRisorse);

				for(int ind2=0;ind2<numRisorse;ind2++){
					sw1.WriteLine(buss.RisorseFornite[ind2]);
				}
			}
			sw1.Flush();
			sw1.Close();
		}
		insalvataggiodata=false;
	}
	/// <summary>
	/// A level counts as played when its save file exists; during another save or load it reports
	/// false.
	/// </summary>
	private bool GetIfPlayed(int quadros){
		if(insalvataggiodata){
			return false;
		}
		insalvataggiodata=true;
		
		bool ritornacon=false;
		string destination=Application.persistentDataPath+"/Quadro";
		destination+=quadros.ToString();
		
		if(File.Exists(destination)){
			ritornacon=true;
		}
		insalvataggiodata=false;
		return ritornacon;
	}
	
	/// <summary>
	/// Reads only the first line of the level file, the best time; it returns 0 when there is no
	/// file or another file operation is running.
	/// </summary>
	private int GetOnlyRecordtime(int quadros){
		if(insalvataggiodata){
			return 0;
		}
		insalvataggiodata=true;
		
		int ritornacon=0;
		string destination=Application.persistentDataPath+"/Quadro";
		destination+=quadros.ToString();
		
		if(File.Exists(destination)){
			StreamReader sr=File.OpenText(destination);
			if(sr!=null){
				string stringaletta=sr.ReadLine();
				
				ritornacon=int.Parse(stringaletta);
				
				sr.Close();
			}
		}
		insalvataggiodata=false;
		return ritornacon;
	}
	/// <summary>
	/// Loads level Quadro into the current business set and returns true when a file was found.
	/// With newgame true only the first three lines are used. Otherwise the whole file is restored,
	/// and, if not paused, the time since the save is replayed into each business as offline
	/// production.
	/// </summary>
	private bool ApriBusiness(int Quadro,bool newgame){
		bool ritornacon=false;
		string destination=string.Empty;

		if(insalvataggiodata){
			return ritornacon;
		}
		insalvataggiodata=true;


		destination=Application.persistentDataPath+"/Quadro";
		//quindi passa a il piu corrente
		assegnaMyBusinessQuadrocorrente();
		
		destination+=Quadro.ToString();
		
		if(File.Exists(destination)){
			StreamReader sr=File.OpenText(destination);
			if(sr!=null){
				ritornacon=true;
				
				Gest_Business buss;
				DateTime Datasalvat;
				
				
				string stringaletta=sr.ReadLine();
				oldrecordTimeCurrentQuadro=int.Parse(stringaletta);
				
				stringaletta=sr.ReadLine();
				inPerX2=bool.Parse(stringaletta);
				
				stringaletta=sr.ReadLine();
				timex2=float.Parse(stringaletta);
				
				
				if(!newgame){
					stringaletta=sr.ReadLine();
					Datasalvat=DateTime.Parse(stringaletta);
					
					stringaletta=sr.ReadLine();
					DollariCassa=int.Parse(stringaletta);
					
					stringaletta=sr.ReadLine();
					DollaridaAggiungere=int.Parse(stringaletta);
					
					stringaletta=sr.ReadLine();
					inPausa=bool.Parse(stringaletta);
					
					stringaletta=sr.ReadLine();
					inLivelloCompletato=bool.Parse(stringaletta);
					
					stringaletta=sr.ReadLine();
					recordQuadro=int.Parse(stringaletta);
					
					stringaletta=sr.ReadLine();
					secondigiocoQuadro=float.Parse(stringaletta);

					stringaletta=sr.ReadLine();
					LivelliForzieri[Quadro].numRisorseCorrente=int.Parse(stringaletta);
					
					Debug.Log("---------------------");
					Debug.Log("Apro forziere a "+LivelliForzieri[Quadro].numRisorseCorrente+" Max "+LivelliForzieri[Quadro].numRisorseTarget);

					
					stringaletta=sr.ReadLine();
					int numBusiness=int.Parse(stringaletta);
					
					// Uses the business count stored in the file; a count larger than the current
					// set's length would index past the array.
					for(int ind=0;ind<numBusiness;ind++){
						buss=MyBusiness_Attuali[ind];
						
						stringaletta=sr.ReadLine();
						buss.FermoperRisorseMancanti=bool.Parse(stringaletta);
						
						stringaletta=sr.ReadLine();
						buss.LivelloBusiness=int.Parse(stringaletta);
						
						stringaletta=sr.ReadLine();
						buss.DollariInMagazzino=float.Parse(stringaletta);
						
						stringaletta=sr.ReadLine();
						buss.pienoMagazzino=bool.Parse(stringaletta);
						
						
						stringaletta=sr.ReadLine();
						buss.InUpgradeLivello=bool.Parse(stringaletta);
						
						stringaletta=sr.ReadLine();
						buss.TempoMancanteUpgradeLivello=float.Parse(stringaletta);
						
						stringaletta=sr.ReadLine();
						buss.TempoInProduzione=float.Parse(stringaletta);
						
						stringaletta=sr.ReadLine();
						int numRisorse=int.Parse(stringaletta);
						
						for(int ind1=0;ind1<numRisorse;ind1++){
							stringaletta=sr.ReadLine();
							buss.RisorseFornite[ind1]=int.Parse(stringaletta);
						}
					}
					
					
					// Level-dependent values are recomputed only after every business has its
					// saved level.
					for(int ind=0;ind<numBusiness;ind++){
						buss=MyBusiness_Attuali[ind];
						buss.aggiornaValoriLivello();
					}
					
					if(!inPausa){
						// Elapsed time built from whole components, dropping fractions of a
						// second. Example: 1 day 2 h 3 min 4 s gives 4 + 180 + 7200 + 86400 =
						// 93784 s.
						int giorni=(DateTime.Now-Datasalvat).Days;
						int ore=(DateTime.Now-Datasalvat).Hours;
						int minuti=(DateTime.Now-Datasalvat).Minutes;
						int secondi=(DateTime.Now-Datasalvat).Seconds;
						
						float secTotali=secondi+minuti*60+ore*3600+giorni*3600*24;
					
						
						// The X2 share of the time away is capped by the X2 time that was left.
						// Example: 300 s left and 1000 s away gives 300 s at X2, and timex2 drops
						// to 0; FixedUpdate then ends X2 on its next step.
						float x2prestato=Math.Min(timex2,secTotali);
						if(!inPerX2){
							x2prestato=0;
						}
						timex2=timex2-x2prestato;
						
						Debug.Log("non in pausa ... sec : "+secTotali);
						
						for(int ind=0;ind<numBusiness;ind++){
							buss =MyBusiness_Attuali[ind];
							buss.avanzaproduzionetempo(secTotali,x2prestato);
						}
						// Time away also counts toward the level clock, and so toward the
						// completion record.
						secondigiocoQuadro=secondigiocoQuadro+secTotali;
						
						Debug.Log("finale forziere a "+LivelliForzieri[Quadro].numRisorseCorrente+" Max "+LivelliForzieri[Quadro].numRisorseTarget);
						Debug.Log("---------------------");
					}
				}
				
				sr.Close();
			}
		}
		insalvataggiodata=false;
		return ritornacon;
	}
	#endregion
}

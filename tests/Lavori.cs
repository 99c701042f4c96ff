// One short test for each job of the player's command table, through the player's own scene.
using System.IO;
using Xunit;
using static Partita;

/// <summary>
/// Each fact builds a fresh Partita, which gets its own data folder, drives it with the player's
/// text commands, and reads the printed screen back through Testo, Numero, Forziere and Tocchi.
/// Mostra appends a show, so its result holds the panel lines that the asserts look up by name.
/// Facts that need a leaderboard start an in-memory Leaderboard on a free port and stop it at the
/// end; the others point the game at a port whose listener was closed. Riapri builds a new player
/// over the same folder, which is how saving is checked, and Salva and Lontano rewrite save files
/// to set up cash, levels and time away.
/// </summary>
public class Lavori {
	[Fact]
	public void TheLoadingScreenGivesWayToTheMenuAfterOneAndAHalfSeconds () {
		Partita p = new Partita ();
		// Avvio holds what the player printed while it was built, before any command.
		Assert.Contains ("scene carica at 0.00 s", p.Avvio);
		Assert.Contains ("scene main at 1.52 s", p.Avvio);
		Assert.Equal ("Play", Testo (p.Fa ("show"), "txt_Playbut"));
	}

	[Fact]
	public void TheMenuSnapsToALevelLocksTheUnsolvedAndOffersToContinueASavedOne () {
		Partita p = new Partita ();
		// With no class.txt written, level 2 is locked: neither play nor restart can be tapped
		// there, and LucchettiObj[1] reads locked.
		Assert.Contains ("play: can't be tapped", p.Fa ("level 2", "play"));
		Assert.Contains ("restart: can't be tapped", p.Fa ("restart"));
		Assert.Equal ("locked", Testo (p.Fa ("show"), "LucchettiObj[1]"));
		// Once level 1 has been played, going back to it offers Continue, while level 3, never
		// played, still offers Play.
		Assert.Equal ("1", Testo (p.Mostra ("level 1", "play"), "Dx_txt_numquadro"));
		Assert.Equal ("Continue", Testo (p.Mostra ("menu", "level 1"), "txt_Playbut"));
		Assert.Equal ("Play", Testo (p.Mostra ("level 3"), "txt_Playbut"));
	}

	[Fact]
	public void PlayOnANewLevelAndRestartBeginWithTwoHundredDollarsAndEveryBusinessAtLevelZero () {
		Partita p = new Partita ();
		// A fresh play and a restart after Avvia has raised both businesses must give the same
		// starting state.
		foreach (string s in new[] { p.Mostra ("play"), p.Avvia () + p.Mostra ("menu", "restart") }) {
			Assert.Equal ("200", Testo (s, "txtCorrentiDollari"));
			Assert.Equal ("0", Testo (s, "B0 txt_levelbusiness"));
			Assert.Equal ("0", Testo (s, "B1 txt_levelbusiness"));
			Assert.Equal ("0 / 100", Testo (s, "chest txt_numris"));
			Assert.Equal ("1", Testo (s, "Dx_txt_numquadro"));
			Assert.Equal ("Produce 100", Testo (s, "Dx_txt_Target1"));
		}
	}

	[Fact]
	public void StartPaysTheStartPriceThenTheBusinessEarnsAtLevelOne () {
		Partita p = new Partita ();
		// On a new level, business 1 cannot be started first; starting business 0 takes 120 of the
		// 200 dollars, leaving 80, and runs a three-second countdown, after which the business is
		// at level 1 and filling its warehouse.
		Assert.Contains ("start 1: can't be tapped", p.Fa ("play", "start 1"));
		string s = p.Mostra ("start 0");
		Assert.Equal ("80", Testo (s, "txtCorrentiDollari"));
		Assert.Equal ("00:03", Testo (s, "B0 txt_mancaTimeUpgrade"));
		s = p.Mostra ("wait 4");
		Assert.Equal ("1", Testo (s, "B0 txt_levelbusiness"));
		Assert.True (Numero (s, "B0 txt_valueMagazzino") > 0);
	}

	[Fact]
	public void UpgradePaysCountsDownAndRaisesLevelEarningAndWarehouse () {
		Partita p = new Partita ();
		// Twenty seconds fill business 0's warehouse to 158, so collecting it gives 80 + 158 =
		// 238; at level 1 the panel shows 634/min and a cap of 158.
		string s = p.Mostra ("play", "start 0", "wait 20", "collect 0", "wait 1", "info 0");
		Assert.Equal ("634/min", Testo (s, "Dx_txt_earning"));
		Assert.Equal ("158", Testo (s, "Dx_txt_maxdep"));
		// The upgrade costs 120, leaving 118, and runs four seconds; level 2 raises the figures to
		// 760/min and 380.
		s = p.Mostra ("upgrade 0");
		Assert.Equal (238 - 120, Numero (s, "txtCorrentiDollari"));
		Assert.Equal ("00:04", Testo (s, "B0 txt_mancaTimeUpgrade"));
		s = p.Mostra ("wait 5", "info 0");
		Assert.Equal ("2", Testo (s, "B0 txt_levelbusiness"));
		Assert.Equal ("760/min", Testo (s, "Dx_txt_earning"));
		Assert.Equal ("380", Testo (s, "Dx_txt_maxdep"));
	}

	[Fact]
	public void CollectEmptiesTheWarehouseIntoTheCashThatCountsUp () {
		Partita p = new Partita ();
		string s = p.Mostra ("play", "start 0", "wait 20");
		Assert.Equal (158, Numero (s, "B0 txt_valueMagazzino"));
		// Right after collect the cash is still counting up from 80, so it lies between 81 and
		// 237; one second later it has reached 238.
		s = p.Mostra ("collect 0");
		Assert.InRange (Numero (s, "B0 txt_valueMagazzino"), 0, 1);
		Assert.InRange (Numero (s, "txtCorrentiDollari"), 81, 237);
		Assert.Equal (238, Numero (p.Mostra ("wait 1"), "txtCorrentiDollari"));
	}

	[Fact]
	public void BusinessesProduceAlongTheChainIntoTheChestAndWaitWhenShortOfGoods () {
		Partita p = new Partita ();
		p.Avvia ();
		// After a minute of Avvia's two running businesses, the chest holds between 3 and 99 of
		// its 100, so the level is not yet complete.
		string s = p.Mostra ("wait 60");
		Assert.InRange (Forziere (s), 3, 99);
		Assert.Equal ("In Production", Testo (p.Mostra ("info 1"), "Dx_txt_stato"));
		// Raising business 1 to level 2 while business 0 stays at level 1 leaves business 1
		// waiting for goods within 30 seconds.
		s = p.Mostra ("collect 0", "collect 1", "wait 1", "upgrade 1", "wait 30", "info 1");
		Assert.Equal ("2", Testo (s, "B1 txt_levelbusiness"));
		Assert.Equal ("Need Resources", Testo (s, "Dx_txt_stato"));
	}

	[Fact]
	public void InfoShowsTheBusinessInTheRightPanel () {
		// Before any start, Lemonade shows level 0 and no earning; the Up values are what its
		// first level would give, at a price of 240.
		string s = new Partita ().Mostra ("play", "info 1");
		Assert.Equal ("Lemonade", Testo (s, "Dx_txt_titoloBusiness"));
		Assert.Equal ("To Start", Testo (s, "Dx_txt_stato"));
		Assert.Equal ("0", Testo (s, "Dx_txt_level"));
		Assert.Equal ("0", Testo (s, "Dx_txt_maxdep"));
		Assert.Equal ("0/min", Testo (s, "Dx_txt_earning"));
		Assert.Equal ("Lemons", Testo (s, "Dx_txt_need_R1"));
		Assert.Equal ("$ 240", Testo (s, "Dx_txt_valUpgrade"));
		Assert.Equal ("237", Testo (s, "Dx_txt_UpDep"));
		Assert.Equal ("952/min", Testo (s, "Dx_txt_UpEarning"));
		Assert.Equal ("00:04", Testo (s, "Dx_txt_UpTime"));
	}

	[Fact]
	public void AHundredInTheChestCompletesTheLevelAndUnlocksTheNext () {
		Partita p = new Partita ();
		// Completa spends two hours away from level 1, which fills the chest to its target; with
		// no earlier record, the time is new and starts with 2h.
		string s = p.Completa ();
		Assert.Contains ("sound: tataan", s);
		Assert.Equal ("100 / 100", Testo (s, "chest txt_numris"));
		Assert.StartsWith ("2h ", Testo (s, "txt_newrecordtime"));
		Assert.Equal ("No previous Record", Testo (s, "txt_oldrecordtime"));
		Assert.Equal ("New Record!", Testo (s, "objtxt_infonewrecord"));
		// go moves on to level 2, and the level 2 lock is gone from the menu.
		Assert.Equal ("2", Testo (p.Mostra ("go", "start 0", "wait 6"), "Dx_txt_numquadro"));
		Assert.Null (Testo (p.Mostra ("menu", "level 2"), "LucchettiObj[1]"));

		// Replaying level 1 after its completion shows the kept 2h record and no new one.
		s = p.Mostra ("level 1", "play", "wait 20");
		Assert.StartsWith ("2h ", Testo (s, "txt_oldrecordtime"));
		Assert.Equal ("No new record", Testo (s, "objtxt_infooldrecord"));
		// go resumes level 2 from its save, where business 0 had been started and reached level 1.
		s = p.Mostra ("go");
		Assert.Equal ("2", Testo (s, "Dx_txt_numquadro"));
		Assert.Equal ("1", Testo (s, "B0 txt_levelbusiness"));

		// next instead begins level 2 anew, with business 0 at level 0.
		s = p.Mostra ("menu", "level 1", "play", "wait 20", "next");
		Assert.Equal ("2", Testo (s, "Dx_txt_numquadro"));
		Assert.Equal ("0", Testo (s, "B0 txt_levelbusiness"));

		// again restarts level 1 itself: the chest, the business levels and the goods handed to
		// business 1 all go back to zero.
		s = p.Mostra ("menu", "level 1", "play", "wait 20", "again");
		Assert.Equal ("1", Testo (s, "Dx_txt_numquadro"));
		Assert.Equal ("0 / 100", Testo (s, "chest txt_numris"));
		Assert.Equal ("0", Testo (s, "B1 txt_levelbusiness"));
		Assert.Equal (0, p.P.gestore.MyBusiness_Lev1[1].RisorseFornite[0]);
	}

	[Fact]
	public void PauseStopsEveryBusinessAndSavesResumeGoesOn () {
		Partita p = new Partita ();
		p.Avvia ();
		// While paused, the warehouse does not grow over ten seconds, and the pause is saved, so a
		// reopened player shows the level paused after play. Resuming then adds between 10 and 30
		// in two seconds.
		string s = p.Mostra ("pause");
		Assert.Equal ("Paused", Testo (s, "PanelPause"));
		int magazzino = Numero (s, "B0 txt_valueMagazzino");
		Assert.Equal (magazzino, Numero (p.Mostra ("wait 10"), "B0 txt_valueMagazzino"));
		p.Riapri ();
		Assert.Equal ("Paused", Testo (p.Mostra ("play", "wait 10"), "PanelPause"));
		s = p.Mostra ("resume", "wait 2");
		Assert.Null (Testo (s, "PanelPause"));
		Assert.InRange (Numero (s, "B0 txt_valueMagazzino"), magazzino + 10, magazzino + 30);
	}

	[Fact]
	public void MenuSavesTheLevelThatContinuesAfterARestartWithTheTimeAway () {
		Partita p = new Partita ();
		p.Avvia ();
		string s = p.Mostra ("wait 10");
		// cassa is what the cash holds once business 0 is collected. After reopening and 60
		// seconds away, the cash is unchanged, business 0's warehouse is full again at 158, and
		// the chest has grown by 3 to 5.
		int cassa = Numero (s, "txtCorrentiDollari") + Numero (s, "B0 txt_valueMagazzino");
		int forziere = Forziere (s);
		p.Fa ("collect 0", "menu");
		p.Riapri ();
		p.Lontano (0, 60);
		s = p.Mostra ("level 1", "play", "wait 2");
		Assert.Equal (cassa, Numero (s, "txtCorrentiDollari"));
		Assert.Equal ("1", Testo (s, "B0 txt_levelbusiness"));
		Assert.Equal ("1", Testo (s, "B1 txt_levelbusiness"));
		Assert.Equal (158, Numero (s, "B0 txt_valueMagazzino"));
		Assert.InRange (Forziere (s), forziere + 3, forziere + 5);
	}

	[Fact]
	public void EscOpensTheExitPanelStayClosesItQuitSavesAndEnds () {
		Partita p = new Partita ();
		Assert.Equal ("Exit the game?", Testo (p.Mostra ("play", "start 0", "wait 5", "esc"), "exiterpanel"));
		Assert.Null (Testo (p.Mostra ("stay"), "exiterpanel"));
		// The first quit ends the player; the second run also quits, and the third still finds
		// business 0 at level 1, so quitting keeps the level's state.
		p.Fa ("esc", "quit");
		Assert.True (p.P.Finito);
		p.Riapri ();
		p.Fa ("esc", "quit");
		p.Riapri ();
		Assert.Equal ("1", Testo (p.Mostra ("play"), "B0 txt_levelbusiness"));
	}

	[Fact]
	public void RateAndGamesOpenTheStorePages () {
		// Neither page needs the server; the stub's OpenURL prints the address.
		string s = new Partita ().Fa ("rate", "games");
		Assert.Contains ("opens https://play.google.com/store/apps/details?id=com.examplestudio.rich_business_game", s);
		Assert.Contains ("opens https://play.google.com/store/apps/developer?id=Example+Studio", s);
	}

	[Fact]
	public void TapsCollectingAndFinishedUpgradesPlayTheirSounds () {
		Partita p = new Partita ();
		// play gives tic, start gives toc, the start countdown ending within wait 4 gives tic, and
		// collect gives frush.
		Assert.Contains ("sound: tic", p.Fa ("play"));
		Assert.Contains ("sound: toc", p.Fa ("start 0"));
		Assert.Contains ("sound: tic", p.Fa ("wait 4"));
		Assert.Contains ("sound: frush", p.Fa ("collect 0"));
	}

	[Fact]
	public void TheDoubleSpeedAdDoublesEarningForTenMinutes () {
		Leaderboard server = new Leaderboard (0);
		// The x2 button needs a server that answers; solved 0 in class.txt lets level 2 be played.
		Partita p = new Partita ("http://127.0.0.1:" + server.Porta, 0);
		Assert.Contains ("ad video", p.Fa ("level 2", "play", "x2"));
		// With x2 on, ten seconds put between 80 and 110 into business 0's warehouse; the button
		// stays hidden while the ten minutes run and returns once they end.
		string s = p.Mostra ("start 0", "wait 10");
		Assert.Equal ("09:49", Testo (s, "txt_timerX2"));
		Assert.InRange (Numero (s, "B0 txt_valueMagazzino"), 80, 110);
		Assert.DoesNotContain ("x2", Tocchi (s));
		s = p.Mostra ("wait 590");
		Assert.Contains ("sound: frush", s);
		Assert.Contains ("x2", Tocchi (s));
		server.Stop ();
	}

	[Fact]
	public void TheUpgradeAdFinishesALongUpgradeAtOnce () {
		Partita p = new Partita (null, 6);
		// Salva writes Quadro7, which the menu calls level 8: a million in cash, no double speed,
		// and seven businesses, with only business 6 at level 5. tv 6 appears only during an
		// upgrade; the upgrade to level 6 would take 7:20, and the ad finishes it at once with no
		// server answering.
		p.Salva (7, 1000000, 0, 0, 0, 0, 0, 0, 0, 5);
		Assert.Contains ("tv 6: not on screen", p.Fa ("level 8", "play", "tv 6"));
		string s = p.Mostra ("upgrade 6");
		Assert.Equal ("07:20", Testo (s, "B6 txt_mancaTimeUpgrade"));
		s = p.Mostra ("tv 6");
		Assert.Contains ("ad video", s);
		Assert.Equal ("6", Testo (s, "B6 txt_levelbusiness"));
		Assert.Null (Testo (s, "B6 txt_mancaTimeUpgrade"));
	}

	[Fact]
	public void TheLeaderboardSendsMyRecordAndShowsTheBestAndMyPlace () {
		Leaderboard server = new Leaderboard (0);
		for (int i = 1; i <= 7; i++) {
			// Seven scores sent with idh=0 get server ids 1 to 7; a larger sech ranks higher, so
			// p7 leads and p3 is fifth of the top five.
			server.Rispondi ("/AddScore.php?idh=0&sech=" + (199999000 + i * 10) + "&quadroh=0&nickh=p" + i);
		}
		Partita p = new Partita ("http://127.0.0.1:" + server.Porta);
		// The game's 2h record is sent as the eighth entry and ranks below all seven, so its id 8
		// comes back and is kept on class.txt's first line. The rank panel shows the neighbour
		// above (p1, 7th), the player (8th), and .. where no ninth entry exists.
		p.Completa ();
		string s = p.Mostra ("menu", "level 1", "leaderboard");
		Assert.Equal ("p7", Testo (s, "txtNome[0]"));
		Assert.Equal ("15m 30s", Testo (s, "txtPunti[0]"));
		Assert.Equal ("p3", Testo (s, "txtNome[4]"));
		Assert.Equal ("7°", Testo (s, "txtPosizio_2[0]"));
		Assert.Equal ("p1", Testo (s, "txtNome_2[0]"));
		Assert.Equal ("8°", Testo (s, "txtPosizio_2[1]"));
		Assert.Equal ("Anonymous", Testo (s, "txtNome_2[1]"));
		Assert.StartsWith ("2h ", Testo (s, "txtPunti_2[1]"));
		Assert.Equal ("..", Testo (s, "txtNome_2[2]"));
		Assert.Equal ("8", p.Classe (0));
		// Level 2 has no scores on the server, so the first row reads Anonymous with No Record and
		// the rank row reads a dot; the id stays 8.
		s = p.Mostra ("close", "level 2", "leaderboard");
		Assert.Equal ("Anonymous", Testo (s, "txtNome[0]"));
		Assert.Equal ("No Record", Testo (s, "txtPunti[0]"));
		Assert.Equal (".", Testo (s, "txtPosizio_2[0]"));
		Assert.Equal ("8", p.Classe (0));
		server.Stop ();
	}

	[Fact]
	public void TheNameTypedIntoTheBoardIsKeptAndSent () {
		Leaderboard server = new Leaderboard (0);
		Partita p = new Partita ("http://127.0.0.1:" + server.Porta);
		// The typed name replaces the default on the board and goes to class.txt's fourth line;
		// after reopening, an empty name gives the default text asserted here.
		string s = p.Mostra ("leaderboard", "name Mario Rossi", "close", "leaderboard");
		Assert.Equal ("Mario Rossi", Testo (s, "txtNome[0]"));
		Assert.Equal ("Mario Rossi", p.Classe (3));
		p.Riapri ();
		s = p.Mostra ("leaderboard", "name", "close", "leaderboard");
		Assert.Equal ("Anonimous", Testo (s, "txtNome[0]"));
		server.Stop ();
	}
}

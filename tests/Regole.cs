// The rules that the jobs rest on.
using Xunit;
using static Partita;

/// <summary>
/// Checks two rules the jobs depend on: the internet check that gates the leaderboard and x2
/// buttons, and how time away is spent on a loaded level.
/// </summary>
public class Regole {
	[Fact]
	public void TheInternetCheckEnablesTheBoardAndTheTVAndNoticesTheServerGoingDown () {
		Leaderboard server = new Leaderboard (0);
		Partita p = new Partita ("http://127.0.0.1:" + server.Porta, 0);
		Assert.Contains ("leaderboard", Tocchi (p.Mostra ()));
		Assert.Contains ("x2", Tocchi (p.Mostra ("level 2", "play")));
		server.Stop ();
		// Within 121 seconds of the server stopping, x2 disappears and the board can no longer be
		// tapped.
		Assert.DoesNotContain ("x2", Tocchi (p.Mostra ("wait 121")));
		Assert.Contains ("leaderboard: can't be tapped", p.Fa ("menu", "leaderboard"));
		Assert.Contains ("x2: not on screen", new Partita (null, 0).Fa ("level 2", "play", "x2"));
	}

	[Fact]
	public void TimeAwaySpendsTheDoubleSpeedLeftAndAdvancesAnUnfinishedUpgrade () {
		Partita p = new Partita (null, 6);
		p.Salva (7, 1000000, 600, 1, 0, 0, 0, 0, 0, 5);
		p.Fa ("level 8", "play", "upgrade 6", "menu");
		p.Lontano (7, 26);
		string s = p.Mostra ("play");
		Assert.InRange (Numero (s, "B0 txt_valueMagazzino"), 2500, 2800);
		// The upgrade's 07:20 is 440 s; 26 s away and 11 s played leave 403 s, shown as 06:43.
		s = p.Mostra ("wait 11");
		Assert.Equal ("06:43", Testo (s, "B6 txt_mancaTimeUpgrade"));
		Assert.Equal ("09:22", Testo (s, "txt_timerX2"));
	}
}

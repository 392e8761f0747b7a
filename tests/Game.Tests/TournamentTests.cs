/*
 * Runs tournament scenarios through player processes against a server set. A pushed result notice
 * opens the tournament hall, and JoinOrQuit presses a match row's button and confirms the notice
 * that follows. The first test checks the sign-up count, the fee taken on joining and returned on
 * quitting, a full match leading both players into one room, and its ranking. The second checks
 * that a second sign-up is refused and only one fee is kept.
 */
using System.Threading;
using Servers;
using Xunit;

/// <summary>The tournament hall, signing up and cancelling, and a match from its notice to its results.</summary>
public class TournamentTests
{
	/// <summary>
	/// The match row both tests sign up to; its count reads "n/2", so two sign-ups fill it.
	/// </summary>
	const string FullMatch = "Context2/Contents/RowScrollView/Rows/item00";

	/// <summary>Presses a match's join or quit button and confirms.</summary>
	static void JoinOrQuit(PlayerProcess player, string match, string notice)
	{
		player.Send("click " + match + "/UIButton-Op");
		// Waits until the notice shows its Yes button, so the click that follows finds it.
		player.ShowUntil("UIButton_Yes", notice);
		player.Send("click " + notice + "/UIButton_Yes");
	}

	[Fact]
	public void SigningUpFillsAMatchWhoseNoticeLeadsIntoItsRoomAndItsResultsShowAtTheEnd()
	{
		ServerSet servers = LogonTests.Servers(5);
		using (PlayerProcess ann = new PlayerProcess(servers, "ann"))
		using (PlayerProcess bob = new PlayerProcess(servers, "bob"))
		{
			ann.Send("speed 5");
			bob.Send("speed 5");
			Servers.Player a = LogonTests.LogOn(servers, ann, "ann", p => { });
			Servers.Player b = LogonTests.LogOn(servers, bob, "bob", p => { });
			// A result notice, as after an earlier match, opens the tournament hall.
			servers.Command("push {\"op\":2320,\"pos\":2,\"bonus\":0}");
			string hall = ann.ShowUntil("人满即开赛", "3-Tournament(Clone)");
			Assert.Contains("UILabel-Name text=\"定时赛第1场\"", hall);
			bob.ShowUntil("人满即开赛", "3-Tournament(Clone)");

			JoinOrQuit(ann, FullMatch, "Notice_Match_Join(Clone)");
			Assert.Contains("UILabel-PlayerNum text=\"1/2\"", ann.ShowUntil("1/2", FullMatch));
			// The sign-up fee is 100: 10000 becomes 9900, and quitting brings it back to 10000.
			Assert.Equal(9900, a.Money);
			Assert.Contains("moeny text=\"9900.00\"", ann.ShowUntil("9900.00", "1-Top-PlayerInfo(Clone)", 3));
			JoinOrQuit(ann, FullMatch, "Notice_Match_Quit(Clone)");
			Assert.Contains("UILabel-PlayerNum text=\"0/2\"", ann.ShowUntil("0/2", FullMatch));
			Assert.Equal(10000, a.Money);
			Assert.Contains("moeny text=\"10000.00\"", ann.ShowUntil("moeny text=\"10000.00\"", "1-Top-PlayerInfo(Clone)", 3));

			JoinOrQuit(ann, FullMatch, "Notice_Match_Join(Clone)");
			ann.ShowUntil("1/2", FullMatch);
			// Bob's sign-up makes the count 2/2, which fills the match and brings up the prepare
			// notices.
			JoinOrQuit(bob, FullMatch, "Notice_Match_Join(Clone)");
			// Both notices are read before either is pressed: the match's minute runs from the notice.
			foreach (PlayerProcess player in new[] { ann, bob })
				Assert.Contains("人满即开赛第1轮", player.ShowUntil("UIButton_Prepare", "Notice_Match_Prepare(Clone)"));
			ann.Send("click UIButton_Prepare");
			bob.Send("click UIButton_Prepare");
			// Polls up to 50 times at 100 ms, about 5 s, until both players have a room.
			for (int i = 0; i < 50 && (a.Room == null || b.Room == null); i++) Thread.Sleep(100);
			Assert.Same(a.Room, b.Room);
			// The shared room belongs to match 1, the one both signed up for.
			Assert.Equal(1u, a.Room.MatchId);
			ann.Send("touch 640 500");

			string ranking = ann.ShowUntil("UILabel_Bonus text=\"$1000\"", "Notice_Match_Rank(Clone)", 30);
			Assert.Contains("UILabel_Name text=\"ann\"", ranking);
			Assert.Contains("UILabel_Name text=\"bob\"", ranking);
			// Once the ranking shows, ann is no longer in a room.
			Assert.Null(a.Room);
			// Both balances stood at 9900 after the fees; with ann's Earn taken out and her Cost
			// put back, the rest above 2 × 9900 must round to the 1000 bonus the ranking shows.
			Assert.Equal(1000, System.Math.Round(a.Money + b.Money - 2 * 9900 - a.Earn + a.Cost));
		}
		servers.Stop();
	}

	[Fact]
	public void ASecondSignUpIsRefusedAndTheChampionshipEntryIsComingSoon()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "cal"))
		{
			Servers.Player me = LogonTests.LogOn(servers, player, "cal", p => { });
			player.Send("click 1-Right-Championship(Clone)/Button - Enter");
			Assert.Contains("word_sxzb", player.ShowUntil("word_sxzb"));
			servers.Command("push {\"op\":2320,\"pos\":2,\"bonus\":0}");
			player.ShowUntil("人满即开赛", "3-Tournament(Clone)");
			JoinOrQuit(player, FullMatch, "Notice_Match_Join(Clone)");
			player.ShowUntil("1/2", FullMatch);
			// A row in Context1, a different match, while the player is still signed up to the one
			// in Context2.
			JoinOrQuit(player, "Context1/Contents/RowScrollView/Rows/item00", "Notice_Match_Join(Clone)");
			Assert.Contains(Word.TOURNAMENT_NOTICE_JOIN_FAIL_1, player.ShowUntil(Word.TOURNAMENT_NOTICE_JOIN_FAIL_1, "Notice_Invest_Notify(Clone)"));
			// Only the first sign-up's fee is kept: 10000 − 100 = 9900.
			Assert.Equal(9900, me.Money);
		}
		servers.Stop();
	}
}

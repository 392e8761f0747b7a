/*
 * Seats players in a public room through the Seat helper and checks in-room behaviour against the
 * server's view of the account: auto-fishing, leaving, the idle countdown, fire speed, jackpots,
 * gambling rounds and bombs. Most checks act through the player's screen while watching Cost,
 * Earn, Money or Room on the server-side account. World.KillChance is set to decide whether shots
 * catch fish. AFishInTheMiddle finds a fish to aim at from the player's listing of the flock.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Servers;
using Xunit;

/// <summary>Auto-fishing, leaving the room, the idle timeout and the room's tools.</summary>
public class RoomTests
{
	/// <summary>Logs on and takes a seat by quick start; the account is set up first when asked.</summary>
	static Servers.Player Seat(ServerSet servers, PlayerProcess player, string user, System.Action<Servers.Player> setUp = null)
	{
		// A null setUp becomes a no-op, so Seat works with or without account changes. Clicking
		// quick start then waits for the player's own name on the first battery.
		Servers.Player me = LogonTests.LogOn(servers, player, user, setUp ?? (p => { }));
		player.Send("click EnterGameBtn");
		player.ShowUntil(user, "Battery1/Player");
		return me;
	}

	[Fact]
	public void AutoFishingFiresByItselfAtTheChosenTypesUntilTurnedOff()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "otto"))
		{
			Servers.Player me = Seat(servers, player, "otto");
			player.Send("click BtnAutoFish");
			// The first page lists types 24 down to 0: items 20 to 24 are the common types 4 to 0.
			for (int i = 20; i < 25; i++) player.Send("click Item " + i);
			player.Send("click ChooseTarget/Button - Quit");
			// Polls up to 15 s (60 tries of 250 ms) for the first shot to be billed.
			for (int i = 0; i < 60 && me.Cost == 0; i++) Thread.Sleep(250);
			Assert.True(me.Cost > 0, "auto-fishing fired nothing");
			// The chosen types are saved URL-encoded in the player's prefs file, so the text is
			// unescaped before looking for the list 4 to 0.
			Assert.Contains("\"fishs\":[4,3,2,1,0]", System.Uri.UnescapeDataString(System.IO.File.ReadAllText(System.IO.Path.Combine(player.DataDir, "PlayerPrefs.txt"))));

			// A tap on the sea asks to leave auto mode, and its OK leaves it; then it is started again.
			player.Send("touch 640 500");
			player.ShowUntil("Button - Apply", "NoticeConfirm(Clone)");
			player.Send("click NoticeConfirm(Clone)/Button - Apply");
			// The 1.5 s pause lets shots already fired settle; the cost must then stay the same
			// for 3 s.
			Thread.Sleep(1500);
			double stopped = me.Cost;
			Thread.Sleep(3000);
			Assert.Equal(stopped, me.Cost);
			player.Send("click BtnAutoFish");
			for (int i = 20; i < 25; i++) player.Send("click Item " + i);
			player.Send("click ChooseTarget/Button - Quit");
			// Restarting with the same choice must bill again, raising the cost above the stopped
			// figure.
			for (int i = 0; i < 60 && me.Cost == stopped; i++) Thread.Sleep(250);
			Assert.True(me.Cost > stopped, "auto-fishing did not start again");

			player.Send("click BtnAutoFish");
			// Cancels through the panel and confirms; as above, the cost must then stop changing.
			player.Send("click Button - CancelAutoHunt");
			player.Send("click Button_Yes");
			Thread.Sleep(1500);
			double cost = me.Cost;
			Thread.Sleep(3000);
			Assert.Equal(cost, me.Cost);
		}
		servers.Stop();
	}

	[Fact]
	public void TheBackButtonReturnsToTheHallWithTheMoneyTheServerHolds()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "quinn"))
		{
			Servers.Player me = Seat(servers, player, "quinn");
			player.Send("touch 640 500");
			// One shot is billed before leaving, and the hall must then show the server's money
			// with two decimals.
			for (int i = 0; i < 40 && me.Cost == 0; i++) Thread.Sleep(100);
			player.Send("click BtnAction/BtnBack");
			Assert.Contains("Button - Apply", player.ShowUntil("Button - Apply", "NoticeConfirm(Clone)"));
			player.Send("click NoticeConfirm(Clone)/Button - Apply");
			string hall = player.ShowUntil("moeny text=", "1-Top-PlayerInfo(Clone)");
			Assert.Contains("[scene 1]", hall);
			Assert.Null(me.Room);
			Assert.Contains("moeny text=\"" + me.Money.ToString("F2") + "\"", hall);
		}
		servers.Stop();
	}

	[Fact]
	public void IdlingPastTheTimeoutCountsDownAndReturnsToTheHall()
	{
		// At ten times speed the idle countdown must show within 45 s while the seat is still
		// held. The hall (scene 1) must follow within 20 s, with the seat released.
		ServerSet servers = LogonTests.Servers(10);
		using (PlayerProcess player = new PlayerProcess(servers, "rosa"))
		{
			player.Send("speed 10");
			Servers.Player me = Seat(servers, player, "rosa");
			Assert.Contains("Seconds text=", player.ShowUntil("Seconds text=", "Window-MultiHunting", 45));
			Assert.NotNull(me.Room);
			Assert.Contains("[scene 1]", player.ShowUntil("[scene 1]", "", 20));
			Assert.Null(me.Room);
		}
		servers.Stop();
	}

	[Fact]
	public void MaxFireSpeedShowsTheCannonsEffectForItsRunThenCoolsDown()
	{
		ServerSet servers = LogonTests.Servers(10);
		using (PlayerProcess player = new PlayerProcess(servers, "sam"))
		{
			player.Send("speed 10");
			Seat(servers, player, "sam");
			player.Send("click BtnShootSpeed");
			// The effect must appear within 2 s of the click and give way to the normal one within
			// 10 s. A second click right after must not bring it back.
			Assert.Contains("SpecialFX", player.ShowUntil("SpecialFX", "Battery1/CannonNode", 2));
			Assert.DoesNotContain("SpecialFX", player.ShowUntil("NormalFX", "Battery1/CannonNode", 10));
			player.Send("click BtnShootSpeed");
			Thread.Sleep(500);
			Assert.DoesNotContain("SpecialFX", player.Show("Battery1/CannonNode"));
		}
		servers.Stop();
	}

	[Fact]
	public void APartyJackpotSpinsTheTurntableAndAddsThePrize()
	{
		ServerSet servers = LogonTests.Servers(4);
		using (PlayerProcess player = new PlayerProcess(servers, "cleo"))
		{
			player.Send("speed 4");
			Servers.Player me = Seat(servers, player, "cleo");
			servers.World.KillChance = 0;
			// The level 2 prize is 20,000, which the balance below adds; the turntable must show
			// within 5 s.
			servers.Game.WinJackpot(me.UserId, 2);
			Assert.Contains("Turntable(Clone)", player.ShowUntil("Turntable(Clone)", "Panel-Compatible", 5));
			// Shots during the spin are billed on the balance without the prize, which the turntable's close adds.
			player.Send("touch 640 500");
			// Polls up to 2 s for the shot to be billed, then waits 1 s more before reading the
			// balance.
			for (int i = 0; i < 20 && me.Cost == 0; i++) Thread.Sleep(100);
			Thread.Sleep(1000);
			Assert.True(me.Money < 10000, "the balance should hold the shot and not yet the prize");
			double balance = me.Money + 20000;
			string paid = balance.ToString("F2");
			// The prize first shows in the highlight colour C0CC83 and then as plain text, both
			// times at the old balance plus 20,000.
			Assert.Contains("money text=\"[C0CC83]" + paid + "[-]\"", player.ShowUntil("C0CC83", "Battery1/Player", 10));
			Assert.Contains("money text=\"" + paid + "\"", player.ShowUntil("money text=\"" + paid + "\"", "Battery1/Player", 10));
			// A second draw within the spin: the first prize is paid at once, the turntable adds the second.
			servers.Game.WinJackpot(me.UserId, 5);
			Thread.Sleep(750);
			servers.Game.WinJackpot(me.UserId, 4);
			// Level 5 pays at once, and level 4's 5,000 comes with the turntable's close. The
			// final money is the earlier balance plus 7,000, which puts the level 5 prize at
			// 2,000.
			paid = (me.Money + 5000).ToString("F2");
			Assert.Contains("money text=\"[C0CC83]" + paid + "[-]\"", player.ShowUntil("C0CC83", "Battery1/Player", 10));
			Assert.Contains("money text=\"" + paid + "\"", player.ShowUntil("money text=\"" + paid + "\"", "Battery1/Player", 10));
			Assert.Equal(balance + 7000, me.Money, 2);
		}
		servers.Stop();
	}

	[Fact]
	public void GamblingRoundsHoldFireShowTheirOwnFiguresAndEndOrAreLeftForTheNextBout()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "gil"))
		{
			Servers.Player me = Seat(servers, player, "gil");
			// One who sat with gil is not on the table once gil has left and come back alone.
			Servers.Player hal;
			using (PlayerProcess other = new PlayerProcess(servers, "hal"))
			{
				hal = Seat(servers, other, "hal");
				player.ShowUntil("hal", "Battery");
				player.Send("click BtnAction/BtnBack");
				player.ShowUntil("Button - Apply", "NoticeConfirm(Clone)");
				player.Send("click NoticeConfirm(Clone)/Button - Apply");
				player.ShowUntil("EnterGameBtn");
			}
			// hal's process is disposed with its using block; this waits up to 5 s for the server
			// to release hal's seat before gil sits again alone.
			for (int i = 0; i < 50 && hal.Room != null; i++) Thread.Sleep(100);
			player.Send("click EnterGameBtn");
			player.ShowUntil("gil", "Battery1/Player");
			// The README's lines: a round opens, its winners are named, the fishing scene ends it with
			// each player's cost and earn.
			const string round = "push {\"op\":364,\"type\":2,\"sceneId\":5,\"clientSceneId\":0,\"startTime\":0,\"endTime\":0,\"users\":[]}";
			// The fishing push reports cost 30 and earn 20 for gil, which the second bout's table
			// shows as -30.00.
			string fishing = "push {\"op\":364,\"type\":1,\"sceneId\":6,\"clientSceneId\":0,\"startTime\":0,\"endTime\":0,\"users\":[{\"userId\":" + me.UserId + ",\"cost\":30,\"earn\":20}]}";
			for (int bout = 1; bout <= 2; bout++)
			{
				servers.Command(round);
				Thread.Sleep(500);
				// The bonus grows by 50 each bout, showing +50.00 and then +100.00, and the bout
				// counter must read 1 and then 2.
				servers.Command("push {\"op\":1802,\"winnerList\":[" + me.UserId + "],\"ExtraBonus\":" + bout * 50 + "}");
				string table = player.ShowUntil("UILabel-BounusValue", "Gambling(Clone)");
				Assert.Contains("UILabel-Name text=\"gil\"", table);
				Assert.DoesNotContain("hal", table);
				Assert.Contains("UILabel-BounusValue text=\"+" + bout * 50 + ".00\"", table);
				Assert.Contains("UILabel-BoutCount text=\"" + bout + "\"", table);
				// The second shows the cost and earn the first's end brought.
				if (bout == 2) Assert.Contains("UILabel-CostMoney text=\"[FFFFFF]-30.00[-]\"", table);
				double cost = me.Cost;
				// A tap while the table is up must not fire: the cost stays the same and the table
				// is still shown.
				player.Send("touch 640 500");
				Thread.Sleep(1000);
				Assert.Equal(cost, me.Cost);
				Assert.Contains("Gambling(Clone)", player.Show("Panel-Compatible"));

				// The first is left for the next bout; the second stays until its own end.
				if (bout == 1) player.Send("click UIButton-NextBout");
				else servers.Command(fishing);
				// Polls up to 6 s for the table to close. A tap afterwards must fire again,
				// raising the cost within 3 s.
				for (int i = 0; i < 30 && player.Show("Panel-Compatible").Contains("Gambling(Clone)"); i++) Thread.Sleep(200);
				Assert.DoesNotContain("Gambling(Clone)", player.Show("Panel-Compatible"));
				player.Send("touch 640 500");
				for (int i = 0; i < 30 && me.Cost == cost; i++) Thread.Sleep(100);
				Assert.True(me.Cost > cost, "the cannon still holds fire");
				// The first bout's round is ended here, after the firing check, instead of being
				// used to close its table.
				if (bout == 1) servers.Command(fishing);
			}
		}
		servers.Stop();
	}

	[Fact]
	public void ANuclearBombFromTheBagAndARocketFromCatchesCatchTheFishAroundAnAimedTap()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "tom"))
		{
			// The bag holds one nuclear bomb and half a rocket, which the buttons show as counts 1
			// and 0.50.
			Servers.Player me = Seat(servers, player, "tom", p => { p.Bag[GameServer.NuclearBomb] = 1; p.Partbonus = 0.5; });
			Match fish = AFishInTheMiddle(player);
			Assert.Contains("Count text=\"1\"", player.Show("BtnNucBomb"));
			Assert.Contains("Count text=\"0.50\"", player.Show("BtnBomb"));
			player.Send("click BtnLarNucBomb");
			player.Send("touch " + fish.Groups[1].Value + " " + fish.Groups[2].Value);
			for (int i = 0; i < 40 && me.Earn == 0; i++) Thread.Sleep(100);
			Assert.True(me.Earn > 0, "the bomb caught nothing");
			// Firing the bomb empties the bag, after which the button shows no count at all.
			Assert.Equal(0, me.Bag[GameServer.NuclearBomb]);
			// The tap fires a bullet too: its hit settles in a moment.
			Thread.Sleep(1500);
			Assert.Contains("money text=\"" + me.Money.ToString("F2") + "\"", player.ShowUntil(me.Money.ToString("F2"), "Battery1/Player"));
			Assert.DoesNotContain("Count", player.Show("BtnNucBomb"));

			// Each catch adds a quarter of a rocket: play until a whole one, which the rocket button then aims.
			servers.World.KillChance = 100;
			// With every shot catching, the loop taps at most 30 times, 500 ms apart, until the
			// parts reach one. For example, 0.5 plus two catches of 0.25 makes 1.00.
			for (int i = 0; i < 30 && me.Partbonus < 1; i++)
			{
				fish = AFishInTheMiddle(player);
				player.Send("touch " + fish.Groups[1].Value + " " + fish.Groups[2].Value);
				Thread.Sleep(500);
			}
			servers.World.KillChance = 0;
			Thread.Sleep(500);
			double parts = me.Partbonus;
			Assert.True(parts >= 1, "no whole rocket after play");
			Assert.Contains("Count text=\"" + parts.ToString("F2") + "\"", player.ShowUntil(parts.ToString("F2"), "BtnBomb"));
			player.Send("click BtnLarBomb");
			player.Send("touch 640 360");
			for (int i = 0; i < 40 && me.Partbonus == parts; i++) Thread.Sleep(100);
			// Firing the rocket at the tap uses one whole part, so 1.00 would leave 0.00 on the
			// button.
			Assert.Equal(parts - 1, me.Partbonus);
			Assert.Contains("Count text=\"" + (parts - 1).ToString("F2") + "\"", player.ShowUntil((parts - 1).ToString("F2"), "BtnBomb"));
		}
		servers.Stop();
	}

	/// <summary>
	/// Looks for a fish whose listed x is strictly between 400 and 880, with up to 40 tries 300 ms
	/// apart, and fails the test if none appears. Groups 1 and 2 hold the x and y that callers send
	/// as a touch.
	/// </summary>
	static Match AFishInTheMiddle(PlayerProcess player)
	{
		Match fish = null;
		for (int i = 0; i < 40 && fish == null; i++, Thread.Sleep(300))
			fish = Regex.Matches(player.Show("Flock"), @"Fish_\d+\(Clone\) @(\d+),(\d+)").Cast<Match>()
				.FirstOrDefault(m => int.Parse(m.Groups[1].Value) is > 400 and < 880);
		Assert.NotNull(fish);
		return fish;
	}
}

/*
 * Sets up accounts, bills and pushed messages on the server, then reads the hall's rank lists,
 * left panel, jackpot banner and broadcast curtain off the player's screen. Accounts made with
 * World.Logon exist only on the server, and they appear in the lists beside the player's own
 * account.
 */
using System.Text.Json.Nodes;
using System.Threading;
using Servers;
using Xunit;

/// <summary>The hall's rank list, its left panel, the jackpot banner and the broadcasts.</summary>
public class RankTests
{
	[Fact]
	public void TheRankListShowsTheRichTheWinnersAndThePrizes()
	{
		ServerSet servers = LogonTests.Servers();
		string error;
		// No player process runs for xavier. His 90,000 makes him the richest, so his row must
		// come before the player's own.
		servers.World.Logon("TST", "xavier", "pw", out error).Money = 90000;
		// Stamped with the server's current time and rank 3, this bill feeds the prize list, which
		// shows its level as word_prize_3 and its money as 10,000.
		servers.World.Bills.Add(new JsonObject { ["Time"] = servers.World.NowSeconds(), ["UserName"] = "xavier", ["Rank"] = 3, ["Money"] = 10000, ["PhotoUrl"] = "" });
		using (PlayerProcess player = new PlayerProcess(servers, "wendy"))
		{
			// Earn 300 and Cost 100 give the +200 that the profit list must show.
			LogonTests.LogOn(servers, player, "wendy", p => { p.Earn = 300; p.Cost = 100; });
			player.Send("click Button - list");
			string rich = player.ShowUntil("winProfiyVluae", "richRankScorllView");
			Assert.Matches("name text=\"xavier\"\\s+Icon\\s+IconKuang[^\\n]*\\s+winProfiyVluae text=\"90,000\"", rich);
			Assert.True(rich.IndexOf("xavier") < rich.IndexOf("name text=\"我\""), "the richest is not first");
			player.Send("click profiytlRankBtn");
			Assert.Contains("winProfiyVluae text=\"+200\"", player.ShowUntil("+200", "ProfiyScorllView"));
			player.Send("click prizeRankBtn");
			string prize = player.ShowUntil("prizeMoney", "PrizeRankScorllView");
			Assert.Contains("uilUserName text=\"xavier\"", prize);
			Assert.Contains("prizeLevel sprite=word_prize_3", prize);
			Assert.Contains("prizeMoney text=\"10,000\"", prize);
		}
		servers.Stop();
	}

	[Fact]
	public void HeadPicturesLoadFromTheirUrlsAndAFailingUrlLeavesThePictureAsItWas()
	{
		ServerSet servers = LogonTests.Servers();
		// The test assembly's own file URI is a picture source the player can load, while yuri's
		// URL points at a path the web server does not have.
		string error, picture = new System.Uri(typeof(RankTests).Assembly.Location).AbsoluteUri;
		Servers.Player shown = servers.World.Logon("TST", "xena", "pw", out error);
		shown.Money = 90000;
		shown.PhotoUrl = picture;
		Servers.Player missing = servers.World.Logon("TST", "yuri", "pw", out error);
		missing.Money = 80000;
		missing.PhotoUrl = "http://127.0.0.1:" + servers.Http.WebPort + "/no-such-picture.png";
		using (PlayerProcess player = new PlayerProcess(servers, "zed"))
		{
			LogonTests.LogOn(player);
			player.Send("click Button - list");
			string rich = player.ShowUntil("texture=" + picture, "richRankScorllView");
			// Splitting on the row template leaves the text before the first row at index 0. Index
			// 1 is therefore xena's row (90,000) and index 2 is yuri's (80,000).
			string[] rows = rich.Split("richItemTemple(Clone)");
			Assert.Contains("texture=" + picture, rows[1]);
			Assert.Contains("name text=\"yuri\"", rows[2]);
			// The failed load must leave yuri's row with no texture at all.
			Assert.DoesNotContain("texture=", rows[2]);
		}
		servers.Stop();
	}

	[Fact]
	public void TheLeftPanelsButtonsSwitchBetweenRankAndAnnouncements()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "yara"))
		{
			LogonTests.LogOn(player);
			Assert.Contains("RankPanel", player.ShowUntil("RankPanel", "1-Left(Clone)"));
			player.Send("click BtnAnn");
			string shown = player.ShowUntil("AnnoPanel", "1-Left(Clone)");
			Assert.DoesNotContain("RankPanel", shown);
			// The announcement button's sprite follows which panel is open: choose while
			// announcements show, unchoose after switching back to the rank panel.
			Assert.Contains("BtnAnn sprite=btn_rank_choose", shown);
			player.Send("click BtnRank");
			shown = player.ShowUntil("RankPanel", "1-Left(Clone)");
			Assert.DoesNotContain("AnnoPanel", shown);
			Assert.Contains("BtnAnn sprite=btn_rank_unchoose", shown);
		}
		servers.Stop();
	}

	[Fact]
	public void TheBannerShowsThePoolAndFlipsToTheLatestWinner()
	{
		// Rate 10, with the player at speed 10, makes the banner's timed changes come ten times
		// sooner.
		ServerSet servers = LogonTests.Servers(10);
		servers.World.Bills.Add(new JsonObject { ["Time"] = servers.World.NowSeconds(), ["UserName"] = "zoe", ["Rank"] = 2, ["Money"] = 20000, ["PhotoUrl"] = "" });
		using (PlayerProcess player = new PlayerProcess(servers, "adam"))
		{
			player.Send("speed 10");
			LogonTests.LogOn(player);
			// The banner first names the winner of the bill added above.
			Assert.Contains("WinLabel text=\"zoe\\n", player.ShowUntil("WinLabel", "1-Top-Reward(Clone)"));
			// The pool of the five levels, 87000, read off the flip clock's last digits.
			Assert.Matches("40 text=\"\\d\"\\s+41 text=\"8\"", player.ShowUntil("41 text=\"8\"", "1-Top-Reward(Clone)"));
		}
		servers.Stop();
	}

	[Fact]
	public void ABroadcastScrollsItsText()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "bea"))
		{
			LogonTests.LogOn(player);
			// A type 1 broadcast scrolls in the curtain under a coloured header line. The type 3
			// broadcast after it must not appear on the hall's screen within 1.5 s.
			servers.Command("push {\"op\":1304,\"type\":1,\"msg\":\"今晚加倍\"}");
			Assert.Contains("text=\"\\n[00E4FF]【中奖啦!!!】[-]\\n[FFFFFF]今晚加倍\"", player.ShowUntil("今晚加倍", "Panel-Curtain"));
			servers.Command("push {\"op\":1304,\"type\":3,\"msg\":\"只在房间\"}");
			Thread.Sleep(1500);
			Assert.DoesNotContain("只在房间", player.Show());
		}
		servers.Stop();
	}
}

using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Servers;
using Xunit;

/// <summary>The fish market: buying fish into rooms, their hunt and its bills, and watching their room.</summary>
public class InvestTests
{
	/// <summary>Opens the invest panel and buys the given counts of the cheapest types (type 0 first).</summary>
	static void Buy(PlayerProcess player, params int[] counts)
	{
		player.Send("click 1-Right-Invest(Clone)/Button - Enter");
		player.ShowUntil("Button - Confirm", "BuyFish");
		for (int t = 0; t < counts.Length; t++) player.Send("input UIGrid/Item" + (19 - t) + "/Input Field " + counts[t]);
		player.Send("click Button - Confirm");
	}

	[Fact]
	public void BoughtFishCostTheirPriceAndPageAsUnhuntedAndTooLittleMoneyBuysFewer()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "ruth"))
		using (PlayerProcess poor = new PlayerProcess(servers, "sid"))
		{
			Servers.Player me = LogonTests.LogOn(servers, player, "ruth", p => { });
			Buy(player, 4, 3);
			player.ShowUntil("UIButton_Yes", "Notice_Invest_Confirm(Clone)");
			player.Send("click Notice_Invest_Confirm(Clone)/UIButton_Yes");
			// Four of type 0 and three of type 1 at the 10 bet: (4 x 2 + 3 x 3) x 10.
			Assert.Contains("moeny text=\"9830.00\"", player.ShowUntil("9830.00", "1-Top-PlayerInfo(Clone)"));
			Assert.Equal(9830, me.Money);
			player.Send("click Button-Unhunted");
			string page = player.ShowUntil("UILabel-SN text=\"5\"", "Items-Unhunted");
			Assert.Contains("UILabel-SN text=\"1\"", page);
			Assert.DoesNotContain("UILabel-SN text=\"6\"", page);
			Assert.Contains("Num text=\"1/2\"", player.Show("Details/PageCtrl"));
			player.Send("click Details/PageCtrl/Next");
			page = player.ShowUntil("UILabel-SN text=\"7\"", "Items-Unhunted");
			Assert.Contains("UILabel-SN text=\"6\"", page);
			Assert.DoesNotContain("UILabel-SN text=\"1\"", page);

			// A stake pressed before any count changes the prices. A thousand fish are more than 50
			// buys: the count drops to what the money buys.
			Servers.Player sid = LogonTests.LogOn(servers, poor, "sid", p => p.Money = 50);
			poor.Send("click 1-Right-Invest(Clone)/Button - Enter");
			poor.ShowUntil("Button - Confirm", "BuyFish");
			poor.Send("click ChooseRoom/Room1");
			Assert.Contains("FishMoney text=\"$0.2\"", poor.ShowUntil("$0.2", "UIGrid/Item19"));
			// A basket under one coin is a choice: Confirm asks to buy it.
			poor.Send("input UIGrid/Item19/Input Field 1");
			poor.Send("click Button - Confirm");
			Assert.Contains("UIButton_No", poor.ShowUntil("UIButton_No", "Notice_Invest_Confirm(Clone)"));
			poor.Send("click Notice_Invest_Confirm(Clone)/UIButton_No");
			poor.Send("click ChooseRoom/Room3");
			poor.Send("input UIGrid/Item19/Input Field 1000");
			string item = poor.ShowUntil("value=", "UIGrid/Item19");
			for (int i = 0; i < 20 && item.Contains("value=\"1000\""); i++, Thread.Sleep(100)) item = poor.Show("UIGrid/Item19");
			double price = double.Parse(Regex.Match(item, @"FishMoney text=""\$([0-9.]+)""").Groups[1].Value);
			Assert.Contains("value=\"" + (int)(50 / price) + "\"", item);

			// Auto-match fills the counts the servers propose for 49, and Confirm buys them.
			poor.Send("click Button - AutoMatch");
			poor.ShowUntil("button_yes", "2-Win-FastBuyFish(Clone)");
			poor.Send("input 2-Win-FastBuyFish(Clone)/Slider/Label 49");
			poor.Send("click button_yes");
			Assert.Contains("BuyNum text=\"10\"", poor.ShowUntil("BuyNum text=\"10\"", "Settlement"));
			poor.Send("click Button - Confirm");
			poor.ShowUntil("UIButton_Yes", "Notice_Invest_Confirm(Clone)");
			poor.Send("click Notice_Invest_Confirm(Clone)/UIButton_Yes");
			Assert.Contains("moeny text=\"1.00\"", poor.ShowUntil("moeny text=\"1.00\"", "1-Top-PlayerInfo(Clone)"));
			Assert.Equal(10, servers.World.Invested.Count(f => f.Owner == sid));
		}
		servers.Stop();
	}

	[Fact]
	public void AHuntedFishPaysItsBulletsAndItsHitsPage()
	{
		ServerSet servers = LogonTests.Servers(4);
		using (PlayerProcess player = new PlayerProcess(servers, "tara"))
		{
			player.Send("speed 4");
			Servers.Player me = LogonTests.LogOn(servers, player, "tara", p => { });
			Buy(player, 1);
			player.ShowUntil("UIButton_Yes", "Notice_Invest_Confirm(Clone)");
			player.Send("click Notice_Invest_Confirm(Clone)/UIButton_Yes");
			for (int i = 0; i < 100 && (servers.World.Invested.Count == 0 || !servers.World.Invested[0].Hunted); i++) Thread.Sleep(100);
			Invested fish = servers.World.Invested[0];
			Assert.True(fish.Hunted, "the house never hunted the fish");
			// Ten bullets of the 10 bet, for a fish that cost 20.
			Assert.Equal(10000 - 20 + 100, me.Money);
			Assert.Contains("moeny text=\"10080.00\"", player.ShowUntil("10080.00", "1-Top-PlayerInfo(Clone)", 3));
			player.Send("click Button-Hunted");
			Assert.Contains("UILabel-Income text=\"+$100.00\"", player.ShowUntil("+$100.00", "Items-Hunted"));
			player.Send("click Items-Hunted/Item0/UIButton_Action");
			Assert.Contains("Num text=\"1/2\"", player.ShowUntil("1/2", "2-Win-InvestHitDetail(Clone)/PageCtrl"));
			player.Send("click 2-Win-InvestHitDetail(Clone)/PageCtrl/Next");
			Assert.Contains("Num text=\"2/2\"", player.ShowUntil("2/2", "2-Win-InvestHitDetail(Clone)/PageCtrl"));
		}
		servers.Stop();
	}

	[Fact]
	public void WatchingABoughtFishsRoomShowsItsPlayersHitsToAWatcherWhoCannotFireAndCanLeave()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "uli"))
		using (PlayerProcess shooter = new PlayerProcess(servers, "vera"))
		{
			// The watched player sits at the 100 stake, the room a fish bought at the panel's first stake swims in.
			LogonTests.LogOn(shooter);
			shooter.ShowUntil("10 @640,360", "objScenes");
			shooter.Send("touch 1050 360");
			shooter.ShowUntil("100 @640,360", "objScenes");
			shooter.Send("touch 640 360");
			for (int i = 0; i < 50 && servers.World.Accounts["TSTvera"].Room == null; i++) Thread.Sleep(100);
			Assert.Equal(10.0, servers.World.Accounts["TSTvera"].Room.BetX);
			Servers.Player me = LogonTests.LogOn(servers, player, "uli", p => { });
			Buy(player, 1);
			player.ShowUntil("UIButton_Yes", "Notice_Invest_Confirm(Clone)");
			player.Send("click Notice_Invest_Confirm(Clone)/UIButton_Yes");
			player.ShowUntil("9980.00", "1-Top-PlayerInfo(Clone)");
			player.Send("click Button-Unhunted");
			player.ShowUntil("UILabel-SN text=\"1\"", "Items-Unhunted");
			player.Send("click Items-Unhunted/Item0/UIButton-Onlooking");
			Assert.Contains("[scene 5]", player.ShowUntil("[scene 5]", "RoomInfo"));
			Assert.Equal(GameServer.Watcher, me.Seat);
			Assert.Equal(servers.World.Invested[0].RoomId, me.Room.Id);
			Assert.Same(me.Room, servers.World.Accounts["TSTvera"].Room);
			player.Send("touch 640 500");
			Thread.Sleep(1000);
			Assert.Equal(0, me.Cost);

			// The watched player's bullets hit a fish worth more than ten of them (types 10 and up)
			// on the watcher's screen too: the bullet explodes there and goes back to the pool.
			string explosions = "";
			for (int i = 0; i < 40 && !explosions.Contains("(Clone)"); i++)
			{
				Match fish = Regex.Match(shooter.Show("Flock"), @"Fish_(?:1[1-9]|2\d)\(Clone\) @(\d+),(\d+)");
				if (fish.Success) shooter.Send("touch " + fish.Groups[1].Value + " " + fish.Groups[2].Value);
				Thread.Sleep(300);
				explosions = player.Show("ExplodeManager");
			}
			Assert.Contains("bz01(Clone)", explosions);
			Assert.DoesNotContain("Exception", player.Output);

			player.Send("click BtnAction/BtnBack");
			player.ShowUntil("Button - Apply", "NoticeConfirm(Clone)");
			player.Send("click NoticeConfirm(Clone)/Button - Apply");
			Assert.Contains("[scene 1]", player.ShowUntil("moeny", "1-Top-PlayerInfo(Clone)"));
			Assert.Null(me.Room);
		}
		servers.Stop();
	}
}

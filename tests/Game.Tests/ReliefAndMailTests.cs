/*
 * Exercises relief money and system mail end to end. The server's account is set up before the
 * hall shows, the player acts through its screen, and the assertions compare the screen with the
 * server-side account.
 */
using System.Threading;
using Servers;
using Xunit;

/// <summary>Relief money for a broke player, and the system mail with its rewards.</summary>
public class ReliefAndMailTests
{
	[Fact]
	public void ABrokePlayerTakesReliefMoneyAsTheServerPaysIt()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "dora"))
		{
			// Money 0 at logon makes the hall offer relief. After taking it, the server's count
			// reads 2 and the hall shows 2000.00.
			Servers.Player me = LogonTests.LogOn(servers, player, "dora", p => p.Money = 0);
			Assert.Contains("次!", player.ShowUntil("Button", "UserAmlsMoney(Clone)/HallPanel"));
			player.Send("click HallPanel/Button");
			Assert.Contains("moeny text=\"2000.00\"", player.ShowUntil("2000.00", "1-Top-PlayerInfo(Clone)"));
			Assert.Equal(2, me.AlmsNumber);
			Assert.Equal(2000, me.Money);
		}
		servers.Stop();
	}

	[Fact]
	public void InARoomWithNoReliefLeftOnlyTheShopIsOffered()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "ed"))
		{
			// With AlmsNumber 0 no relief is left, so the popup raised by a shot with no money
			// offers only the shop.
			Servers.Player me = LogonTests.LogOn(servers, player, "ed", p => p.AlmsNumber = 0);
			player.Send("click EnterGameBtn");
			player.ShowUntil("ed", "Battery1/Player");
			me.Money = 0;
			// Money is zeroed on the server, and this push brings the player's displayed money to
			// 0.00 before the shot.
			servers.Command("push {\"op\":308,\"userId\":" + me.UserId + ",\"PAT\":0}");
			player.ShowUntil("money text=\"0.00\"", "Battery1/Player");
			player.Send("touch 640 500");
			string popup = player.ShowUntil("HuntingPanel", "UserAmlsMoney(Clone)");
			Assert.Contains("shop", popup);
			Assert.DoesNotContain("amls", popup);
			player.Send("click shop/closbtn");
			Assert.Contains("GoldCoins", player.ShowUntil("GoldCoins", "ShopMall(Clone)"));
		}
		servers.Stop();
	}

	[Fact]
	public void TheMailListsTheServersNoticesAndAClaimedRewardIsPaid()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "fay"))
		{
			Servers.Player me = LogonTests.LogOn(servers, player, "fay", p => { });
			// The tag on the message button marks unread mail; opening the notice (Grid/1) and
			// closing the panel must clear it.
			Assert.Contains("tag", player.ShowUntil("tag", "Button-message"));
			player.Send("click Button-message");
			string mail = player.ShowUntil("num text=", "MessageSystem(Clone)");
			Assert.Contains("title text=\"新手礼包\"", mail);
			Assert.Contains("num text=\"20\"", mail);
			Assert.Matches("1\\s+normalBg\\s+title text=\"游戏公告\"\\s+time text=\"[^\"]+\"\\s+notRead", mail);
			// Claiming the gift's 20 diamonds must bring both the shown and the server-side totals
			// to 120, and the panel must then offer to delete the message.
			player.Send("click GetPresentBtn");
			Assert.Contains("diamon text=\"120\"", player.ShowUntil("diamon text=\"120\"", "1-Top-PlayerInfo(Clone)"));
			Assert.Contains("deletMessage", player.Show("MessageSystem(Clone)"));
			player.Send("click Grid/1");
			player.Send("click MessageSystem(Clone)/CloseBtn");
			Thread.Sleep(1000);
			Assert.DoesNotContain("tag", player.Show("Button-message"));
			Assert.Equal(120, me.Diamonds);
		}
		servers.Stop();
	}
}

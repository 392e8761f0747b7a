using System.Threading;
using Servers;
using Xunit;

/// <summary>The shop: gold coins and props for diamonds, and diamonds by a payment that is never made.</summary>
public class ShopTests
{
	[Fact]
	public void CoinsAndPropsBoughtWithDiamondsChangeTheBalancesAndTooFewDiamondsAreRefused()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "uma"))
		{
			Servers.Player me = LogonTests.LogOn(servers, player, "uma", p => p.Diamonds = 30);
			player.Send("click Button - shopping");
			player.Send("click coinBtn");
			Assert.Contains("value text=\"10000\"", player.ShowUntil("coin_1", "GoldCoins"));
			player.Send("click coin_1/button");
			Assert.Contains("10钻石", player.ShowUntil("OkButton", "ConfirmPanel(Clone)"));
			player.Send("click OkButton");
			string hall = player.ShowUntil("diamon text=\"20\"", "1-Top-PlayerInfo(Clone)");
			Assert.Equal(20, me.Diamonds);
			Assert.Equal(20000, me.Money);
			Assert.Contains("moeny text=\"20000.00\"", hall);
			Assert.Contains("diamon text=\"20\"", hall);

			player.Send("click coin_2/button");
			Assert.Contains("钻石不足", player.ShowUntil("OkButton", "ConfirmPanel(Clone)"));
			player.Send("click OkButton");
			Thread.Sleep(1000);
			Assert.Equal(20, me.Diamonds);

			// The props tab: a nuclear bomb for 20 diamonds goes to the bag; the next finds too few.
			// The coins tab, then the props tab, shows the props alone.
			player.Send("click coinBtn");
			player.Send("click propBtn");
			Assert.Contains("name text=\"核弹\"", player.ShowUntil("核弹", "PropGoods/propGoodInfo"));
			Assert.DoesNotContain("GoldCoins", player.Show("ShopMall(Clone)"));
			player.Send("click buyBtn");
			Assert.Contains("diamon text=\"0\"", player.ShowUntil("diamon text=\"0\"", "1-Top-PlayerInfo(Clone)"));
			Assert.Equal(1, me.Bag[GameServer.NuclearBomb]);
			// The purchase's notice holds the screen for its 3 s.
			for (int i = 0; i < 30 && player.Show("Panel-Compatible").Contains("NoticeText(Clone)"); i++) Thread.Sleep(200);
			player.Send("click Button - shopping");
			player.Send("click propBtn");
			player.ShowUntil("buyBtn", "PropGoods");
			player.Send("click buyBtn");
			Assert.Contains("您的钻石不足", player.ShowUntil("您的钻石不足"));
			Assert.Equal(1, me.Bag[GameServer.NuclearBomb]);
			// The bought bomb arms the room's nuclear bomb button.
			player.Send("click Btn_Exit");
			player.Send("click EnterGameBtn");
			Assert.Contains("Count text=\"1\"", player.ShowUntil("Count", "BtnNucBomb"));
		}
		servers.Stop();
	}

	[Fact]
	public void DiamondsPaidByWeChatEndUnpaidWithTheBalanceUnchanged()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "vic"))
		{
			Servers.Player me = LogonTests.LogOn(servers, player, "vic", p => { });
			player.Send("click AddDiamonBtn");
			player.Send("click good_1/button");
			Assert.Contains("leftNum text=\"￥30\"", player.ShowUntil("chongzhi", "bangding_UI"));
			player.Send("click chongzhi");
			for (int i = 0; i < 50 && servers.Http.Orders.Count == 0; i++) Thread.Sleep(100);
			Assert.Single(servers.Http.Orders);
			// The payment's answer hides the loading well before its 8 s fallback would.
			string shop = player.Show("ShopMall(Clone)");
			for (int i = 0; i < 30 && shop.Contains("Loading"); i++, Thread.Sleep(100)) shop = player.Show("ShopMall(Clone)");
			Assert.DoesNotContain("Loading", shop);
			Assert.Equal(100, me.Diamonds);
			Assert.Contains("diamon text=\"100\"", player.Show("1-Top-PlayerInfo(Clone)"));
		}
		servers.Stop();
	}
}

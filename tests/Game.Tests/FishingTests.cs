/*
 * Plays a fishing room against the test servers and checks the server's cost and earn totals
 * against the balance and the cannon. The first test fires at listed fish until one is caught. The
 * second empties the balance and checks that a tap fires nothing.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Servers;
using Xunit;

/// <summary>Fishing in a room: fish from the server's pushes, shots that cost, hits that pay.</summary>
public class FishingTests
{
	[Fact]
	public void ShootingAtFishCostsTheBetAndCatchesPayTheServersSum()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "fisher"))
		{
			Assert.Contains("BtnWeChatLogin", player.ShowUntil("BtnWeChatLogin", "LoginView"));
			player.Send("click BtnWeChatLogin");
			player.ShowUntil("[scene 1]");
			player.Send("click EnterGameBtn");
			Assert.Contains("Fish_", player.ShowUntil("Fish_", "Flock"));
			// Accounts are keyed by the login name with a TST prefix.
			Servers.Player me = servers.World.Accounts["TSTfisher"];
			player.Send("click BtnAddLever");
			Assert.Contains("Label text=\"[F8F5B2]0.2[-]\"", player.ShowUntil("0.2", "Battery1/Cost"));
			double start = me.Money;
			for (int i = 0; i < 40 && me.Earn == 0; i++)
			{
				// Keeps the first fish inside a screen window: x strictly between 300 and 980, and
				// y over 200.
				Match fish = Regex.Matches(player.Show("Flock"), @"Fish_\d+\(Clone\) @(\d+),(\d+)").Cast<Match>()
					.FirstOrDefault(m => int.Parse(m.Groups[1].Value) is > 300 and < 980 && int.Parse(m.Groups[2].Value) > 200);
				if (fish != null) player.Send("touch " + fish.Groups[1].Value + " " + fish.Groups[2].Value);
				Thread.Sleep(700);
			}
			Assert.True(me.Cost > 0, "no shot reached the server");
			Assert.True(me.Earn > 0, "no shot caught a fish");
			// The room's first catch flies its coins.
			Assert.Contains("PopCoin(Clone)", player.ShowUntil("PopCoin(Clone)", "Panel-FlyCoin", 3));
			// Each shot costs 0.2, so the total must be a whole number of shots. Rounding strips
			// floating-point error first; for example, 0.6 / 0.2 gives 2.9999999999999996 before
			// rounding.
			Assert.Equal(0, System.Math.Round(me.Cost / 0.2, 6) % 1);
			Assert.Equal(start - me.Cost + me.Earn, me.Money, 3);
			Assert.Contains("money text=\"" + me.Money.ToString("F2") + "\"", player.ShowUntil(me.Money.ToString("F2"), "Battery1/Player"));
		}
		servers.Stop();
	}

	[Fact]
	public void WithoutMoneyTheCannonHoldsFireAndOffersReliefMoney()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "broke"))
		{
			LogonTests.LogOn(player);
			player.Send("click EnterGameBtn");
			player.ShowUntil("broke", "Battery1/Player");
			Servers.Player me = servers.World.Accounts["TSTbroke"];
			me.Money = 0;
			// Pushes the zeroed balance to the client. The wait after it confirms the screen shows
			// 0.00 before the tap.
			servers.Command("push {\"op\":308,\"userId\":" + me.UserId + ",\"PAT\":0}");
			player.ShowUntil("money text=\"0.00\"", "Battery1/Player");
			player.Send("touch 640 500");
			Assert.Contains("UserAmlsMoney", player.ShowUntil("UserAmlsMoney", "Panel-Compatible"));
			Assert.Equal(0, me.Cost);
		}
		servers.Stop();
	}
}

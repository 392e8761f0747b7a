/*
 * Covers the hall's side tools, each test with its own client against fresh servers. Outside
 * effects are checked where they land: log lines for sharing and for opening links, and saved data
 * across a restart for settings. Server fields are checked for costs, agents and orders, and the
 * HTTP server's switches drive the version check.
 */
using System.Threading;
using Servers;
using Xunit;

/// <summary>Share, settings, help, customer service, agent binding and the version check.</summary>
public class HallToolsTests
{
	[Fact]
	public void TheHallsShareReachesTheShareService()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "kim"))
		{
			LogonTests.LogOn(player);
			player.Send("click ButtonShare");
			player.ShowUntil("weChatBtn", "Share(Clone)");
			player.Send("click weChatBtn");
			// Sharing is seen only as the process's log line that names the game.
			Assert.True(player.WaitFor("[ShareSDK] WeChat: 【" + Word.GMAE_NAME + "】"), "nothing was shared");
		}
		servers.Stop();
	}

	[Fact]
	public void VolumesSavedByOkOutliveARestartAndCancelUndoesAMove()
	{
		ServerSet servers = LogonTests.Servers();
		string data;
		using (PlayerProcess player = new PlayerProcess(servers, "lena"))
		{
			LogonTests.LogOn(player);
			player.Send("click panelBtn");
			player.Send("click Button - Config");
			player.ShowUntil("ButtonOk", "Setting(Clone)");
			// Slider values are typed straight in, and OK saves them.
			player.Send("input Slide - Music/Slider 0.3");
			player.Send("input Slide - Audio/Slider 0.4");
			player.Send("click ButtonOk");
			player.Send("click panelBtn");
			player.Send("click Button - Config");
			player.ShowUntil("ButtonOk", "Setting(Clone)");
			// A slider move followed by Cancel, which the restart must not keep.
			player.Send("input Slide - Music/Slider 0.9");
			player.Send("click ButtonCancel");
			Thread.Sleep(500);
			// The data directory is kept so that the next process starts from what this one saved.
			data = player.DataDir;
			player.Send("quit");
			Assert.True(player.Exited(10));
		}
		// A null name with the kept directory starts a client on the saved data. The test waits
		// for its top bar before opening the settings.
		using (PlayerProcess again = new PlayerProcess(servers, null, data))
		{
			again.ShowUntil("userName text=", "1-Top-PlayerInfo(Clone)");
			again.Send("click panelBtn");
			again.Send("click Button - Config");
			string setting = again.ShowUntil("ButtonOk", "Setting(Clone)");
			// Music reads 0.3, not the cancelled 0.9.
			Assert.Matches("Slide - Music\\s+Slider value=0.3", setting);
			Assert.Matches("Slide - Audio\\s+Slider value=0.4", setting);
		}
		servers.Stop();
	}

	[Fact]
	public void HelpPausesTheRoomUntilClosed()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "max"))
		{
			Servers.Player me = LogonTests.LogOn(servers, player, "max", p => { });
			player.Send("click EnterGameBtn");
			player.ShowUntil("max", "Battery1/Player");
			player.Send("click BtnAction/BtnHelp");
			// The dearest fish first, the bosses described, the others priced at the room's bet of 0.1.
			Assert.Matches("fish4\\s+value text=\"500\"", player.ShowUntil("fish4", "Help(Clone)"));
			// A tap while help is open must cost nothing.
			player.Send("touch 640 500");
			Thread.Sleep(1000);
			Assert.Equal(0, me.Cost);
			player.Send("click Help(Clone)/closeBtn");
			player.Send("touch 640 500");
			// After help is closed, a tap must reach the server within 3 s.
			for (int i = 0; i < 30 && me.Cost == 0; i++) Thread.Sleep(100);
			Assert.True(me.Cost > 0, "the room stayed paused");
		}
		servers.Stop();
	}

	[Fact]
	public void CustomerServiceOpensAndCloses()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "nia"))
		{
			LogonTests.LogOn(player);
			player.Send("click panelBtn");
			player.Send("click Button - Service");
			Assert.Contains("closeBtn", player.ShowUntil("closeBtn", "CustomerService(Clone)"));
			player.Send("click CustomerService(Clone)/closeBtn");
			Thread.Sleep(500);
			// Closing removes the panel from the layer it opened in.
			Assert.DoesNotContain("CustomerService", player.Show("Panel-Compatible"));
		}
		servers.Stop();
	}

	[Fact]
	public void AnAgentsCodeBindsAndTheShopThenPaysWithoutAskingAndAnUnknownCodeIsRefused()
	{
		ServerSet servers = LogonTests.Servers();
		string error;
		// The agent account is created on the server directly, which gives it an id to type as the
		// code.
		Servers.Player agent = servers.World.Logon("TST", "olga", "pw", out error);
		using (PlayerProcess player = new PlayerProcess(servers, "pete"))
		{
			Servers.Player me = LogonTests.LogOn(servers, player, "pete", p => { });
			player.Send("click Button -  daili");
			player.ShowUntil("angencyOkBtn", "Angency(Clone)");
			// An unknown code goes first, then the agent's id. Two clears empty the input before
			// each code.
			foreach (string code in new[] { "99", agent.UserId.ToString() })
			{
				player.Send("click Info/InputBtn");
				player.ShowUntil("okBtn", "KeyBoardPanel(Clone)");
				for (int i = 0; i < 2; i++) player.Send("click KeyBoardPanel(Clone)/clearBtn");
				foreach (char c in code) player.Send("click NumItem/num" + c);
				player.Send("click KeyBoardPanel(Clone)/okBtn");
				player.Send("click angencyOkBtn");
				if (code == "99") Assert.Contains("errorLabl text=", player.ShowUntil("errorLabl", "Angency(Clone)"));
				Thread.Sleep(1200);
			}
			Assert.Contains("alreadyAngencyBtn", player.ShowUntil("alreadyAngencyBtn", "Angency(Clone)"));
			// The server stores the agent's id as the player's proxy.
			Assert.Equal(agent.UserId.ToString(), me.Proxy);

			player.Send("click Angency(Clone)/closeBtn");
			player.Send("click AddDiamonBtn");
			player.Send("click good_1/button");
			for (int i = 0; i < 50 && servers.Http.Orders.Count == 0; i++) Thread.Sleep(100);
			// Single also requires that the purchase produced exactly one order, named by account
			// and good.
			Assert.Equal("pete:diamond1", Assert.Single(servers.Http.Orders));
		}
		servers.Stop();
	}

	[Fact]
	public void TheVersionCheckShowsMaintenanceAnUpgradeOrANetworkError()
	{
		ServerSet servers = LogonTests.Servers();
		// With maintenance switched on, the client stops at login on the quit panel with the
		// maintenance text.
		servers.Http.Maintenance = true;
		using (PlayerProcess player = new PlayerProcess(servers, "quin"))
			Assert.Contains("Label text=\"" + Word.GET_GAME_CONFIG_VINDICATE + "\"", player.ShowUntil("QuitPanel", "LoginView"));
		servers.Http.Maintenance = false;
		// With an upgrade link set, the version panel's OK opens that link.
		servers.Http.UpgradeLink = "http://127.0.0.1/new.apk";
		using (PlayerProcess player = new PlayerProcess(servers, "quin"))
		{
			player.ShowUntil("BtnOk", "VersionControl");
			player.Send("click BtnOk");
			Assert.True(player.WaitFor("[OpenURL] http://127.0.0.1/new.apk"), "the upgrade link was not opened");
		}
		// With the HTTP server stopped, the same start ends at the network-error text. The other
		// servers stop last.
		servers.Http.Stop();
		using (PlayerProcess player = new PlayerProcess(servers, "quin"))
			Assert.Contains("Label text=\"" + Word.GET_GAME_CONFIG_NET_ERROR + "\"", player.ShowUntil("QuitPanel", "LoginView"));
		servers.Stop();
	}
}

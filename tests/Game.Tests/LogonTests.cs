/*
 * Drives the player as a separate process against in-process servers to check logging on, a saved
 * account logging on by itself, reconnecting after a dropped connection, a server kick, switching
 * accounts and quitting. The two LogOn helpers are also used by other test classes. The first only
 * watches the player's screen. The second also reaches into the server's account table, so a test
 * can change the account before the hall is first shown. Each test starts its own ServerSet and
 * stops it at the end, and each player is disposed by its using block.
 */
using System.IO;
using Servers;
using Xunit;

/// <summary>Logging on both ways, staying connected, changing account and quitting.</summary>
public class LogonTests
{
	/// <summary>The servers on free ports, their clock running rate times as fast (the player's speed must match).</summary>
	public static ServerSet Servers(double rate = 1)
	{
		// Port 0 for each of the four servers lets the system pick free ones, and PlayerProcess
		// reads the chosen ports back from the set.
		ServerSet servers = new ServerSet("127.0.0.1", 0, 0, 0, 0);
		servers.World.ClockRate = rate;
		return servers.Start();
	}

	/// <summary>Logs on with the login button and waits for the hall.</summary>
	public static string LogOn(PlayerProcess player)
	{
		// ShowUntil returns the last screen it saw on timeout instead of failing, so neither LogOn
		// asserts anything; a caller that needs the hall checks the returned text.
		player.ShowUntil("BtnWeChatLogin", "LoginView");
		player.Send("click BtnWeChatLogin");
		return player.ShowUntil("userName text=", "1-Top-PlayerInfo(Clone)");
	}

	/// <summary>Logs on to the hall with the account set up first, as the server keeps it.</summary>
	public static Servers.Player LogOn(ServerSet servers, PlayerProcess player, string user, System.Action<Servers.Player> setUp)
	{
		player.ShowUntil("BtnWeChatLogin", "LoginView");
		player.Send("click BtnWeChatLogin");
		// The server keys accounts as "TST" plus the user name, for example "TSTerin". The loop
		// polls every 100 ms for up to 200 tries (20 s); if the account never appears, the lookup
		// below throws KeyNotFoundException.
		for (int i = 0; i < 200 && !servers.World.Accounts.ContainsKey("TST" + user); i++) System.Threading.Thread.Sleep(100);
		Servers.Player me = servers.World.Accounts["TST" + user];
		// setUp runs after the server has created the account but before the wait for the hall, so
		// its changes are in place before the hall is awaited.
		setUp(me);
		player.ShowUntil("userName text=", "1-Top-PlayerInfo(Clone)");
		return me;
	}

	[Fact]
	public void ASavedAccountLogsOnByItselfAndAWrongPasswordIsRefused()
	{
		ServerSet servers = Servers();
		string data;
		using (PlayerProcess first = new PlayerProcess(servers, "erin"))
		{
			Assert.Contains("userName text=\"erin\"", LogOn(first));
			// The data directory keeps the logged-on account. The next two processes get no user
			// name and reuse it, so they can only log on from what was saved there.
			data = first.DataDir;
			first.Send("quit");
			Assert.True(first.Exited(10));
		}
		using (PlayerProcess again = new PlayerProcess(servers, null, data))
			Assert.Contains("userName text=\"erin\"", again.ShowUntil("userName text=", "1-Top-PlayerInfo(Clone)"));

		// Changing the server-side password makes the saved credentials stale, so the third start
		// must fall back to the login view with the failure notice.
		servers.World.Accounts["TSTerin"].Password = "changed";
		using (PlayerProcess refused = new PlayerProcess(servers, null, data))
		{
			string login = refused.ShowUntil("Notice", "LoginView");
			Assert.Contains("Label text=\"" + Word.LOGIN_FAIL_TIP + "\"", login);
			Assert.Contains("BtnWeChatLogin", login);
			// The refused player must be in scene 0, the scene the login view is shown in.
			Assert.Contains("[scene 0]", refused.Show());
		}
		servers.Stop();
	}

	[Fact]
	public void ADroppedConnectionLogsOnAgainBackToTheSeatAndAKickEndsTheSession()
	{
		ServerSet servers = Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "frank"))
		{
			LogOn(player);
			player.Send("click EnterGameBtn");
			Assert.Contains("Name text=\"[FFFFFF]frank[-]\"", player.ShowUntil("frank", "Battery1/Player"));
			// LoginId is read before the drop so that a new server-side logon shows up as an
			// increase.
			int logons = servers.World.Accounts["TSTfrank"].LoginId;
			servers.Command("drop");
			// Waits up to 30 s for the seat to show scene 2 again, then up to 15 s (30 tries of
			// 500 ms) for the server to put the account back in a room.
			string seat = player.ShowUntil("[scene 2]", "Battery1/Player", 30);
			for (int i = 0; i < 30 && servers.World.Accounts["TSTfrank"].Room == null; i++) System.Threading.Thread.Sleep(500);
			Assert.True(servers.World.Accounts["TSTfrank"].LoginId > logons, "no new logon after the drop");
			Assert.NotNull(servers.World.Accounts["TSTfrank"].Room);
			Assert.Contains("frank", player.ShowUntil("frank", "Battery1/Player"));

			// The pushed message must bring up the confirm panel with the kick text, and its OK
			// must end the process within 10 s.
			servers.Command("push {\"op\":10}");
			Assert.Contains(Word.KICK, player.ShowUntil(Word.KICK, "ConfirmPanel(Clone)"));
			player.Send("click OkButton");
			Assert.True(player.Exited(10));
		}
		servers.Stop();
	}

	[Fact]
	public void ChangingAccountReturnsToLoginAndLogsOnAsTheOther()
	{
		ServerSet servers = Servers(4);
		// Given two comma-separated names, the player logs on as the first and, after changing
		// account, as the second.
		using (PlayerProcess player = new PlayerProcess(servers, "gina,hank"))
		{
			// The speed command matches the player's clock to the servers' rate of 4, as the
			// Servers helper requires.
			player.Send("speed 4");
			Assert.Contains("gina", LogOn(player));
			player.Send("click panelBtn");
			player.Send("click Button - Config");
			player.Send("click ButtonChangeAccount");
			Assert.Contains("[scene 0]", player.ShowUntil("BtnWeChatLogin", "LoginView"));
			player.Send("click BtnWeChatLogin");
			Assert.Contains("userName text=\"hank\"", player.ShowUntil("hank", "1-Top-PlayerInfo(Clone)"));
			// Past the speed check's window (pings 8 s apart, three short ones in a row): one Main
			// drives the frames, and the hall's panels are built once.
			System.Threading.Thread.Sleep(12000);
			string hall = player.Show();
			Assert.DoesNotContain("OnSpeedHackDetected", player.Output);
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(hall, @"1-Top-Base\(Clone\)"));
			player.Send("key Escape");
			player.ShowUntil("Button - Apply", "NoticeConfirm(Clone)");
			player.Send("click NoticeConfirm(Clone)/Button - Apply");
			Assert.True(player.Exited(10));
		}
		servers.Stop();
	}

	[Fact]
	public void QuittingFromTheHallAsksFirstThenEndsThePlayer()
	{
		ServerSet servers = Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "ivan"))
		{
			LogOn(player);
			player.Send("click panelBtn");
			player.Send("click Button - Exit");
			Assert.Contains("NoticeConfirm", player.ShowUntil("NoticeConfirm", "Panel-Compatible"));
			player.Send("click Button - Apply");
			Assert.True(player.Exited(10));
			// The test expects the player's printed output to include this line once it has left.
			Assert.Contains("hunter leave", player.Output);
		}
		servers.Stop();
	}
}

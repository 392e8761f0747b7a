/*
 * Drives a player process from the login screen into the hall, then checks that the hall shows the
 * account's name, UID and money as the world server holds them.
 */
using Servers;
using Xunit;

/// <summary>The start, as a player runs it: the login screen, then the hall.</summary>
public class StartTests
{
	[Fact]
	public void TheLoginButtonLogsOnAndTheHallShowsThePlayer()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "alice"))
		{
			Assert.Contains("BtnWeChatLogin", player.ShowUntil("BtnWeChatLogin", "LoginView"));
			player.Send("click BtnWeChatLogin");
			string hall = player.ShowUntil("userName text=\"alice\"", "1-Top-PlayerInfo(Clone)");
			Assert.Contains("[scene 1]", hall);
			Assert.Contains("userName text=\"alice\"", hall);
			// The world keys the account by the name with a TST prefix.
			Servers.Player p = servers.World.Accounts["TSTalice"];
			Assert.Contains("uidLbl text=\"(UID " + p.UserId + ")\"", hall);
			// F2 gives two decimals, so 10000 shows as "10000.00".
			Assert.Contains("moeny text=\"" + p.Money.ToString("F2") + "\"", hall);
		}
		servers.Stop();
	}
}

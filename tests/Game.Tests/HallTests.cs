/*
 * Logs clients into the hall and checks how each way into a fishing room ends: quick start,
 * tapping the centred stake, a stake the balance cannot cover, and a refusal when every seat is
 * taken. Money and room state are read straight from the server's accounts.
 */
using System.Linq;
using System.Threading;
using Servers;
using Xunit;

/// <summary>The hall and the ways into a fishing room.</summary>
public class HallTests
{
	static void WaitInRoom(Servers.Player p)
	{
		// Waits up to 40 x 250 ms for the server to seat the player.
		for (int i = 0; i < 40 && p.Room == null; i++) Thread.Sleep(250);
	}

	[Fact]
	public void QuickStartSeatsThePlayerAtTheStakeTheirMoneyAffords()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess player = new PlayerProcess(servers, "kate"))
		{
			string hall = LogonTests.LogOn(player);
			Servers.Player me = servers.World.Accounts["TSTkate"];
			Assert.Contains("moeny text=\"" + me.Money.ToString("F2") + "\"", hall);
			Assert.Contains("diamon text=\"" + me.Diamonds + "\"", hall);
			player.Send("click EnterGameBtn");
			string seat = player.ShowUntil("kate", "Battery1/Player");
			Assert.Contains("[scene 2]", seat);
			Assert.Contains("money text=\"" + me.Money.ToString("F2") + "\"", seat);
			// Quick start at the starting balance lands in a room with a bet of 0.1.
			Assert.Equal(0.1, me.Room.BetX);
		}
		servers.Stop();
	}

	[Fact]
	public void TappingTheCentredStakeEntersItsRoomAndAStakeAboveTheMoneyAsksForARecharge()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess rich = new PlayerProcess(servers, "liam"))
		{
			LogonTests.LogOn(rich);
			Assert.Contains("10 @640,360", rich.ShowUntil("10 @640,360", "objScenes"));
			rich.Send("touch 640 360");
			WaitInRoom(servers.World.Accounts["TSTliam"]);
			// The stake of 10 gives a bet of 1.0. Across these tests the bet is a tenth of the
			// stake.
			Assert.Equal(1.0, servers.World.Accounts["TSTliam"].Room.BetX);
		}
		using (PlayerProcess poor = new PlayerProcess(servers, "mia"))
		{
			poor.ShowUntil("BtnWeChatLogin", "LoginView");
			poor.Send("click BtnWeChatLogin");
			for (int i = 0; i < 40 && !servers.World.Accounts.ContainsKey("TSTmia"); i++) Thread.Sleep(100);
			// The balance is cut to 5 as soon as the account exists, and the hall then centres the
			// stake of 1.
			servers.World.Accounts["TSTmia"].Money = 5;
			Assert.Contains("1 @640,360", poor.ShowUntil("1 @640,360", "objScenes"));
			// A tap right of centre brings the next stake, 10, to the middle.
			poor.Send("touch 1050 360");
			Assert.Contains("10 @640,360", poor.ShowUntil("10 @640,360", "objScenes"));
			poor.Send("touch 640 360");
			Assert.Contains(Word.RECHARGE_NOTICE_FOR_FORMAL, poor.ShowUntil(Word.RECHARGE_NOTICE_FOR_FORMAL, "NoticeTimed(Clone)"));
			Assert.Null(servers.World.Accounts["TSTmia"].Room);
		}
		servers.Stop();
	}

	[Fact]
	public void ARefusedEntryShowsWhyAndStaysInTheHall()
	{
		ServerSet servers = LogonTests.Servers();
		// Fills every seat of the group-0 rooms. Ids of 90000 + room id x 10 + seat stay distinct;
		// for example, room 3 seat 2 gives 90032.
		foreach (Room room in servers.World.Rooms.Values.Where(r => r.GroupId == 0))
			for (int s = 0; s < 4; s++) room.Seats[s] = new Servers.Player { UserId = 90000 + room.Id * 10 + s, Nick = "x" };
		using (PlayerProcess player = new PlayerProcess(servers, "noah"))
		{
			LogonTests.LogOn(player);
			player.Send("click EnterGameBtn");
			// Every seat is taken, so quick start is refused with the seat message and the client
			// stays in scene 1.
			string hall = player.ShowUntil(Word.SEATNOTEMPTY, "NoticeTimed(Clone)");
			Assert.Contains(Word.SEATNOTEMPTY, hall);
			Assert.Contains("[scene 1]", hall);
			// The same message again, once the first has gone, is skipped (a window closed re-arms the hall's entry).
			for (int i = 0; i < 30 && player.Show("Panel-Curtain").Contains("NoticeTimed(Clone)"); i++) Thread.Sleep(200);
			player.Send("click Button - shopping");
			player.Send("click Btn_Exit");
			player.Send("click EnterGameBtn");
			Thread.Sleep(1000);
			// The hall's announcements still come after that plain message.
			servers.Command("push {\"op\":1304,\"type\":2,\"msg\":\"维护通知\"}");
			Assert.Contains("【公告】[-]\\n[FFFFFF]维护通知\"", player.ShowUntil("维护通知", "NoticeTimed(Clone)"));
		}
		servers.Stop();
	}
}

using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Servers;
using Xunit;

/// <summary>Private rooms: opened for diamonds, joined by code, ended on time with a record kept.</summary>
public class PrivateRoomTests
{
	/// <summary>Opens the hall's private-room panel.</summary>
	static void OpenPanel(PlayerProcess player)
	{
		player.Send("click PrivateRoomBtn");
		player.ShowUntil("CreateRoom", "PrivateRoomPanel(Clone)/EnterGame");
	}

	/// <summary>Opens a room with the create panel's choices: the wheels' items tapped first.</summary>
	static void Create(PlayerProcess player, params string[] items)
	{
		player.Send("click EnterGame/CreateRoom");
		player.ShowUntil("okButton", "PrivateRoomPanel(Clone)/CreateRoom");
		foreach (string item in items) player.Send("click " + item);
		player.Send("click content/okButton");
		player.ShowUntil("CreateBtn", "SurePanel");
		player.Send("click SurePanel/CreateBtn");
	}

	/// <summary>Opens the room-code keypad with its enter button, types a room code and confirms it.</summary>
	public static void Join(PlayerProcess player, string code, string enter = "EnterGame/EnterRoom")
	{
		player.Send("click " + enter);
		player.ShowUntil("okBtn", "RoomNumerBoard(Clone)");
		foreach (char c in code) player.Send("click NumItem/num" + c);
		player.Send("click rightPanel/okBtn");
	}

	[Fact]
	public void ARoomOpenedAndJoinedByCodeEndsOnTimeWithWhatEachWonThereInItsRecord()
	{
		// Both clocks twice as fast: the shortest room, a minute, lasts 30 s.
		ServerSet servers = LogonTests.Servers(2);
		using (PlayerProcess host = new PlayerProcess(servers, "gus"))
		using (PlayerProcess guest = new PlayerProcess(servers, "hana"))
		{
			host.Send("speed 2");
			guest.Send("speed 2");
			Servers.Player owner = LogonTests.LogOn(servers, host, "gus", p => { });
			Servers.Player joiner = LogonTests.LogOn(servers, guest, "hana", p => { });
			OpenPanel(host);
			OpenPanel(guest);
			// The bet's third item: 10.
			Create(host, "gameMutilplyContemt/UIGrid/warpContent/item2");
			for (int i = 0; i < 50 && owner.Room == null; i++) Thread.Sleep(100);
			Assert.Equal(1, owner.Room.GameId);
			Assert.Equal(99, owner.Diamonds);
			Room room = owner.Room;
			Join(guest, room.Code);
			for (int i = 0; i < 100 && joiner.Room == null; i++) Thread.Sleep(100);
			Assert.Same(room, joiner.Room);
			Assert.Contains("roomInfo text=\"房间号:" + room.Code + "\"", host.ShowUntil("timerInfo", "privateRoomInfo"));
			servers.World.KillChance = 0;
			guest.ShowUntil("hana", "Battery");
			guest.Send("touch 640 500");
			for (int i = 0; i < 50 && joiner.Cost == 0; i++) Thread.Sleep(100);

			// The guest leaves early and wins in a public room before this one ends: not part of its record.
			guest.Send("click BtnAction/BtnBack");
			guest.ShowUntil("Button - Apply", "NoticeConfirm(Clone)");
			guest.Send("click NoticeConfirm(Clone)/Button - Apply");
			guest.ShowUntil("BackHallBtn", "1-Top-Base(Clone)");
			// The room is listed with no fee.
			Assert.Contains("serviceCharge text=\"无\"", guest.ShowUntil("serviceCharge", "PrivateRoomPanel(Clone)"));
			guest.Send("click BackHallBtn");
			guest.ShowUntil("EnterGameBtn");
			guest.Send("click EnterGameBtn");
			servers.World.KillChance = 100;
			for (int i = 0; i < 40 && joiner.Earn == 0; i++)
			{
				Match fish = Regex.Match(guest.Show("Flock"), @"Fish_\d+\(Clone\) @(\d+),(\d+)");
				if (fish.Success) guest.Send("touch " + fish.Groups[1].Value + " " + fish.Groups[2].Value);
				Thread.Sleep(300);
			}
			servers.World.KillChance = 0;
			Assert.True(joiner.Earn > 0, "no win in the public room");
			Assert.True(servers.World.Rooms.ContainsKey(room.Id), "the private room ended first");

			string record = host.ShowUntil("loseProfiyVluae", "GameRecord(Clone)", 40);
			Assert.Contains("name text=\"gus\"", record);
			Assert.Contains("name text=\"hana\"", record);
			Assert.Contains("loseProfiyVluae text=\"-10\"", record);
			host.Send("click backHallBtn");
			host.ShowUntil("GameRecordBtn", "1-Top-Base(Clone)");
			host.Send("click GameRecordBtn");
			Assert.Contains("name text=\"gus\"", host.ShowUntil("room_" + room.Id, "QueryGameRecord(Clone)"));
			guest.Send("click BtnAction/BtnBack");
			guest.ShowUntil("Button - Apply", "NoticeConfirm(Clone)");
			guest.Send("click NoticeConfirm(Clone)/Button - Apply");
			guest.ShowUntil("PrivateRoomBtn", "1-Top-Base(Clone)");
			OpenPanel(guest);
			guest.Send("click GameRecordBtn");
			Assert.Contains("profiy text=\"[317BAC]-10[-]\"", guest.ShowUntil("room_" + room.Id, "QueryGameRecord(Clone)"));
		}
		servers.Stop();
	}

	[Fact]
	public void AWrongCodeTooFewDiamondsAndTooLittleMoneyAreRefused()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess host = new PlayerProcess(servers, "ian"))
		using (PlayerProcess guest = new PlayerProcess(servers, "jo"))
		{
			Servers.Player owner = LogonTests.LogOn(servers, host, "ian", p => { });
			Servers.Player poor = LogonTests.LogOn(servers, guest, "jo", p => { p.Money = 50; p.Diamonds = 0; });
			OpenPanel(host);
			// The minimum carry's second item: 100 at the first bet.
			Create(host, "minMoneyContent/UIGrid/warpContent/item1");
			for (int i = 0; i < 50 && owner.Room == null; i++) Thread.Sleep(100);
			Assert.Equal(100, owner.Room.MinLimit);

			OpenPanel(guest);
			// Five digits are refused: the keypad stays open with them, and a sixth sends the code.
			Join(guest, "00000");
			Assert.Contains("value4 text=\"0\"", guest.ShowUntil("okBtn", "RoomNumerBoard(Clone)"));
			guest.Send("click NumItem/num0");
			guest.Send("click rightPanel/okBtn");
			Assert.Contains("该房间不存在", guest.ShowUntil("该房间不存在", "Panel-Compatible"));
			// A notice showing keeps the next one back: it lasts 3 s.
			Thread.Sleep(3500);
			Join(guest, owner.Room.Code);
			Assert.Contains("您的金币低于房间带入下限", guest.ShowUntil("您的金币低于房间带入下限", "Panel-Compatible"));
			Assert.Null(poor.Room);
			Thread.Sleep(3500);
			Create(guest);
			Assert.Contains("您的钻石不足", guest.ShowUntil("您的钻石不足", "Panel-Compatible"));
		}
		servers.Stop();
	}
}

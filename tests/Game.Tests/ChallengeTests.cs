/*
 * Drives two game clients through the gold-coin challenge and checks the server's room state
 * against each screen. OpenChallenge reaches the entry buttons and Keys types on the room keypad.
 * The first test plays a whole round, from creating a room to the payout. The second checks the
 * refusals for a low balance and for an unknown code.
 */
using System.Linq;
using System.Threading;
using Servers;
using Xunit;

/// <summary>The gold-coin challenge: two players meet by a room code, one sets a bounty, the other guesses it.</summary>
public class ChallengeTests
{
	/// <summary>Opens the challenge's entry buttons from the hall.</summary>
	static void OpenChallenge(PlayerProcess player)
	{
		player.Send("click ExciteGameBtn");
		player.ShowUntil("GameButton", "ExcitGameHall(Clone)");
		player.Send("click OfferGoldCoinGame/GameButton");
	}

	/// <summary>Types on the challenge room's keypad and confirms.</summary>
	static void Keys(PlayerProcess player, string digits)
	{
		// Each digit character names its key, so "500" presses num5, num0, num0.
		foreach (char c in digits) player.Send("click NumKeyBoard/NumItem/num" + c);
		player.Send("click NumKeyBoard/okBtn");
	}

	[Fact]
	public void TwoPlayersMeetByCodeAndTheGuesserWinsTheBountyLessTheTax()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess setter = new PlayerProcess(servers, "sam"))
		using (PlayerProcess guesser = new PlayerProcess(servers, "tia"))
		{
			Servers.Player s = LogonTests.LogOn(servers, setter, "sam", p => { });
			Servers.Player g = LogonTests.LogOn(servers, guesser, "tia", p => { });
			OpenChallenge(setter);
			// A second tap straight after the first asks for no second room.
			setter.Send("click OfferGoldCoinGame/enter/CreateRoom");
			setter.Send("click OfferGoldCoinGame/enter/CreateRoom");
			// Polls for up to 50 x 100 ms until the server has given the setter a room.
			for (int i = 0; i < 50 && s.Room == null; i++) Thread.Sleep(100);
			Assert.Contains("roomNum text=\"" + s.Room.Code + "\"", setter.ShowUntil("[scene 4]", "RoomInfo"));
			// Exactly one room owned by the setter shows that the double tap above created no
			// second room.
			Assert.Single(servers.World.Rooms.Values.Where(r => r.OwnerId == s.UserId));

			OpenChallenge(guesser);
			PrivateRoomTests.Join(guesser, s.Room.Code, "OfferGoldCoinGame/enter/EnterRoom");
			for (int i = 0; i < 50 && g.Room == null; i++) Thread.Sleep(100);
			Assert.Same(s.Room, g.Room);

			setter.ShowUntil("assignTopic", "ChooseTopicStep");
			setter.Send("click assignTopic");
			guesser.ShowUntil("requestTopic", "ChooseTopicStep");
			guesser.Send("click requestTopic");
			// Waits for the server to record the guesser role. The pause after it gives the keypad
			// time to appear before typing.
			for (int i = 0; i < 50 && s.Room.Guesser == null; i++) Thread.Sleep(100);
			Thread.Sleep(500);
			Keys(setter, "500");
			for (int i = 0; i < 50 && s.Room.Bounty == 0; i++) Thread.Sleep(100);
			Assert.Equal(500, s.Room.Bounty);

			Thread.Sleep(500);
			// A guess of 300 is below the bounty of 500, so the guesser is shown a tip with a
			// retry button rather than a win.
			Keys(guesser, "300");
			Assert.Contains("太小了", guesser.ShowUntil("太小了", "TipsConfirm"));
			guesser.Send("click TipsConfirm/reRequestBtn");
			Thread.Sleep(500);
			Keys(guesser, "500");
			Assert.Contains("回答正确", guesser.ShowUntil("回答正确", "TipsConfirm"));
			Assert.Contains("回答正确", setter.ShowUntil("回答正确", "TipsConfirm"));
			// The setter pays the bounty, 10000 - 500 = 9500. The guesser receives it less 25, so
			// 10000 + 500 - 25 = 10475.
			Assert.Equal(10000 - 500, s.Money);
			Assert.Equal(10000 + 500 - 25, g.Money);
			// Each screen shows both balances after the round.
			string mine = setter.ShowUntil("9,500", "PlayerInfo/player1"), theirs = setter.Show("PlayerInfo/player2");
			Assert.Contains("value text=\"9,500\"", mine);
			Assert.Contains("value text=\"10,475\"", theirs);
			Assert.Contains("value text=\"10,475\"", guesser.ShowUntil("10,475", "PlayerInfo/player1"));
			Assert.Contains("value text=\"9,500\"", guesser.Show("PlayerInfo/player2"));
		}
		servers.Stop();
	}

	[Fact]
	public void TooLittleMoneyAndAWrongCodeAreRefused()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess poor = new PlayerProcess(servers, "uma"))
		using (PlayerProcess player = new PlayerProcess(servers, "vic"))
		{
			// The setup lambda leaves 5000 coins, which is below the 6,000 named in the refusal.
			LogonTests.LogOn(servers, poor, "uma", p => p.Money = 5000);
			OpenChallenge(poor);
			Assert.Contains("您的金币不足6,000", poor.ShowUntil("您的金币不足", "ConfirmPanel(Clone)"));

			LogonTests.LogOn(servers, player, "vic", p => { });
			OpenChallenge(player);
			// Joining with code 000000 is expected to be refused as a room that does not exist.
			PrivateRoomTests.Join(player, "000000", "OfferGoldCoinGame/enter/EnterRoom");
			Assert.Contains("该房间不存在", player.ShowUntil("该房间不存在", "Panel-Compatible"));
		}
		servers.Stop();
	}
}

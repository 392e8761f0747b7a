/*
 * Walks one client through setting a gift password, then giving gold to a second player. It checks
 * the server balances and both screens. Keys is the shared keypad routine. The SMS verification
 * code is read from the texts that the test's HTTP server collected.
 */
using System.Linq;
using System.Threading;
using Servers;
using Xunit;

/// <summary>Giving props to another player: the gift password with its SMS code, the receiver by UID, the gift.</summary>
public class DonateTests
{
	/// <summary>Types digits on the hall keypad into the input the button opens (clearing what it holds first).</summary>
	static void Keys(PlayerProcess player, string input, string digits, int clear = 0)
	{
		// Opens the keypad for that input and waits for its OK button. clear presses the clear key
		// that many times before the digits go in, and the closing pause gives the value time to
		// land.
		player.Send("click " + input);
		player.ShowUntil("okBtn", "KeyBoardPanel(Clone)");
		for (int i = 0; i < clear; i++) player.Send("click KeyBoardPanel(Clone)/clearBtn");
		foreach (char c in digits) player.Send("click KeyBoardPanel(Clone)/NumItem/num" + c);
		player.Send("click KeyBoardPanel(Clone)/okBtn");
		Thread.Sleep(300);
	}

	[Fact]
	public void AGiftWithThePasswordMovesGoldToTheReceiverAndAWrongPasswordOrUidIsRefused()
	{
		ServerSet servers = LogonTests.Servers();
		using (PlayerProcess giver = new PlayerProcess(servers, "gia"))
		using (PlayerProcess receiver = new PlayerProcess(servers, "hal"))
		{
			Servers.Player from = LogonTests.LogOn(servers, giver, "gia", p => { });
			Servers.Player to = LogonTests.LogOn(servers, receiver, "hal", p => { });
			giver.Send("click ButtonProp");
			Assert.Contains("PropGoodNum text=\"x10000\"", giver.ShowUntil("PropGoodNum", "DonateSystem(Clone)"));
			giver.Send("click DonateBtn");
			Keys(giver, "passwordInputBtn", "123456");
			Keys(giver, "rePasswordInputBtn", "123456");
			Keys(giver, "phoneNumInputBtn", "13800138000");
			giver.Send("click AskVerificationCodeBtn");
			for (int i = 0; i < 50 && servers.Http.Texts.Count == 0; i++) Thread.Sleep(100);
			// Single requires exactly one text. The code is taken as the field after the first
			// colon.
			string code = servers.Http.Texts.Single().Split(':')[1];
			Keys(giver, "verificationInputBtn", code);
			giver.Send("click SetPasswordPanel/OkButton");
			Assert.Contains("设置赠送密码成功", giver.ShowUntil("设置赠送密码成功", "ConfirmPanel(Clone)"));
			Assert.Equal("13800138000", from.Phone);
			giver.Send("click ConfirmPanel(Clone)/OkButton");
			giver.ShowUntil("donateOkBtn", "DonateInfo");

			// An id with no player behind it leaves the warning shown.
			Keys(giver, "donateUserInputBtn", "99999");
			Assert.Contains("warningTip", giver.ShowUntil("warningTip", "donateUserId"));
			// Eight clears wipe the rejected id before the receiver's real id is typed.
			Keys(giver, "donateUserInputBtn", to.UserId.ToString(), 8);
			Assert.Contains("玩家昵称:hal", giver.ShowUntil("玩家昵称:hal", "donateUserId"));
			// The count never empties: cleared it reads 1, so 100 is typed as 1 and two zeros.
			Keys(giver, "donateNumBtn", "00", 8);
			// This differs from the password set above, so the first gift is refused.
			Keys(giver, "donatePasswordBtn", "654321");
			giver.Send("click donateOkBtn");
			Assert.Contains("赠送密码错误", giver.ShowUntil("赠送密码错误", "ConfirmPanel(Clone)"));
			giver.Send("click ConfirmPanel(Clone)/OkButton");
			Keys(giver, "donatePasswordBtn", "123456", 8);
			giver.Send("click donateOkBtn");
			giver.ShowUntil("是否赠送", "ConfirmPanel(Clone)");
			giver.Send("click ConfirmPanel(Clone)/OkButton");
			// Polls until the receiver's balance moves off its 10000 start.
			for (int i = 0; i < 50 && to.Money == 10000; i++) Thread.Sleep(100);
			Assert.Equal(10100, to.Money);
			// The gift costs the fee the panel announces besides it.
			Assert.Contains("每次赠送会消耗5金币", giver.Show("DonateSystem(Clone)"));
			// The gift of 100 plus the 5 fee gives 10000 - 100 - 5 = 9895, which the top bar shows
			// with two decimals.
			Assert.Equal(10000 - 100 - 5, from.Money);
			Assert.Contains("moeny text=\"9895.00\"", giver.ShowUntil("9895.00", "1-Top-PlayerInfo(Clone)"));

			receiver.Send("click ButtonProp");
			// The receiver's prop count reads the new balance, x10100.
			Assert.Contains("PropGoodNum text=\"x10100\"", receiver.ShowUntil("x10100", "DonateSystem(Clone)"));
		}
		servers.Stop();
	}
}

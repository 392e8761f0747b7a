/*
 * Checks client-side models and controls directly, with no servers: fish held until the timer
 * reaches their spawn time, award bills, invest paging, the tournament hall lists and hit-detail
 * pages. The constructor resets the model and control registries before each test. The "statics"
 * collection keeps these tests from running alongside others that use the same static registries.
 * Controls pass through Control so that their finalizers do not touch a later test's registry.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;

/// <summary>The rules the room, invest and tournament models hold.</summary>
[Collection("statics")]
public class ModelTests
{
	public ModelTests()
	{
		// xUnit makes a new instance for each test, so this reset runs before every test, and
		// models created afterwards register in the fresh registry.
		ModelMgr.Init();
		ControlMgr.Init();
	}

	/// <summary>A control this test makes: the next test resets the registry, and the control's
	/// finalizer would then unregister it from a registry that no longer holds it.</summary>
	static T Control<T>(T control) where T : ControlBase
	{
		System.GC.SuppressFinalize(control);
		return control;
	}

	/// <summary>
	/// Builds one pushed fish: st is its spawn time, type picks its cost from the table given to
	/// InitFishData, and sid becomes the serialId the assertions read.
	/// </summary>
	static Hashtable Fish(long st, int type, uint sid)
	{
		return new Hashtable { { "ST", st }, { "TID", type }, { "SID", sid }, { "TTL", 20000 }, { "LF", 10000 },
			{ "CV3D", new ArrayList { new ArrayList { 0, 100, 0 }, new ArrayList { 1280, 600, 0 } } } };
	}

	[Fact]
	public void PushedFishWaitInSpawnOrderUntilTheClockReachesThem()
	{
		FishModel fishModel = new FishModel();
		new PlayerModel().PostInit();
		TimerCtrl timer = Control(new TimerCtrl());
		FishCtrl fishCtrl = Control(new FishCtrl());
		timer.PostInit();
		fishCtrl.PostInit();
		fishModel.ClearFishsInQueue();
		fishModel.InitFishData(new ArrayList { new Hashtable { { "ID", 0 }, { "Name", "a" }, { "Cost", 2 } }, new Hashtable { { "ID", 1 }, { "Name", "b" }, { "Cost", 5 } } });

		// The fish are pushed out of order, with spawn times 300, 100 and 200. At clock 150 only
		// the fish with spawn time 100 is due (serial 1, type 1, so cost 5). At 300 the other two
		// follow in spawn order: serial 2, then serial 3.
		fishCtrl.AddFish(new Hashtable { { "fishs", new ArrayList { Fish(300, 0, 3), Fish(100, 1, 1), Fish(200, 0, 2) } } }, false);
		Assert.Equal(3, FishModel.dbgNumOfLists);
		timer.ProcessEvent(Evt.TIMER_UPDATE, 150L);
		List<Fish> due = fishCtrl.GetActiveFishs();
		Assert.Equal(new uint[] { 1 }, due.ConvertAll(f => f.serialId));
		Assert.Equal(5f, due[0].cost);
		timer.ProcessEvent(Evt.TIMER_UPDATE, 300L);
		Assert.Equal(new uint[] { 2, 3 }, fishCtrl.GetActiveFishs().ConvertAll(f => f.serialId));
		Assert.Equal(0, FishModel.dbgNumOfFishs);
	}

	[Fact]
	public void AwardBillsAreNewestFirstAndTheWinnerStartsAtATopThreeBill()
	{
		RewardModel model = new RewardModel();
		ArrayList bills = new ArrayList
		{
			new Hashtable { { "Time", 10 }, { "UserName", "old" }, { "Rank", 2 }, { "Money", 500 }, { "PhotoUrl", "" } },
			new Hashtable { { "Time", 30 }, { "UserName", "new" }, { "Rank", 5 }, { "Money", 900 }, { "PhotoUrl", "" } },
			new Hashtable { { "Time", 20 }, { "UserName", "mid" }, { "Rank", 1 }, { "Money", 100 }, { "PhotoUrl", "" } },
		};
		// Times 10, 30 and 20 give the order new, mid, old. The current bill is "mid" because
		// "new" has rank 5, and the newest bill ranked 1 to 3 is "mid". Passing null afterwards
		// clears both.
		model.SetAwardBill(new Hashtable { { "Bill", bills } });
		Assert.Equal(new[] { "new", "mid", "old" }, model.BulletBill.ConvertAll(b => b.name));
		Assert.Equal("mid", model.CurAwardBillInfo.name);
		model.SetAwardBill(null);
		Assert.Empty(model.BulletBill);
		Assert.Null(model.CurAwardBillInfo);
	}

	[Fact]
	public void InvestListsPageByFiveFromPageOne()
	{
		// At five per page, 12 entries make 3 pages (5, 5, 2). On page 1 the previous page stays
		// at 1, and on the last page the next page stays at 3, so neither runs past the ends; an
		// empty list has 0 pages.
		BuyHistory history = new BuyHistory { Count = 12, currPageNum = 1 };
		Assert.Equal(3, history.pageAmount);
		Assert.Equal(1, history.prevPageNum);
		Assert.Equal(2, history.nextPageNum);
		history.currPageNum = 3;
		Assert.Equal(3, history.nextPageNum);
		Assert.Equal(0, new HuntedList().pageAmount);
	}

	[Fact]
	public void TheTournamentHallListsFullMatchesApartAndDropsTimedOnesThatHaveBegun()
	{
		TournamentModel model = new TournamentModel();
		PlayerModel player = new PlayerModel();
		player.PostInit();
		player.UserId = 7;
		TimerCtrl timer = Control(new TimerCtrl());
		TournamentCtrl ctrl = Control(new TournamentCtrl());
		timer.PostInit();
		ctrl.PostInit();
		// The clock is set so that, going by the assertions below, a start time of 500 has passed
		// and 2000 has not.
		timer.ProcessEvent(Evt.TIMER_UPDATE, 1000L * 1000000000L);
		Hashtable Match(int id, int type, int start, params int[] users)
		{
			return new Hashtable { { "mtype", type }, { "partyfee", 100 }, { "bonus", 1000 }, { "id", id }, { "running", 0 }, { "n", 2 },
				{ "users", new ArrayList(users) }, { "starttime", start } };
		}
		// Type 0 matches go into match2List sorted by id (3, 5). Id 5 is marked in game because
		// its user list holds 7, the UserId set above. Of the type 1 matches, only id 4, not yet
		// started, stays, and it is named with TOURNAMENT_NAME1 and index 1.
		ctrl.GetMatchInfo(new Hashtable { { "matchInfo", new ArrayList { Match(5, 0, 0, 7), Match(3, 0, 0), Match(4, 1, 2000), Match(6, 1, 500) } } });
		Assert.Equal(new uint[] { 3, 5 }, model.match2List.ConvertAll(m => m.serverId));
		Assert.True(model.match2List[1].inGame);
		Assert.Equal(new uint[] { 4 }, model.match1List.ConvertAll(m => m.serverId));
		Assert.Equal(string.Format(Word.TOURNAMENT_NAME1, 1), model.match1List[0].name);
		// A message without matchInfo empties the list.
		ctrl.GetMatchInfo(new Hashtable());
		Assert.Empty(model.match1List);
	}

	[Fact]
	public void HitDetailPagesAreKeptPerFish()
	{
		InvestHitDetailModel model = new InvestHitDetailModel();
		Assert.False(model.CheckHitDetail(7, 1));
		// Fish 7 gets two pages out of two, after which page 1 of fish 7 is known. Checking fish
		// 8, which has no pages, also leaves GetHitDetail returning null.
		model.SetHitDetail(7, 3, 1.5f, 1, 2, new List<HitDetail> { new HitDetail(1, "a", 101, 1.5f, 10, 9000, 1) });
		model.SetHitDetail(7, 3, 1.5f, 2, 2, new List<HitDetail>());
		Assert.True(model.CheckHitDetail(7, 1));
		Assert.Equal("a", model.GetHitDetail()[0].shooter);
		Assert.False(model.CheckHitDetail(8, 1));
		Assert.Null(model.GetHitDetail());
	}
}

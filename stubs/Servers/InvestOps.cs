// Stand-in for the game server's fish market (invest): a player buys fish of each type at a room
// group's bet (481; 483 proposes counts for a sum); the house's hunters shoot at each bought fish
// every two seconds, each bullet earning its buyer the bet, until its life is gone and it is hunted
// and paid out. The buyer lists them unhunted (1713), follows one (1715 → pushes 370), and marks
// the hunted ones read (1719); the web API lists purchases, hunted fish and a fish's hits.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
	public partial class GameServer
	{
		/// <summary>How many of one type an order may hold, and what a house bullet takes off a fish's life.</summary>
		public const int MaxPerType = 10, HouseDamage = 1000;
		/// <summary>How often the house's hunters shoot each bought fish, in ns.</summary>
		const long HouseEvery = 2000000000L;

		void RegisterInvest()
		{
			ops[481] = BuyFish;
			ops[483] = (s, r) =>
			{
				double cash = Num(r, "cash"), bet = Num(r, "betX"), sum = 0;
				int[] nums = new int[20];
				for (bool added = true; added;)
				{
					added = false;
					for (int t = 0; t < nums.Length; t++)
						if (nums[t] < MaxPerType && sum + World.FishCost(t) * bet <= cash) { nums[t]++; sum += World.FishCost(t) * bet; added = true; }
				}
				JsonObject reply = Reply(484);
				reply["fishNumList"] = new JsonArray(nums.Select((n, t) => (JsonNode)new JsonObject { ["id"] = t, ["num"] = n }).Where(n => (int)n["num"] > 0).ToArray());
				s.Send(reply);
			};
			ops[1713] = (s, r) =>
			{
				List<Invested> mine = world.Invested.Where(f => f.Owner == s.Player && !f.Hunted).ToList();
				int page = Math.Max(1, Int(r, "page")), size = Math.Max(1, Int(r, "pageSize"));
				s.Send(new JsonObject
				{
					["op"] = 1714, ["TotalFishCost"] = mine.Sum(f => f.Cost), ["TotalEarn"] = mine.Sum(f => f.Earn), ["num"] = mine.Count,
					["fishs"] = new JsonArray(mine.Skip((page - 1) * size).Take(size).Select(f => (JsonNode)new JsonObject
					{
						["type"] = f.Type, ["Id"] = f.Id, ["betX"] = f.BetX, ["roomId"] = f.RoomId, ["bulletEarn"] = f.Earn, ["life"] = f.Life
					}).ToArray())
				});
			};
			ops[1715] = (s, r) =>
			{
				Invested f = world.Invested.FirstOrDefault(x => x.Id == (uint)Num(r, "fishId") && x.Owner == s.Player);
				if (f == null) return;
				f.Watched = Int(r, "state") == 1;
				if (f.Watched) s.Send(FishNews(f));
			};
			ops[1719] = (s, r) =>
			{
				foreach (Invested f in world.Invested.Where(x => x.Owner == s.Player && x.Hunted && x.Time <= Num(r, "time"))) f.Read = true;
			};
		}

		void BuyFish(Session s, JsonObject r)
		{
			Player p = s.Player;
			double bet = Num(r, "betX");
			int[] nums = r["fishNumList"].AsArray().Select(n => (int)double.Parse(n.ToString())).ToArray();
			Room room = world.Rooms.Values.Where(x => x.GameId == 0 && Math.Abs(x.BetX - bet) < 1e-6).OrderBy(x => x.Id).FirstOrDefault();
			double cost = nums.Select((n, t) => World.FishCost(t) * n * bet).Sum();
			JsonObject reply = Reply(482);
			reply["msg"] = "";
			if (nums.Any(n => n > MaxPerType))
			{
				reply["ret"] = 1;
				reply["fishAllBuyNumInfo"] = new JsonArray(nums.Select((n, t) => new { n, t }).Where(x => x.n > MaxPerType).Select(x => (JsonNode)new JsonObject { ["FishType"] = x.t }).ToArray());
			}
			else if (room == null || nums.Any(n => n < 0) || cost <= 0 || p.Money < cost)
			{
				reply["ret"] = 1;
				reply["msg"] = room == null ? "betX.invalid" : "money.notenough";
			}
			if ((int)reply["ret"] != 0) { s.Send(reply); return; }

			double before = p.Money;
			p.Money -= cost;
			// The ids follow on from the first, type by type, as the bill's StartId says.
			uint start = 0;
			long now = world.NowNs();
			JsonArray info = new JsonArray();
			for (int t = 0; t < nums.Length; t++)
			{
				if (nums[t] > 0) info.Add(new JsonObject { ["T"] = t, ["N"] = nums[t] });
				for (int i = 0; i < nums[t]; i++)
				{
					Invested f = new Invested { Id = world.NewFishId(), Type = t, RoomId = room.Id, BetX = bet, Cost = World.FishCost(t) * bet, Owner = p, NextHit = now + HouseEvery };
					if (start == 0) start = f.Id;
					world.Invested.Add(f);
				}
			}
			world.Purchases.Add(new JsonObject
			{
				["id"] = (world.Purchases.Count + 1).ToString(), ["UserId"] = p.UserId, ["BetX"] = bet,
				["BuyDetail"] = new JsonObject { ["StartId"] = start, ["BuyInfo"] = info }, ["Time"] = world.NowSeconds(),
				["UserCashDelta"] = -cost, ["UserCashBefore"] = before, ["UserCashAfter"] = p.Money
			});
			s.Send(reply);
			Balances(s);
		}

		/// <summary>A fish's news for its buyer (370): hunted, or its room, bet and earnings.</summary>
		static JsonObject FishNews(Invested f)
		{
			if (f.Hunted) return new JsonObject { ["op"] = 370, ["Id"] = f.Id, ["hunted"] = 1 };
			return new JsonObject { ["op"] = 370, ["Id"] = f.Id, ["betX"] = f.BetX, ["type"] = f.Type, ["bulletEarn"] = f.Earn, ["roomId"] = f.RoomId, ["onLineCheck"] = 1 };
		}

		/// <summary>The house's hunters shoot each bought fish every two seconds.</summary>
		void HouseHunt()
		{
			long now = world.NowNs();
			foreach (Invested f in world.Invested.Where(x => !x.Hunted && now >= x.NextHit).ToList())
			{
				f.NextHit = now + HouseEvery;
				f.Earn += f.BetX;
				f.Life -= HouseDamage;
				f.Hits.Add(new JsonObject
				{
					["fishtype"] = f.Type, ["bet"] = f.BetX, ["time"] = world.NowSeconds(), ["username"] = "猎手" + (f.Hits.Count % 3 + 1), ["roomid"] = f.RoomId,
					["cannoncost"] = 1, ["fishlife"] = Math.Max(f.Life, 0), ["bulletnumber"] = 1
				});
				if (f.Life <= 0)
				{
					f.Hunted = true;
					f.Time = world.NowSeconds();
					f.CashBefore = f.Owner.Money;
					f.Owner.Money += f.Earn;
					f.CashAfter = f.Owner.Money;
					if (f.Owner.Session != null) Balances(f.Owner.Session);
				}
				if (f.Watched) f.Owner.Session?.Send(FishNews(f));
			}
		}
	}
}

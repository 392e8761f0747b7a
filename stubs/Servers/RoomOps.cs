// Stand-in for the game server's rooms: entering (a seat, or watching) and leaving, the pushes a
// room gets (cannons 304, fish 306 on a timer, room info 308, scene 364, party jackpot 810), shots
// that cost their bet and hits that kill with a fixed chance and pay the fish's multiple of that
// bet; a lightning fish (every fifth) caught strikes the fish the client names around it (371), a
// nuclear bomb from the bag or a rocket from the bomb parts that catches add strikes the fish around
// its point (615); auto-hunting choices (605, 617) are passed on, and a player leaves a gambling round
// (1805; rounds are pushed: 364 type 2, 1802).
// What happens in a room is told to everyone in it.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
	public partial class GameServer
	{
		public const int Watcher = 99999;
		/// <summary>The party jackpot's five levels.</summary>
		public static readonly int[] Jackpot = { 50000, 20000, 10000, 5000, 2000 };
		public static readonly int[] Levers = { 1, 2, 3, 4, 5, 10 };
		/// <summary>Seconds from the 812 until the winner's turntable, left untouched, has closed: its waits
		/// (0.5 + 1 + 3 + 7 + 1.6), then its window's 6 second timer, and some slack for the client's frames.</summary>
		public const int TurntableLength = 24;
		/// <summary>What each bullet in flight cost, by its serial, for paying its hits.</summary>
		readonly Dictionary<uint, double> bullets = new Dictionary<uint, double>();

		void RegisterRoom()
		{
			ops[469] = (s, r) =>
			{
				int gameId = r["GameId"] == null ? 0 : Int(r, "GameId");
				if (gameId != 0)
				{
					EnterPrivate(s, Str(r, "offlinekey"), gameId);
					return;
				}
				int group = Int(r, "roomGroupId");
				Room room = world.Rooms.Values.Where(x => x.GroupId == group && x.GameId == 0).FirstOrDefault(x => x.Seats.Any(p => p == null));
				if (room == null) { s.Send(EnterFailure(0, 4)); return; }
				Enter(s, room, -1);
			};
			ops[467] = (s, r) =>
			{
				Room room;
				if (!world.Rooms.TryGetValue(Int(r, "roomId"), out room)) { s.Send(EnterFailure(Int(r, "GameId"), 3)); return; }
				Enter(s, room, (int)Num(r, "seatId"));
			};
			ops[601] = Shoot;
			ops[603] = Hit;
			ops[371] = Lightning;
			ops[605] = AutoHunt;
			ops[617] = AutoHunt;
			ops[615] = Bomb;
			// Leaving the gambling round for the next bout.
			ops[1805] = (s, r) =>
			{
				JsonObject done = Reply(1806, s.Player.Room == null ? 1 : 0);
				done["userId"] = s.Player.UserId;
				s.Send(done);
			};
		}

		static JsonObject EnterFailure(int gameId, int retCode)
		{
			JsonObject fail = Reply(468, 1);
			fail["retCode"] = retCode;
			fail["GameId"] = gameId;
			return fail;
		}

		/// <summary>Seats the player (the first free seat when seat is -1), or lets them watch.</summary>
		void Enter(Session s, Room room, int seat)
		{
			Player p = s.Player;
			Leave(s);
			if (seat == Watcher) room.Watchers.Add(p);
			else
			{
				if (seat < 0 || seat > 3 || room.Seats[seat] != null) seat = System.Array.IndexOf(room.Seats, null);
				if (seat < 0) { s.Send(EnterFailure(room.GameId, 4)); return; }
				room.Seats[seat] = p;
			}
			p.Room = room;
			p.Seat = seat;
			p.Cost = p.Earn = 0;

			JsonObject reply = Reply(468);
			foreach (var kv in Seated(p)) reply[kv.Key] = kv.Value.DeepClone();
			reply["GameId"] = room.GameId;
			reply["partbonus"] = p.Partbonus;
			reply["others"] = new JsonArray(room.Seats.Where(o => o != null && o != p).Select(o => (JsonNode)Seated(o)).ToArray());
			reply["room"] = RoomInfo(room, p);
			if (room.MatchId != 0) reply["matchId"] = room.MatchId;
			s.Send(reply);
			if (seat != Watcher)
				foreach (Player o in room.Players.Where(o => o != p))
				{
					JsonObject joined = Reply(468);
					foreach (var kv in Seated(p)) joined[kv.Key] = kv.Value.DeepClone();
					o.Session?.Send(joined);
				}

			s.Send(new JsonObject
			{
				["op"] = 304,
				["CBMS"] = new JsonArray(new JsonObject { ["BetX"] = room.BetX, ["Consume"] = 1, ["CannonTID"] = 1, ["N"] = new JsonArray(Levers.Select(n => (JsonNode)n).ToArray()) })
			});
			s.Send(RoomInfo(room, p));
			int now = world.NowSeconds();
			s.Send(new JsonObject
			{
				["op"] = 364, ["type"] = 1, ["sceneId"] = room.Id * 1000 + now / 300 % 1000, ["clientSceneId"] = 0,
				["startTime"] = now - now % 300, ["endTime"] = now - now % 300 + 300,
				["users"] = new JsonArray(room.Seats.Where(o => o != null).Select(o => (JsonNode)new JsonObject { ["userId"] = o.UserId, ["cost"] = o.Cost, ["earn"] = o.Earn }).ToArray())
			});
			s.Send(new JsonObject { ["op"] = 810, ["owner"] = room.RoomType == 5 ? "try" : "", ["j"] = new JsonArray(Jackpot.Select(j => (JsonNode)j).ToArray()) });
			if (room.Fish.Count > 0) s.Send(FishBatch(room.Fish.Values.ToList()));
		}

		static JsonObject Seated(Player p)
		{
			return new JsonObject
			{
				["userId"] = p.UserId, ["nick"] = p.Nick, ["seatId"] = p.Seat, ["cash"] = p.Money, ["photourl"] = p.PhotoUrl,
				["CashCost"] = p.Cost, ["CashEarn"] = p.Earn
			};
		}

		static JsonObject RoomInfo(Room room, Player p)
		{
			JsonObject info = new JsonObject
			{
				["op"] = 308, ["userId"] = p.UserId, ["PAT"] = p.Money, ["roomId"] = room.Id, ["betX"] = room.BetX,
				["roomType"] = room.RoomType, ["BON"] = 0.3, ["REG"] = 0, ["offlinekey"] = room.Code
			};
			if (room.GameId == 1)
			{
				info["hunterroomid"] = room.Id;
				info["beginTime"] = room.Begin;
				info["duration"] = room.Duration;
				info["mode"] = room.Mode;
				info["minLimit"] = room.MinLimit;
				info["charge"] = room.Charge;
			}
			return info;
		}

		void Shoot(Session s, JsonObject r)
		{
			Player p = s.Player;
			Room room = p.Room;
			uint bsid = (uint)Num(r, "BSID");
			int n = Int(r, "n");
			double cost = Levers.Contains(n) ? n * room.BetX : -1;
			if (room == null || p.Seat == Watcher || cost < 0 || p.Money < cost)
			{
				JsonObject fail = Reply(602, 1);
				fail["BSID"] = bsid;
				s.Send(fail);
				return;
			}
			p.Money -= cost;
			p.Cost += cost;
			bullets[bsid] = cost;
			JsonObject shot = Reply(602);
			shot["userId"] = p.UserId;
			shot["PAT"] = p.Money;
			shot["BSID"] = bsid;
			shot["fireTime"] = Num(r, "fireTime");
			shot["canTID"] = Int(r, "canTID");
			shot["n"] = n;
			shot["LN"] = r["LN"].DeepClone();
			foreach (Player o in room.Players) o.Session?.Send((JsonObject)shot.DeepClone());
		}

		void Hit(Session s, JsonObject r)
		{
			Player p = s.Player;
			Room room = p.Room;
			double cost;
			if (room == null || !bullets.TryGetValue((uint)Num(r, "BSID"), out cost)) return;
			bullets.Remove((uint)Num(r, "BSID"));
			JsonArray hits = new JsonArray(), misses = new JsonArray();
			foreach (JsonObject f in r["fishs"].AsArray())
			{
				LiveFish fish;
				if (!room.Fish.TryGetValue((uint)Num(f, "FSID"), out fish)) continue;
				if (world.Rng.Next(100) < world.KillChance)
				{
					double pay = World.FishCost(fish.Type) * cost;
					room.Fish.Remove(fish.Sid);
					p.Money += pay;
					p.Earn += pay;
					hits.Add(new JsonObject { ["ID"] = fish.Sid, ["Cost"] = pay });
					if (fish.Lightning) lightning[p.UserId] = cost;
				}
				else
				{
					fish.Life = System.Math.Max(1, fish.Life - 1000);
					misses.Add(new JsonObject { ["ID"] = fish.Sid, ["LF"] = fish.Life });
				}
			}
			if (hits.Count > 0)
			{
				// Each catch adds a quarter of a rocket bomb.
				p.Partbonus += 0.25 * hits.Count;
				s.Send(new JsonObject { ["op"] = 308, ["userId"] = p.UserId, ["PAT"] = p.Money, ["partbonus"] = p.Partbonus });
			}
			JsonObject reply = Reply(604);
			if (lightning.ContainsKey(p.UserId)) reply["Lightening"] = 1;
			reply["userId"] = p.UserId;
			reply["hitFSIDs"] = hits;
			reply["missFSIDs"] = misses;
			reply["PAT"] = p.Money;
			foreach (Player o in room.Players) o.Session?.Send((JsonObject)reply.DeepClone());
		}

		/// <summary>The bet of each player's last lightning catch, which strikes the fish around it (op 371).</summary>
		readonly Dictionary<int, double> lightning = new Dictionary<int, double>();

		void Lightning(Session s, JsonObject r)
		{
			Player p = s.Player;
			double cost;
			if (p.Room == null || !lightning.TryGetValue(p.UserId, out cost)) return;
			lightning.Remove(p.UserId);
			LiveFish fish = null;
			Strike(p, r["fishs"].AsArray().Where(id => p.Room.Fish.TryGetValue((uint)double.Parse(id.ToString()), out fish)).Select(id => fish).ToList(), cost);
		}

		/// <summary>The fish caught for the player at the bet, told to the room: 372, then the settlement 374.</summary>
		static void Strike(Player p, List<LiveFish> caught, double cost)
		{
			JsonArray hits = new JsonArray();
			double earn = 0;
			foreach (LiveFish fish in caught)
			{
				double pay = World.FishCost(fish.Type) * cost;
				p.Room.Fish.Remove(fish.Sid);
				earn += pay;
				hits.Add(new JsonObject { ["ID"] = fish.Sid, ["Cost"] = pay });
			}
			p.Money += earn;
			p.Earn += earn;
			JsonObject struck = Reply(372);
			struck["userId"] = p.UserId;
			struck["hitFSIDs"] = hits;
			JsonObject settle = new JsonObject { ["op"] = 374, ["UCS"] = new JsonArray(new JsonObject { ["uid"] = p.UserId, ["earn"] = earn, ["cash"] = p.Money, ["partbonus"] = p.Partbonus }) };
			foreach (Player o in p.Room.Players) { o.Session?.Send((JsonObject)struck.DeepClone()); o.Session?.Send((JsonObject)settle.DeepClone()); }
		}

		/// <summary>A player's auto-hunting fish types (605 → 606) or target (617 → 618), told to the others in the room.</summary>
		static void AutoHunt(Session s, JsonObject r)
		{
			Player p = s.Player;
			if (p.Room == null) return;
			JsonObject told = new JsonObject { ["op"] = Int(r, "op") + 1, ["userId"] = r["robotUserId"] == null ? p.UserId : Int(r, "robotUserId") };
			if (r["fishs"] != null) told["fishs"] = r["fishs"].DeepClone();
			if (r["fishSerialId"] != null) told["fishSerialId"] = r["fishSerialId"].DeepClone();
			foreach (Player o in p.Room.Players.Where(o => o != p)) o.Session?.Send((JsonObject)told.DeepClone());
		}

		public const int NuclearBomb = 2, BombReach = 200;

		/// <summary>A nuclear bomb from the bag, or a rocket (type "1") from a whole bomb's parts, aimed at a
		/// point of the screen (615): the room sees it (616), the fish within reach of the point are caught
		/// at the room's bet, the bag is told (2824).</summary>
		void Bomb(Session s, JsonObject r)
		{
			Player p = s.Player;
			int have;
			bool rocket = Str(r, "type") == "1";
			if (p.Room == null || p.Seat == Watcher) return;
			if (rocket)
			{
				if (p.Partbonus < 1) return;
				p.Partbonus -= 1;
			}
			else
			{
				if (!p.Bag.TryGetValue(NuclearBomb, out have) || have < 1) return;
				p.Bag[NuclearBomb] = have - 1;
			}
			JsonArray pos = r["pos"].AsArray();
			double x = (double)pos[3], y = (double)pos[4];
			long now = world.NowNs();
			JsonObject shown = Reply(616);
			shown["userId"] = p.UserId;
			shown["pos"] = pos.DeepClone();
			shown["type"] = Str(r, "type");
			foreach (Player o in p.Room.Players) o.Session?.Send((JsonObject)shown.DeepClone());
			Strike(p, p.Room.Fish.Values.Where(f => System.Math.Abs(PathX(f, now) - x) < BombReach && System.Math.Abs(PathY(f) - y) < BombReach).ToList(), p.Room.BetX);
			JsonObject bag = Reply(2824);
			bag["userInfo"] = new JsonObject { ["bag"] = Bag(p) };
			s.Send(bag);
		}

		/// <summary>The party jackpot drawn for a seated player at a level (1 the highest): the prize is
		/// billed, and the room's turntable spins to it (812). It is paid, and the new balance sent, once the
		/// winner's turntable has closed, since the client adds it to the balance it shows until then.</summary>
		public string WinJackpot(int userId, int level)
		{
			lock (world.Lock)
			{
				Player p = world.ById(userId);
				if (p == null || p.Room == null || p.Seat == Watcher || level < 1 || level > Jackpot.Length) return "no seated player " + userId + " or no level " + level;
				double prize = Jackpot[level - 1];
				// The client's turntable adds only the latest prize to the balance it shows, so one still unpaid is paid now.
				p.Money += p.Prize;
				if (p.Prize > 0 && p.Session != null) Balances(p.Session);
				p.Prize = prize;
				long due = p.PrizeDue = world.NowNs() + TurntableLength * 1000000000L;
				world.Bills.Insert(0, new JsonObject { ["Time"] = world.NowSeconds(), ["UserName"] = p.Nick, ["Rank"] = level, ["Money"] = prize, ["PhotoUrl"] = p.PhotoUrl });
				Player[] seated = p.Room.Seats.Where(o => o != null).ToArray();
				JsonObject spin = new JsonObject
				{
					["op"] = 812, ["us"] = new JsonArray(seated.Select(o => (JsonNode)o.UserId).ToArray()),
					["rs"] = new JsonArray(seated.Select((o, i) => (JsonNode)(i + 1)).ToArray()), ["ui"] = p.UserId, ["l"] = level,
					["j"] = new JsonArray(Jackpot.Select(j => (JsonNode)j).ToArray()), ["partbonus"] = 0
				};
				foreach (Player o in p.Room.Players) o.Session?.Send((JsonObject)spin.DeepClone());
				later.Add(new KeyValuePair<long, System.Action>(due, () =>
				{
					if (p.PrizeDue != due) return;
					p.Money += p.Prize;
					p.Prize = 0;
					if (p.Session != null) Balances(p.Session);
				}));
				return "jackpot " + prize + " to " + p.Nick;
			}
		}

		/// <summary>Takes the session's player out of its room, telling the others.</summary>
		void Leave(Session s)
		{
			Player p = s.Player;
			if (p == null || p.Room == null) return;
			Room room = p.Room;
			if (room.Joined.ContainsKey(p)) room.Joined[p] += p.Earn - p.Cost;
			if (p.Seat >= 0 && p.Seat < 4) room.Seats[p.Seat] = null;
			room.Watchers.Remove(p);
			p.Room = null;
			p.Seat = -1;
			foreach (Player o in room.Players) o.Session?.Send(new JsonObject { ["op"] = 472, ["ret"] = 0, ["msg"] = "", ["userId"] = p.UserId });
		}

		/// <summary>Each occupied room gets a batch of fish every few seconds; fish past their time go.</summary>
		void Tick()
		{
			EndPrivateRooms();
			HouseHunt();
			EndMatches();
			SendLater();
			long now = world.NowNs();
			foreach (Room room in world.Rooms.Values)
			{
				foreach (LiveFish gone in room.Fish.Values.Where(f => f.Expires < now).ToList()) room.Fish.Remove(gone.Sid);
				if (room.GameId == 2 || !room.Players.Any() || now < room.NextBatch) continue;
				room.NextBatch = now + 4000000000L;
				List<LiveFish> batch = new List<LiveFish>();
				for (int i = 0; i < 4; i++)
				{
					LiveFish f = new LiveFish { Sid = world.NewFishId(), Type = room.Mode == 1 ? world.Rng.Next(12, 20) : world.Rng.Next(0, 12), Spawn = now + 1000000000L };
					f.Lightning = f.Sid % 5 == 0;
					f.Expires = f.Spawn + FishLife * 1000000L;
					room.Fish[f.Sid] = f;
					batch.Add(f);
				}
				JsonObject push = FishBatch(batch);
				foreach (Player p in room.Players) p.Session?.Send((JsonObject)push.DeepClone());
			}
		}

		/// <summary>Milliseconds a fish swims (TTL).</summary>
		public const int FishLife = 20000;

		/// <summary>Fish swim across the 1280x720 screen, left to right or back, at a height fixed by their serial.</summary>
		static JsonObject FishBatch(List<LiveFish> fish)
		{
			JsonArray list = new JsonArray();
			foreach (LiveFish f in fish)
			{
				bool fromLeft = f.Sid % 2 == 0;
				list.Add(new JsonObject
				{
					["ST"] = f.Spawn, ["TID"] = f.Type, ["SID"] = f.Sid, ["TTL"] = FishLife, ["LF"] = f.Life, ["BL"] = f.Lightning ? 1 : 0,
					["CV3D"] = new JsonArray(new JsonArray(fromLeft ? -100 : 1380, PathY(f), 0), new JsonArray(640, PathY(f), 0), new JsonArray(fromLeft ? 1380 : -100, PathY(f), 0))
				});
			}
			return new JsonObject { ["op"] = 306, ["fishs"] = list };
		}

		static int PathY(LiveFish f) { return 120 + (int)(f.Sid * 97 % 480); }

		static double PathX(LiveFish f, long now)
		{
			double t = (now - f.Spawn) / (FishLife * 1e6);
			return f.Sid % 2 == 0 ? -100 + 1480 * t : 1380 - 1480 * t;
		}
	}
}

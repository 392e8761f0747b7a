// Stand-in for the game server's private rooms and gold-coin challenge rooms (GameId 1 and 2): a
// player pays diamonds to open a room with a 6-digit code (2601), the rooms a player opened or
// joined are listed (2829), others join by the code (469); when its time is up the room ends, its
// record is kept for the web paths and everyone in it is told (2604). A gold-coin challenge room
// (2601 with GameId 2) holds two players, one setting a bounty and the other guessing it (2841-2850).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
	public partial class GameServer
	{
		/// <summary>What a room may be opened with: its length in seconds and what each costs in diamonds,
		/// the bets and the minimum carries.</summary>
		public static readonly int[] PrivateDurations = { 60, 600, 1200, 2400, 3600 }, PrivateCharges = { 1, 2, 3, 4, 5 }, PrivateMinLimits = { 0, 100, 1000, 10000, 100000 };
		public static readonly double[] PrivateBets = { 0.1, 1, 10, 50, 100 };

		void RegisterPrivate()
		{
			ops[2601] = CreatePrivate;
			ops[2829] = (s, r) => s.Send(new JsonObject
			{
				["op"] = 2830, ["ret"] = 0,
				["joinInfo"] = new JsonArray(world.Rooms.Values.Where(x => x.GameId == 1 && x.Joined.ContainsKey(s.Player)).Select(x => (JsonNode)new JsonObject
				{
					["GameId"] = 1, ["offlinekey"] = x.Code, ["mode"] = x.Mode, ["betx"] = x.BetX, ["duration"] = x.Duration, ["seatnum"] = 4,
					["emptyseatnum"] = x.Seats.Count(o => o == null), ["minlimit"] = x.MinLimit, ["charge"] = x.Charge
				}).ToArray())
			});
		}

		/// <summary>The settings a private room may be opened with (pushed with the hall: nothing asks for them).</summary>
		static JsonObject PrivateConfig()
		{
			return new JsonObject
			{
				["op"] = 2832, ["ret"] = 0, ["createRoomCharge"] = new JsonArray(PrivateCharges.Select(c => (JsonNode)c).ToArray()),
				["betX"] = new JsonArray(PrivateBets.Select(b => (JsonNode)b).ToArray()), ["minLimit"] = new JsonArray(PrivateMinLimits.Select(m => (JsonNode)m).ToArray()),
				["duration"] = new JsonArray(PrivateDurations.Select(d => (JsonNode)d).ToArray())
			};
		}

		/// <summary>A gold-coin challenge room's guesses, and the tax on a won bounty.</summary>
		public const int ChallengeGuesses = 5;
		public const double ChallengeCharge = 0.05;

		void CreatePrivate(Session s, JsonObject r)
		{
			Player p = s.Player;
			if (Int(r, "GameId") == 2)
			{
				Room challenge = new Room { Id = world.NewRoomId(), GameId = 2, Code = world.NewCode(), GroupId = -1, OwnerId = p.UserId, Begin = world.NowSeconds() };
				world.Rooms[challenge.Id] = challenge;
				JsonObject made = Reply(2602);
				made["betx"] = 0;
				made["offlinekey"] = challenge.Code;
				made["minLimit"] = 0;
				made["charge"] = 0;
				s.Send(made);
				return;
			}
			int i = Array.IndexOf(PrivateDurations, Int(r, "duration"));
			double bet = Num(r, "betx");
			if (i < 0 || p.Diamonds < PrivateCharges[i] || !PrivateBets.Any(b => Math.Abs(b - bet) < 1e-6))
			{
				JsonObject fail = Reply(2602, 1);
				fail["GameId"] = 1;
				s.Send(fail);
				return;
			}
			p.Diamonds -= PrivateCharges[i];
			Room room = new Room
			{
				Id = world.NewRoomId(), GameId = 1, Code = world.NewCode(), BetX = bet, Mode = Int(r, "mode"), Duration = PrivateDurations[i],
				MinLimit = Int(r, "minlimit"), Charge = Num(r, "charge"), OwnerId = p.UserId, Begin = world.NowSeconds()
			};
			world.Rooms[room.Id] = room;
			JsonObject reply = Reply(2602);
			reply["betx"] = bet;
			reply["offlinekey"] = room.Code;
			reply["minLimit"] = room.MinLimit;
			reply["charge"] = room.Charge;
			s.Send(reply);
			Balances(s);
		}

		/// <summary>Joins the room that has the code: 3 when none has it, 4 when it is full, 9 below its minimum carry.</summary>
		void EnterPrivate(Session s, string code, int gameId)
		{
			Room room = world.Rooms.Values.FirstOrDefault(x => x.GameId == gameId && x.Code == code && code != "");
			if (room == null) { s.Send(EnterFailure(gameId, 3)); return; }
			if (s.Player.Money < room.MinLimit) { s.Send(EnterFailure(gameId, 9)); return; }
			if (gameId == 2 && room.Seats.Count(o => o != null && o != s.Player) >= 2) { s.Send(EnterFailure(gameId, 4)); return; }
			if (!room.Joined.ContainsKey(s.Player)) room.Joined[s.Player] = 0;
			Enter(s, room, -1);
		}

		/// <summary>The gold-coin challenge: each player takes a role (2841: 1 sets the bounty, 2
		/// guesses it), the setter names it (2843), the guesser's keys are shown to both (2845) and a
		/// guess is judged (2847: right wins the bounty less the tax, the last wrong one fails), then
		/// each asks for the next round (2849). Everything is told to both.</summary>
		void RegisterChallenge()
		{
			ops[2841] = (s, r) => Challenge(s, room =>
			{
				int role = Int(r, "role");
				if (role == 1 && room.Setter == null && s.Player.Money >= 100) room.Setter = s.Player;
				else if (role == 2 && room.Guesser == null) room.Guesser = s.Player;
				else return Reply(2842, 1);
				JsonObject taken = Reply(2842);
				taken["userId"] = s.Player.UserId;
				taken["role"] = role;
				return taken;
			});
			ops[2843] = (s, r) => Challenge(s, room =>
			{
				int bounty = Int(r, "number");
				if (room.Setter != s.Player || bounty < 100 || bounty > s.Player.Money) return Reply(2844, 1);
				room.Bounty = bounty;
				room.Guesses = 0;
				JsonObject set = Reply(2844);
				set["number"] = bounty;
				return set;
			});
			ops[2845] = (s, r) => Challenge(s, room =>
			{
				JsonObject keys = Reply(2846, room.Guesser == s.Player ? 0 : 1);
				keys["number"] = Int(r, "number");
				return keys;
			});
			ops[2847] = (s, r) => Challenge(s, room =>
			{
				if (room.Guesser != s.Player || room.Bounty == 0) return Reply(2848, 1);
				room.Guesses++;
				int finish = Int(r, "number") == room.Bounty ? 1 : room.Guesses >= ChallengeGuesses ? 2 : 0;
				double tax = Math.Round(room.Bounty * ChallengeCharge, 2);
				if (finish == 1)
				{
					room.Setter.Money -= room.Bounty;
					room.Guesser.Money += room.Bounty - tax;
				}
				JsonObject judged = Reply(2848);
				judged["allnum"] = ChallengeGuesses;
				judged["question"] = room.Bounty;
				judged["finish"] = finish;
				// The two players' balances after the guess.
				judged["questionCash"] = room.Setter.Money;
				judged["answerCash"] = room.Guesser.Money;
				judged["charge"] = ChallengeCharge;
				judged["jetton"] = (int)(room.Bounty - tax);
				judged["curnum"] = room.Guesses;
				if (finish != 0) room.Bounty = 0;
				return judged;
			});
			ops[2849] = (s, r) => Challenge(s, room =>
			{
				room.Setter = room.Guesser = null;
				JsonObject next = Reply(2850);
				next["userId"] = s.Player.UserId;
				return next;
			});
		}

		/// <summary>Runs a challenge request in the player's challenge room, telling both the answer and their money.</summary>
		void Challenge(Session s, Func<Room, JsonObject> act)
		{
			Room room = s.Player.Room;
			if (room == null || room.GameId != 2) return;
			JsonObject answer = act(room);
			foreach (Player p in room.Players)
			{
				p.Session?.Send((JsonObject)answer.DeepClone());
				if (p.Session != null && answer["op"].ToString() == "2848") p.Session.Send(RoomInfo(room, p));
			}
		}

		/// <summary>Ends the private rooms whose time is up: the record is kept and the room closes.</summary>
		void EndPrivateRooms()
		{
			foreach (Room room in world.Rooms.Values.Where(x => x.GameId == 1 && world.NowSeconds() >= x.Begin + x.Duration).ToList())
			{
				world.Rooms.Remove(room.Id);
				world.Combats.Add(new Combat
				{
					RoomId = room.Id, Time = world.NowSeconds(), Owner = world.ById(room.OwnerId),
					Rows = room.Joined.Select(j => new KeyValuePair<Player, double>(j.Key, j.Value + (j.Key.Room == room ? j.Key.Earn - j.Key.Cost : 0))).OrderByDescending(j => j.Value).ToList()
				});
				JsonObject over = Reply(2604);
				over["offlinekey"] = room.Code;
				over["hunterroomid"] = room.Id;
				foreach (Player p in room.Players) p.Session?.Send((JsonObject)over.DeepClone());
			}
		}
	}
}

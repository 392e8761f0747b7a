// Stand-in for the game server's private rooms and gold-coin challenge rooms (GameId 1 and 2): a
// player pays diamonds to open a room with a 6-digit code (2601), the rooms a player opened or
// joined are listed (2829), others join by the code (469); when its time is up the room ends, its
// record is kept for the web paths and everyone in it is told (2604).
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

		void CreatePrivate(Session s, JsonObject r)
		{
			Player p = s.Player;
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
			if (!room.Joined.ContainsKey(s.Player)) room.Joined[s.Player] = s.Player.Money;
			Enter(s, room, -1);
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
					Rows = room.Joined.Select(j => new KeyValuePair<Player, double>(j.Key, j.Key.Money - j.Value)).OrderByDescending(j => j.Value).ToList()
				});
				JsonObject over = Reply(2604);
				over["offlinekey"] = room.Code;
				over["hunterroomid"] = room.Id;
				foreach (Player p in room.Players) p.Session?.Send((JsonObject)over.DeepClone());
			}
		}
	}
}

// Stand-in for the game server's tournaments: the tournament hall (485 → 486, 2310 after each
// change), signing up for the fee (2311 → 2312, "userinmatch" when already in one) and cancelling
// for it back (2313). A match that fills starts: its players are told (2318) and enter its room
// (487 → 468 with matchId); when its minute is up they are placed by what they won, the first
// gets the prize, the room closes sending them to the hall (402), and there each hears its place
// (2320) and the ranking (2324).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
	public partial class GameServer
	{
		/// <summary>How long a match's room lasts, in seconds, and how soon after the notice it opens.</summary>
		public const int MatchLength = 60, MatchNotice = 5;

		void RegisterTournament()
		{
			ops[485] = (s, r) => s.Send(MatchHall(486));
			ops[2311] = (s, r) =>
			{
				Player p = s.Player;
				Tournament m = world.Matches.FirstOrDefault(x => x.Id == (uint)Num(r, "matchId"));
				JsonObject reply = Reply(2312);
				reply["msg"] = "";
				if (world.Matches.Any(x => x.Users.Contains(p))) { reply["ret"] = 1; reply["msg"] = "userinmatch"; }
				else if (m == null || m.Room != null || m.Users.Count >= m.N) { reply["ret"] = 1; reply["msg"] = "match.closed"; }
				else if (p.Money < m.Fee) { reply["ret"] = 1; reply["msg"] = "money.notenough"; }
				s.Send(reply);
				if ((int)reply["ret"] != 0) return;
				p.Money -= m.Fee;
				m.Users.Add(p);
				s.Send(MatchHall(2310));
				Balances(s);
				if (m.Type == 0 && m.Users.Count == m.N) StartMatch(m);
			};
			ops[2313] = (s, r) =>
			{
				Tournament m = world.Matches.FirstOrDefault(x => x.Id == (uint)Num(r, "matchId"));
				if (m == null || m.Room != null || !m.Users.Remove(s.Player)) return;
				s.Player.Money += m.Fee;
				s.Send(MatchHall(2310));
				Balances(s);
			};
			ops[487] = (s, r) =>
			{
				Tournament m = world.Matches.FirstOrDefault(x => x.Id == (uint)Num(r, "matchId"));
				if (m == null || m.Room == null || !m.Users.Contains(s.Player)) { s.Send(EnterFailure(0, 3)); return; }
				Enter(s, m.Room, -1);
			};
		}

		/// <summary>The matches as the player sees them, with the prize winners.</summary>
		JsonObject MatchHall(int op)
		{
			return new JsonObject
			{
				["op"] = op,
				["matchInfo"] = new JsonArray(world.Matches.Select(m => (JsonNode)new JsonObject
				{
					["mtype"] = m.Type, ["partyfee"] = m.Fee, ["bonus"] = m.Bonus, ["id"] = m.Id, ["running"] = m.Room == null ? 0 : 1, ["n"] = m.N,
					["users"] = new JsonArray(m.Users.Select(u => (JsonNode)u.UserId).ToArray()), ["starttime"] = m.Start
				}).ToArray()),
				["bonus"] = new JsonArray(world.MatchWinners.Select(w => w.DeepClone()).ToArray())
			};
		}

		void StartMatch(Tournament m)
		{
			m.Room = new Room { Id = world.NewRoomId(), GroupId = -1, BetX = 1, MatchId = m.Id };
			world.Rooms[m.Room.Id] = m.Room;
			m.Ends = world.NowSeconds() + MatchNotice + MatchLength;
			JsonObject notice = new JsonObject { ["op"] = 2318, ["matchId"] = m.Id, ["round"] = 1, ["mtype"] = m.Type, ["ST"] = world.NowSeconds() + MatchNotice };
			foreach (Player p in m.Users) p.Session?.Send((JsonObject)notice.DeepClone());
		}

		/// <summary>Pushes due later (world time in ns), sent by the tick.</summary>
		readonly List<KeyValuePair<long, System.Action>> later = new List<KeyValuePair<long, System.Action>>();

		void SendLater()
		{
			foreach (var due in later.Where(l => l.Key <= world.NowNs()).ToList()) { later.Remove(due); due.Value(); }
		}

		/// <summary>Ends the matches whose time is up: places by winnings, the prize to the first.</summary>
		void EndMatches()
		{
			foreach (Tournament m in world.Matches.Where(x => x.Room != null && world.NowSeconds() >= x.Ends).ToList())
			{
				Room room = m.Room;
				List<Player> placed = m.Users.OrderByDescending(p => p.Room == room ? p.Earn - p.Cost : double.MinValue).ToList();
				JsonArray ranking = new JsonArray();
				long at = world.NowNs() + MatchNotice * 1000000000L;
				for (int pos = 0; pos < placed.Count; pos++)
				{
					Player p = placed[pos];
					int bonus = pos == 0 ? m.Bonus : 0;
					p.Money += bonus;
					if (bonus > 0) world.MatchWinners.Insert(0, new JsonObject { ["name"] = p.Nick, ["bonus"] = bonus });
					world.MatchHistory.Insert(0, new JsonObject { ["UserId"] = p.UserId, ["Index"] = m.Id, ["Rank"] = pos, ["Time"] = world.NowSeconds(), ["Type"] = m.Type });
					ranking.Add(new JsonObject { ["Pos"] = pos, ["Bonus"] = bonus, ["Score"] = p.Room == room ? (int)(p.Earn - p.Cost) : 0, ["Name"] = p.Nick });
					// Sent from the hall, with the ranking as it stands once everyone is placed.
					JsonObject place = new JsonObject { ["op"] = 2320, ["pos"] = pos, ["bonus"] = bonus };
					later.Add(new KeyValuePair<long, System.Action>(at, () => { p.Session?.Send(place); p.Session?.Send(new JsonObject { ["op"] = 2324, ["bonus"] = ranking.DeepClone() }); }));
				}
				// The room closes: its players go back to the hall (402), where the results reach them.
				foreach (Player p in room.Players.Where(o => o.Session != null).ToList()) { Leave(p.Session); p.Session.Send(new JsonObject { ["op"] = 402, ["ret"] = 0, ["msg"] = "", ["changeroom"] = 0 }); }
				world.Rooms.Remove(room.Id);
				m.Room = null;
				m.Users.Clear();
			}
		}
	}
}

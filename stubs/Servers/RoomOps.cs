// Stand-in for the game server's rooms: entering and leaving, the pushes a room gets, fish on a
// timer, shots and hits.
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
	public partial class GameServer
	{
		void RegisterRoom()
		{
		}

		/// <summary>Takes the session's player out of its room, telling the others.</summary>
		void Leave(Session s)
		{
			Player p = s.Player;
			if (p == null || p.Room == null) return;
			Room room = p.Room;
			if (p.Seat >= 0) room.Seats[p.Seat] = null;
			room.Watchers.Remove(p);
			p.Room = null;
			p.Seat = -1;
			foreach (Player o in room.Players) o.Session?.Send(new JsonObject { ["op"] = 472, ["ret"] = 0, ["msg"] = "", ["userId"] = p.UserId });
		}

		void Tick()
		{
		}
	}
}

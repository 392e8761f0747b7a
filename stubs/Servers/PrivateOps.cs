// Stand-in for the game server's private rooms and gold-coin challenge rooms (GameId 1 and 2).
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
	public partial class GameServer
	{
		/// <summary>Joins the room that has the code: 3 when none has it, 4 when it is full.</summary>
		void EnterPrivate(Session s, string code, int gameId)
		{
			Room room = world.Rooms.Values.FirstOrDefault(x => x.GameId == gameId && x.Code == code && code != "");
			if (room == null) { s.Send(EnterFailure(gameId, 3)); return; }
			Enter(s, room, -1);
		}
	}
}

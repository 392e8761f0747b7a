// Stand-in for the game's servers, as one set: the transfer, game and HTTP servers over one
// state, started together (by Program, or in-process by tests on free ports).
using System;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;

namespace Servers
{
	public class ServerSet
	{
		public readonly World World = new World();
		public readonly TransferServer Transfer;
		public readonly GameServer Game;
		public readonly HttpServer Http;

		/// <summary>Ports of 0 take free ones.</summary>
		public ServerSet(string host, int gamePort, int transferPort, int httpPort, int webPort)
		{
			IPAddress ip = IPAddress.Parse(host);
			Transfer = new TransferServer(World, ip, transferPort);
			Game = new GameServer(World, ip, gamePort);
			Http = new HttpServer(World, host, httpPort == 0 ? FreePort() : httpPort, webPort == 0 ? FreePort() : webPort);
		}

		public ServerSet Start()
		{
			Transfer.Start();
			Game.Start();
			Http.Start();
			return this;
		}

		public void Stop()
		{
			Game.Stop();
			Transfer.Stop();
			Http.Stop();
		}

		/// <summary>One command of the standard input: push &lt;json&gt;, drop, or jackpot &lt;userId&gt; &lt;level&gt;.</summary>
		public string Command(string line)
		{
			line = line.Trim();
			if (line == "drop") { Game.Drop(); return "dropped"; }
			if (line.StartsWith("push "))
			{
				JsonObject packet;
				try { packet = JsonNode.Parse(line.Substring(5)) as JsonObject; } catch (Exception e) { return "bad json: " + e.Message; }
				if (packet == null || packet["op"] == null) return "a push needs a JSON object with an op";
				Game.Push(packet);
				return "pushed";
			}
			string[] w = line.Split(' ');
			int userId, level;
			if (w.Length == 3 && w[0] == "jackpot" && int.TryParse(w[1], out userId) && int.TryParse(w[2], out level)) return Game.WinJackpot(userId, level);
			return line.Length == 0 ? "" : "commands: push <json>, drop, jackpot <userId> <level 1-5>";
		}

		static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}
	}
}

// Stand-in for the game server: a TCP socket of frames, each a 12-byte header (length with the
// header, version 1, JSON format 2, two reserved bytes, a sequence number; network byte order)
// and a UTF-8 JSON packet with an "op". Each request op gets its reply op; every packet carries
// "timeStamp", the server's clock in nanoseconds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Servers
{
	public class Session
	{
		readonly Socket socket;
		readonly object writeLock = new object();
		int seq;
		readonly World world;
		public Player Player;

		public Session(Socket s, World w) { socket = s; world = w; }

		public void Send(JsonObject packet)
		{
			packet["timeStamp"] = (double)world.NowNs();
			byte[] body = Encoding.UTF8.GetBytes(packet.ToJsonString());
			byte[] frame = new byte[12 + body.Length];
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(frame.Length)).CopyTo(frame, 0);
			frame[4] = 1;
			frame[5] = 2;
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(Interlocked.Increment(ref seq))).CopyTo(frame, 8);
			body.CopyTo(frame, 12);
			lock (writeLock)
			{
				try { socket.Send(frame); } catch (Exception) { }
			}
		}

		public void Close() { try { socket.Shutdown(SocketShutdown.Both); } catch (Exception) { } socket.Close(); }

		/// <summary>The next packet's JSON text, or null when the peer has gone.</summary>
		public string Receive()
		{
			byte[] head = ReadExactly(12);
			if (head == null) return null;
			int len = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(head, 0));
			if (len < 12 || len > 1024 * 1024) return null;
			byte[] body = ReadExactly(len - 12);
			return body == null ? null : Encoding.UTF8.GetString(body);
		}

		byte[] ReadExactly(int n)
		{
			byte[] b = new byte[n];
			int got = 0;
			try
			{
				while (got < n)
				{
					int r = socket.Receive(b, got, n - got, SocketFlags.None);
					if (r <= 0) return null;
					got += r;
				}
			}
			catch (Exception) { return null; }
			return b;
		}
	}

	public partial class GameServer
	{
		readonly World world;
		readonly TcpListener listener;
		readonly List<Session> sessions = new List<Session>();
		readonly Dictionary<int, Action<Session, JsonObject>> ops = new Dictionary<int, Action<Session, JsonObject>>();
		Timer ticker;
		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public GameServer(World world, IPAddress host, int port)
		{
			this.world = world;
			listener = new TcpListener(host, port);
			RegisterHall();
			RegisterRoom();
			RegisterPrivate();
			RegisterInvest();
			RegisterTournament();
			RegisterDonate();
			RegisterChallenge();
		}

		public void Start()
		{
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
			ticker = new Timer(_ => { lock (world.Lock) Tick(); }, null, 500, 500);
		}

		public void Stop() { ticker?.Dispose(); listener.Stop(); Drop(); }

		void Accept()
		{
			while (true)
			{
				Socket s;
				try { s = listener.AcceptSocket(); } catch (Exception) { return; }
				Session session = new Session(s, world);
				lock (sessions) sessions.Add(session);
				new Thread(() => Serve(session)) { IsBackground = true }.Start();
			}
		}

		void Serve(Session session)
		{
			string text;
			while ((text = session.Receive()) != null)
			{
				JsonObject req;
				try { req = JsonNode.Parse(text) as JsonObject; } catch (Exception) { continue; }
				if (req == null || req["op"] == null) continue;
				int op = Int(req, "op");
				Action<Session, JsonObject> handler;
				lock (world.Lock)
				{
					if (ops.TryGetValue(op, out handler))
					{
						try { handler(session, req); }
						catch (Exception e) { Console.WriteLine("[game] op " + op + ": " + e.Message); }
					}
					else Console.WriteLine("[game] no handler for op " + op);
				}
			}
			lock (world.Lock) Leave(session);
			lock (sessions) sessions.Remove(session);
		}

		/// <summary>Sends a packet to every connected client (what a real server does on its own).</summary>
		public void Push(JsonObject packet)
		{
			Session[] all;
			lock (sessions) all = sessions.ToArray();
			foreach (Session s in all) s.Send((JsonObject)packet.DeepClone());
		}

		/// <summary>Closes every client connection.</summary>
		public void Drop()
		{
			Session[] all;
			lock (sessions) all = sessions.ToArray();
			foreach (Session s in all) s.Close();
		}

		static JsonObject Reply(int op, int ret = 0)
		{
			return new JsonObject { ["op"] = op, ["ret"] = ret, ["msg"] = "" };
		}

		public static int Int(JsonObject o, string key) { return (int)double.Parse(o[key].ToString(), System.Globalization.CultureInfo.InvariantCulture); }
		public static double Num(JsonObject o, string key) { return double.Parse(o[key].ToString(), System.Globalization.CultureInfo.InvariantCulture); }
		public static string Str(JsonObject o, string key) { return o[key] == null ? "" : o[key].ToString(); }
	}
}

// Stand-in for the transfer (account) server: binary frames of three big-endian int32 (command,
// length with the header, sequence) and a payload. Login 69634 answers 131074 with code 0; hunter
// enter 263441 answers 263442 with code 0, user type 0 and <Result><Data>password</Data></Result>,
// the password the game server then takes for that account (the logon token); leave 263443
// answers 263444; keepalive 1 answers 1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
	public class TransferServer
	{
		readonly World world;
		readonly TcpListener listener;
		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public TransferServer(World world, IPAddress host, int port)
		{
			this.world = world;
			listener = new TcpListener(host, port);
		}

		public void Start()
		{
			listener.Start();
			new Thread(() =>
			{
				while (true)
				{
					Socket s;
					try { s = listener.AcceptSocket(); } catch (Exception) { return; }
					new Thread(() => Serve(s)) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
		}

		public void Stop() { listener.Stop(); }

		void Serve(Socket s)
		{
			// The token of this connection's login, by login name (product id and account).
			Dictionary<string, string> tokens = new Dictionary<string, string>();
			using (NetworkStream stream = new NetworkStream(s, true))
			{
				byte[] head = new byte[12];
				while (Read(stream, head))
				{
					int cmd = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(head, 0));
					int len = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(head, 4));
					if (len < 12 || len > 1024 * 1024) return;
					byte[] body = new byte[len - 12];
					if (!Read(stream, body)) return;
					string name = body.Length >= 30 ? Encoding.UTF8.GetString(body, 0, 30).TrimEnd('\0') : "";
					switch (cmd)
					{
						case 69634:
							tokens[name] = Convert.ToHexString(body, 30, body.Length - 30).ToLowerInvariant();
							Send(stream, 131074, Int(0));
							break;
						case 263441:
						{
							string token;
							bool known = tokens.TryGetValue(name, out token);
							byte[] xml = Encoding.UTF8.GetBytes("<Result><Data>" + (known ? token : "") + "</Data></Result>");
							MemoryStream m = new MemoryStream();
							m.Write(Int(known ? 0 : 1));
							m.WriteByte(0);
							m.Write(xml);
							Send(stream, 263442, m.ToArray());
							break;
						}
						case 263443:
						{
							MemoryStream m = new MemoryStream();
							m.Write(Int(0));
							m.Write(BitConverter.GetBytes(0.0));
							Send(stream, 263444, m.ToArray());
							break;
						}
						case 1:
							Send(stream, 1, new byte[0]);
							break;
					}
				}
			}
		}

		static byte[] Int(int v) { return BitConverter.GetBytes(IPAddress.HostToNetworkOrder(v)); }

		static void Send(Stream stream, int cmd, byte[] body)
		{
			MemoryStream m = new MemoryStream();
			m.Write(Int(cmd));
			m.Write(Int(12 + body.Length));
			m.Write(Int(0));
			m.Write(body);
			try { stream.Write(m.ToArray()); } catch (Exception) { }
		}

		static bool Read(Stream stream, byte[] buffer)
		{
			int got = 0;
			try
			{
				while (got < buffer.Length)
				{
					int r = stream.Read(buffer, got, buffer.Length - got);
					if (r <= 0) return false;
					got += r;
				}
			}
			catch (Exception) { return false; }
			return true;
		}
	}
}

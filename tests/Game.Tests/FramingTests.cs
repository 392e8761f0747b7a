/*
 * Tests the game-server framing over a loopback socket. Tx's output is read raw, and hand-built
 * frames sent in awkward pieces must come out of RxSync whole. Frame builds those frames, and
 * Connect pairs a NetConnect with the accepted server socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>The game-server framing: Tx writes the 12-byte AppHeader, RxSync reads it back.</summary>
[Collection("statics")]
public class FramingTests
{
	/// <summary>
	/// The header is 12 bytes: the total length big-endian in bytes 0-3, the version in byte 4, the
	/// value 2 in byte 5, and zeros in the rest. A 10-byte body therefore makes a length of 22.
	/// </summary>
	static byte[] Frame(string json, byte version = 1)
	{
		byte[] body = Encoding.UTF8.GetBytes(json);
		byte[] frame = new byte[12 + body.Length];
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder(frame.Length)).CopyTo(frame, 0);
		frame[4] = version;
		frame[5] = 2;
		body.CopyTo(frame, 12);
		return frame;
	}

	static NetConnect Connect(TcpListener listener, out Socket server)
	{
		NetConnect conn = new NetConnect();
		conn._sock = new TcpClient();
		conn._sock.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
		server = listener.AcceptSocket();
		return conn;
	}

	[Fact]
	public void TxFramesAPacketAndRxSyncReadsSplitAndJoinedFrames()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Socket server;
		NetConnect conn = Connect(listener, out server);

		new Tx(conn).SendPacket("{\"op\":115}");
		byte[] got = new byte[64];
		// TCP may split the 22 bytes, so the receive call loops until all of them have come.
		int n = 0;
		while (n < 22) n += server.Receive(got, n, got.Length - n, SocketFlags.None);
		Assert.Equal(22, IPAddress.NetworkToHostOrder(BitConverter.ToInt32(got, 0)));
		Assert.Equal(new byte[] { 1, 2 }, new[] { got[4], got[5] });
		Assert.Equal("{\"op\":115}", Encoding.UTF8.GetString(got, 12, 10));

		RxSync rx = new RxSync(conn);
		rx.StartRead();
		new Thread(rx.DoRead) { IsBackground = true }.Start();
		string big = "{\"op\":4,\"msg\":\"" + new string('x', 2000) + "\"}";
		byte[] first = Frame("{\"op\":116}"), second = Frame(big);
		// Sending five bytes cuts the header mid-way. The pause lets them arrive alone before the
		// rest of the first frame and the whole second frame come in a single send.
		server.Send(first, 0, 5, SocketFlags.None);
		Thread.Sleep(50);
		byte[] rest = new byte[first.Length - 5 + second.Length];
		Array.Copy(first, 5, rest, 0, first.Length - 5);
		second.CopyTo(rest, first.Length - 5);
		server.Send(rest);

		string[] packets = new string[2];
		for (int i = 0; i < 2; i++)
		{
			// Read gives an empty string while nothing is queued, so each packet is polled for up
			// to five seconds.
			DateTime end = DateTime.Now.AddSeconds(5);
			while ((packets[i] = conn.Read()) == string.Empty && DateTime.Now < end) Thread.Sleep(10);
		}
		Assert.Equal("{\"op\":116}", packets[0]);
		Assert.Equal(big, packets[1]);
		rx.StopRead();
		server.Close();
		listener.Stop();
	}

	[Fact]
	public void AFrameOfAnotherVersionIsRefused()
	{
		AppHeader header = new AppHeader(Frame("{}", 3));
		Assert.False(header.IsValid());
		Assert.True(new AppHeader(Frame("{}")).IsValid());
		byte[] tooShort = Frame("");
		// A length of 8 is shorter than the 12-byte header.
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder(8)).CopyTo(tooShort, 0);
		Assert.False(new AppHeader(tooShort).IsValid());
	}
}

using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Servers;

/// <summary>
/// The player run as a process of its own, as a user runs it, against servers the test started:
/// commands go to its standard input, and what it prints is kept for the test to read.
/// </summary>
public sealed class PlayerProcess : IDisposable
{
	readonly Process process;
	readonly StringBuilder output = new StringBuilder();
	public readonly string DataDir;

	public PlayerProcess(ServerSet servers, string user, string dataDir = null)
	{
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
		string args = string.Format("Player.dll --game-port {0} --transfer-port {1} --http-port {2} --web-port {3} --data {4}",
			servers.Game.Port, servers.Transfer.Port, servers.Http.ApiPort, servers.Http.WebPort, DataDir);
		if (user != null) args += " --user " + user;
		ProcessStartInfo info = new ProcessStartInfo("dotnet", args)
		{
			WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
		};
		process = Process.Start(info);
		process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		process.BeginOutputReadLine();
	}

	public string Output { get { lock (output) return output.ToString(); } }

	public void Send(string command) { process.StandardInput.WriteLine(command); }

	/// <summary>Waits until the output holds the text (after the given position); false on timeout.</summary>
	public bool WaitFor(string text, int seconds = 20, int from = 0)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (DateTime.Now < end)
		{
			string o = Output;
			if (o.IndexOf(text, Math.Min(from, o.Length), StringComparison.Ordinal) >= 0) return true;
			if (process.HasExited) return false;
			Thread.Sleep(100);
		}
		return false;
	}

	/// <summary>What the screen shows under the named object (all of it when none is named).</summary>
	public string Show(string name = "")
	{
		int from = Output.Length;
		Send("show " + name);
		WaitFor("[scene", 10, from);
		int start = Output.IndexOf("[scene", from, StringComparison.Ordinal);
		if (start < 0) return "";
		WaitFor(Environment.NewLine + Environment.NewLine, 10, start);
		string o = Output;
		int end = o.IndexOf(Environment.NewLine + Environment.NewLine, start, StringComparison.Ordinal);
		return end < 0 ? o.Substring(start) : o.Substring(start, end - start);
	}

	/// <summary>Polls the screen until it shows the text; the last screen seen otherwise.</summary>
	public string ShowUntil(string text, string name = "", int seconds = 20)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		string screen;
		do { screen = Show(name); if (screen.Contains(text)) break; Thread.Sleep(300); } while (DateTime.Now < end);
		return screen;
	}

	public bool Exited(int seconds) { return process.WaitForExit(seconds * 1000); }

	public void Dispose()
	{
		try { if (!process.HasExited) { process.StandardInput.Close(); if (!process.WaitForExit(3000)) process.Kill(); } } catch (Exception) { }
	}
}

using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;

// A player that stays alive between commands, as one side of a network game: each Run sends commands to it and reads
// its output up to a marker. Players started with the same port and master-server folder find each other.
public sealed class LivePlayer : IDisposable
{
	readonly PlayerRun run = new PlayerRun();
	readonly Process process;
	readonly StringBuilder output = new StringBuilder();
	int marks;

	public LivePlayer(int port, string masterServer)
	{
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "player.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		info.Environment["XDG_DATA_HOME"] = run.Home;
		info.Environment["HOME"] = run.Home;
		info.Environment["NETWORK_PORT"] = port.ToString();
		info.Environment["MASTER_SERVER_FOLDER"] = masterServer;
		process = Process.Start(info);
		process.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
		process.ErrorDataReceived += (_, e) => { };
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
	}

	// A port no other run uses at the moment.
	public static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	// Sends the commands and returns what the player printed for them.
	public string Run(string commands)
	{
		string mark = "unknown command: __mark" + ++marks;
		int start;
		lock (output) start = output.Length;
		process.StandardInput.Write(commands.Replace(";", "\n") + "\n__mark" + marks + "\n");
		process.StandardInput.Flush();
		var clock = Stopwatch.StartNew();
		while (true)
		{
			lock (output)
			{
				int end = output.ToString().IndexOf(mark, start);
				if (end >= 0) return output.ToString(start, end - start);
			}
			Assert.True(clock.Elapsed < TimeSpan.FromMinutes(2) && !process.HasExited, "the player did not answer: " + commands);
			Thread.Sleep(20);
		}
	}

	public List<Walk.Control> Screen() => Walk.Parse(Run("screen"));

	public void Click(string text, string kind = "Button") => Run("click " + Walk.Find(Screen(), text, kind).Index);

	// The engine's log (Player.log in the player's data folder).
	public string Log() => File.ReadAllText(Path.Combine(run.Home, "unity3d", "Player.log"));

	// Quits the player, as a user closing the game.
	public void Dispose()
	{
		if (!process.HasExited)
		{
			process.StandardInput.WriteLine("quit");
			process.WaitForExit(10000);
		}
		run.Dispose();
	}
}

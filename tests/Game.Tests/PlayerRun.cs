using System.Diagnostics;

// Runs the player (the start program) with typed commands in a fresh game folder, as a user would.
public sealed class PlayerRun : IDisposable
{
	public readonly string Home = Directory.CreateTempSubdirectory("game-test-").FullName;

	public string Run(string commands)
	{
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "player.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		info.Environment["XDG_DATA_HOME"] = Home;
		info.Environment["HOME"] = Home;
		using var p = Process.Start(info);
		var err = p.StandardError.ReadToEndAsync();
		p.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		Assert.True(p.WaitForExit(120000), "the player did not end");
		return output + err.Result;
	}

	// The folder the game keeps its files in under a home folder: the one holding the Override folder it makes at start.
	public static string GameFolder(string home) => Directory.GetDirectories(home).First(d => Directory.Exists(Path.Combine(d, "Override")));

	public void Dispose() => Directory.Delete(Home, true);
}

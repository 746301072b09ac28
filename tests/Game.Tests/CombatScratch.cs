
public class CombatScratch
{
	[Fact]
	public void CombatScratchRun()
	{
		using var walk = new Walk();
		walk.ToMap();
		walk.Do("key Backspace;wait 2;type giveitem Torch 2;key Return;wait 2");
		walk.Click("Inventory");
		walk.Click("ItemTorch");
		walk.Click("Close");
		walk.Do("world 1000 0 1010;wait 5;world 1000 0 1010;wait 150");
		walk.Click("Fight them.");
		File.WriteAllText("/tmp/cmds.txt", walk.Commands);
		return;
		walk.Do("wait 20;key Space;wait 10;key F1;wait 60");
		File.WriteAllText("/tmp/s1.txt", walk.Run("level;screen"));
		File.Copy(Path.Combine(AppContext.BaseDirectory, "Player.log"), "/tmp/s1.log", true);
		walk.Do("key 6;wait 5;world 5 0.55 -7.5;wait 100;key 1;wait 30;key R;wait 30");
		File.WriteAllText("/tmp/s2.txt", walk.Run("screen"));
		File.Copy(Path.Combine(AppContext.BaseDirectory, "Player.log"), "/tmp/s2.log", true);
	}
}

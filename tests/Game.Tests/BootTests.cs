using System.IO;
using Xunit;

namespace Game.Tests
{
	// B1-B8: from the start to the farm's main screen.
	public class BootTests
	{
		static string Device(string file)
		{
			return Path.Combine(AssetBundleManager.GetDirectorySystem(), file);
		}

		[Fact]
		public void NewPlayerReachesTheMainScreenWithTheInitialSave()
		{
			using (GameRun run = new GameRun())
			{
				Assert.Contains("Download complete.", run.Screen());
				Assert.Equal("1.0.1.18.1", File.ReadAllText(Device("currentVersion.txt")).Trim());
				run.Do("click Button (OK Btn)", "click Button (Guest)", "wait 10");

				Assert.True(run.Get(() => MyPlayerInfo.loadComplete));
				Assert.Contains("level 1, coins 500, cash 0", run.Screen());
				Assert.Contains("IntroPanel_NGUI(Clone)", run.Screen());
				Assert.True(run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Initialized);
				Assert.True(File.Exists(Device("Android.local.sys")));
			}
		}

		[Fact]
		public void SecondStartLoadsThePlayerFromTheLocalSave()
		{
			using (GameRun run = new GameRun())
			{
				run.Do("click Button (OK Btn)", "click Button (Guest)", "wait 10");
				int player = run.Get(() => MyPlayerInfo.playerID);
				run.Restart();
				Assert.DoesNotContain("Download", run.Screen());
				run.Do("click Button (Start)", "wait 10");

				Assert.Equal(player, run.Get(() => MyPlayerInfo.playerID));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.accountStatus));
				Assert.Contains("level 1, coins 500, cash 0", run.Screen());
			}
		}
	}
}

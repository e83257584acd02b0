/*
 * Drives the game through a GameRun from its first start to the farm's main screen, covering the
 * data patch, the store prompt, the forbidden-package warning, guest login, the local save and the
 * intro. Each test builds its own GameRun in a using block, sends it click and wait commands
 * through Do, and reads the device's output through Screen and Started. It reads game state by
 * running lambdas inside the game through Get. NewPlayer and PastTheIntro are shared steps that
 * CombatTests and EventTests also call to reach a logged-in player. Tests that set
 * GAME_STABLE_VERSION or GAME_PACKAGES clear them in finally, because those are process-wide and
 * would reach later tests.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// From the start to the farm's main screen.
	public class BootTests
	{
		/// <summary>
		/// Resolves a file in the directory AssetBundleManager reports, so the assertions read the
		/// same files the game wrote.
		/// </summary>
		static string Device(string file)
		{
			return Path.Combine(AssetBundleManager.GetDirectorySystem(), file);
		}

		// The new player's way in: the patch ends, the guest button, the loading, the login.
		internal static void NewPlayer(GameRun run)
		{
			// The order matters: OK closes the finished patch, Guest starts the login, and the
			// 10-second wait lets loading and login end before callers read any state.
			run.Do("click Button (OK Btn)", "click Button (Guest)", "wait 10");
		}

		// A new player past the intro (skipped), on the farm's main screen after the given seconds.
		internal static void PastTheIntro(GameRun run, int seconds)
		{
			NewPlayer(run);
			// Skip ends the intro and OK closes the next prompt; each caller picks the wait, for
			// example 3 seconds in CombatTests and 2 in EventTests.
			run.Do("click Button (Skip)", "click Button (OK)", "wait " + seconds);
		}

		[Fact]
		public void TitleAndDataPatch()
		{
			using (GameRun run = new GameRun())
			{
				Assert.Contains("Download complete.", run.Screen());
				// Trim drops any surrounding whitespace in the file, so only the version text is
				// compared with the server's LiveDataVersion.
				Assert.Equal(GameServer.Server.LiveDataVersion, File.ReadAllText(Device("currentVersion.txt")).Trim());
				string login = run.Do("click Button (OK Btn)");
				Assert.Contains("Button (Guest)", login);
				Assert.DoesNotContain("dialog", login);
			}
		}

		[Fact]
		public void ADamagedBundleOnTheDeviceIsDownloadedAgain()
		{
			// The delegate gets the device folder before the game starts, so the bundle already
			// holds "damaged" when the patch check runs and must be replaced.
			using (GameRun run = new GameRun(device => File.WriteAllText(Path.Combine(device, "Documents.unity3d"), "damaged")))
			{
				Assert.Contains("Download complete.", run.Screen());
				Assert.NotEqual("damaged", File.ReadAllText(Device("Documents.unity3d")));
			}
		}

		[Fact]
		public void ANewerStableVersionSendsAFreshDeviceToTheStore()
		{
			// A stable version set above the game's own version makes the start show the store
			// prompt; finally clears it even when an assertion fails.
			Environment.SetEnvironmentVariable("GAME_STABLE_VERSION", "1.0.1.19.0");
			try
			{
				using (GameRun run = new GameRun())
				{
					Assert.Contains("Please update the game from the store. | Install | Quit", run.Screen());
					// OK is the Install choice, and it must both open the store redirect and quit
					// the device.
					string screen = run.Do("click Button (OK)", "wait 2");
					Assert.Contains("OpenURL: http://us.patch.example/fstryadmin/_redirect.php?store=google&type=upgrade", screen);
					Assert.Contains("[device] quit", screen);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_STABLE_VERSION", null);
			}
		}

		[Fact]
		public void AfterTheStorePromptAStartWithoutTheServerAsksForTheNetwork()
		{
			Environment.SetEnvironmentVariable("GAME_STABLE_VERSION", "1.0.1.19.0");
			try
			{
				// A device that has the game's data from an earlier patch.
				using (GameRun run = new GameRun(folder => File.WriteAllText(Path.Combine(folder, "currentVersion.txt"), GameServer.Server.LiveDataVersion)))
				{
					Assert.Contains("Please update the game from the store. | Install | Quit", run.Screen());
					run.Server.Stop();
					run.Restart();
					// Started holds the output of the restart, and the 2-second wait adds what
					// follows, so the network message is looked for in both.
					Assert.Contains("An Internet connection is required for the first login.", run.Started + run.Do("wait 2"));
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_STABLE_VERSION", null);
			}
		}

		[Fact]
		public void AListedHackToolOnTheDeviceShowsTheWarningWhoseButtonStopsTheGame()
		{
			try
			{
				Environment.SetEnvironmentVariable("GAME_PACKAGES", "com.android.chrome");
				using (GameRun run = new GameRun())
				{
					Assert.DoesNotContain("dialog", run.Started);
					// With only an unlisted package present, the start raises no dialog and
					// reaches the login screen.
					Assert.Contains("Button (Guest)", run.Do("click Button (OK Btn)"));

					Environment.SetEnvironmentVariable("GAME_PACKAGES", "com.android.chrome,cn.mm.gk");
					run.Restart();
					Assert.Contains("[device] dialog 1 \"Warning\": A forbidden program is running. The game will close. [Quit]", run.Started);
					Assert.Contains("[device] quit", run.Do("answer Warning ok"));
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_PACKAGES", null);
			}
		}

		[Fact]
		public void GuestLoginSavesTheDeviceAsLoginAndLoadsTheTables()
		{
			using (GameRun run = new GameRun())
			{
				NewPlayer(run);
				string device = run.Get(() => SystemInfo.deviceUniqueIdentifier);
				// Guest login stores the device's unique identifier as the saved login id.
				Assert.Equal(device, run.Get(() => PlayerPrefs.GetString(SAVEKEY.LOGIN_ID)));
				Assert.Equal("GameScene", run.Get(() => Application.loadedLevelName));
				// A non-empty villain pet table shows that the game tables loaded.
				Assert.NotEqual(0, run.Get(() => DB.instance.T_VillainPetDictionary.Count));
				Assert.Contains("MainUIPanel_NGUI(Clone)", run.Screen());
			}
		}

		[Fact]
		public void NewPlayerGetsTheInitialSaveAndTheIntro()
		{
			using (GameRun run = new GameRun())
			{
				NewPlayer(run);
				// The server account is found by the playerID the game holds, and its 500 coins
				// match the screen line.
				GameServer.Account account = run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)];
				Assert.True(account.Initialized);
				Assert.Equal(500, (int)account.Player["coin"]);
				Assert.Contains("level 1, coins 500, cash 0", run.Screen());
				Assert.Contains("IntroPanel_NGUI(Clone)", run.Screen());
				Assert.True(File.Exists(Device("Android.local.sys")));
			}
		}

		[Fact]
		public void SecondStartLoadsThePlayerFromTheLocalSave()
		{
			using (GameRun run = new GameRun())
			{
				NewPlayer(run);
				int player = run.Get(() => MyPlayerInfo.playerID);
				run.Restart();
				Assert.DoesNotContain("Download", run.Screen());
				run.Do("click Button (Start)", "wait 10");

				Assert.Equal(player, run.Get(() => MyPlayerInfo.playerID));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.accountStatus));
				Assert.Contains("level 1, coins 500, cash 0", run.Screen());
			}
		}

		[Fact]
		public void AnotherDeviceGetsThePlayerFromTheServer()
		{
			using (GameRun run = new GameRun())
			{
				NewPlayer(run);
				int player = run.Get(() => MyPlayerInfo.playerID);
				// The device id and the level are changed only on the server, so level 3 on screen
				// proves the player was fetched from the server and not read from the local save.
				run.Server.Accounts[player].DeviceID = "another device";
				run.Server.Accounts[player].Player["lvl"] = 3;
				run.Restart();
				run.Do("click Button (Start)", "wait 10");

				Assert.Equal(player, run.Get(() => MyPlayerInfo.playerID));
				Assert.Contains("level 3, coins 500", run.Screen());
			}
		}

		[Fact]
		public void AWrongPasswordShowsTheLoginAlert()
		{
			using (GameRun run = new GameRun())
			{
				string device = run.Get(() => SystemInfo.deviceUniqueIdentifier);
				// An account with the device's login id but another password is placed on the
				// server first, so the guest login is refused and playerID stays 0.
				run.Server.Accounts[5000] = new GameServer.Account { PlayerID = 5000, LoginID = device, Pwd = "another", Initialized = true };
				string screen = run.Do("click Button (OK Btn)", "click Button (Guest)", "wait 10");

				Assert.Contains("Wrong ID or password.", screen);
				Assert.Equal(0, run.Get(() => MyPlayerInfo.playerID));
			}
		}

		[Fact]
		public void WithTheServerGoneTheReturningPlayerPlaysFromTheLocalSave()
		{
			using (GameRun run = new GameRun())
			{
				NewPlayer(run);
				// Setting "intro" to 1 marks the intro as seen; the lambda returns 0 only because
				// Get needs a value.
				run.Get(() => { PlayerPrefs.SetInt("intro", 1); return 0; });
				run.Restart();
				// The server stops after the restart but before Start, so login fails and the farm
				// must come from the local save.
				run.Server.Stop();
				run.Do("click Button (Start)", "wait 20");

				Assert.False(run.Get(() => MyPlayerInfo.login));
				Assert.Contains("Build_Landmark_Prefab_(Clone)", run.Screen());
				Assert.Matches("player .*: level 1, coins 500,", run.Screen());
			}
		}

		[Fact]
		public void ThePlayerWhoSawTheIntroStartsOnTheMainScreen()
		{
			using (GameRun run = new GameRun())
			{
				NewPlayer(run);
				run.Get(() => { PlayerPrefs.SetInt("intro", 1); return 0; });
				run.Restart();
				run.Do("click Button (Start)", "wait 10");

				Assert.DoesNotContain("IntroPanel_NGUI(Clone)", run.Screen());
				Assert.Contains("MainUIPanel_NGUI(Clone)", run.Screen());
			}
		}
	}
}

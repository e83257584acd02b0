using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The managers with no screen of their own (sync, clocks, guards, network, popups, strings, cheat box).
	public class ManagerTests
	{
		static void Start(GameRun run)
		{
			BootTests.PastTheIntro(run, 2);
		}

		static GameServer.Account Account(GameRun run)
		{
			return run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)];
		}

		[Fact]
		public void ChangesReachTheServerWithinTwentySeconds()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				run.Get(() => { MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.MT_GAMEMONEY, 50); MyPlayerInfo.LevelUp(2); return 0; });
				run.Do("wait 21");

				Assert.Equal(run.Get(() => MyPlayerInfo.playerInfo.coin), (int)Account(run).Player["coin"]);
				Assert.True((int)Account(run).Player["coin"] >= 550);
				Assert.Equal(2, (int)Account(run).Player["lvl"]);
			}
		}

		// At login the server may ask for the device's save file (extra 2), or have the device drop its save of the
		// player and load the server's (extra 1); otherwise the device plays from its own save.
		[Fact]
		public void AtLoginTheServerTakesTheSaveFileOrRenewsIt()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				GameServer.Account account = Account(run);
				account.Player["lvl"] = 3;
				account.Extra = 2;
				run.Restart();
				run.Do("click Button (Start)", "wait 10");
				Assert.Contains("level 1, coins 500", run.Screen());
				Assert.NotEmpty(run.Server.Files["/db/" + account.PlayerID]);

				account.Extra = 1;
				run.Restart();
				run.Do("click Button (Start)", "wait 10");
				Assert.Contains("level 3, coins 500", run.Screen());
			}
		}

		// Friendly points regenerate with the clock; with tooltips on, past the first quests, a tip shows every 10 s.
		[Fact]
		public void FriendlyPointsComeBackAndTipsShowWithTime()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				run.Get(() => { MyPlayerInfo.playerInfo.frindlyPoint = 0; MyPlayerInfo.playerInfo.energy_DT = TSUtil.NowUnixTime() - 750; return 0; });
				run.Do("wait 2");
				Assert.Equal(2, run.Get(() => MyPlayerInfo.playerInfo.frindlyPoint));

				run.Do("click Option", "click ToolTip", "click Button (Close)");
				run.Get(() => { MyPlayerInfo.quest[20010] = new QUEST_INFO { questCD = 20010, questStatus = QUEST_STATUS.END }; return 0; });
				System.Threading.Thread.Sleep(10500);
				run.Do("wait 1");
				Assert.Matches("MainUIPanel_NGUI\\(Clone\\):.*\\| (Tap a field to plant crops\\.|Pets help your buildings work faster\\.|Visit friends to catch villains\\.)", run.Screen());
			}
		}

		[Fact]
		public void AClockMovedBackIsWarnedAndReported()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				run.Get(() => { PlayerPrefs.SetInt(SAVEKEY.TIME_HACK_CURRENT, TSUtil.NowUnixTime() + 3600); SceneManager.instance.timerManager.CheckTimeHackWarning(); return 0; });
				run.Do("wait 2");

				Assert.Contains("Error | The device clock was changed.", run.Screen());
				Assert.Single(Account(run).AbuseInfo);
				Assert.False(run.Get(() => PlayerPrefs.HasKey(SAVEKEY.TIME_HACK_INFO)));

				// A clock going forward is no warning.
				run.Do("click Button (OK)");
				run.Get(() => { SceneManager.instance.timerManager.CheckTimeHackWarning(); return 0; });
				run.Do("wait 2");
				Assert.DoesNotContain("The device clock was changed.", run.Screen());
				Assert.Single(Account(run).AbuseInfo);
			}
		}

		[Fact]
		public void WithoutTheServerTheGameGoesOfflineAndComesBack()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				int port = new System.Uri(run.Server.BaseUrl).Port;
				run.Server.Stop();
				// A change to send: its request fails.
				run.Get(() => { MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.MT_GAMEMONEY, 50); return 0; });
				run.Do("wait 21");
				Assert.False(run.Get(() => NetworkManager.instance.bOnline));
				Assert.True(run.Get(() => MainUIScript_NGUI.instance.offlineBtn.activeSelf));

				Account(run).Cash = 9;
				run.Server.Start(port);
				// The game probes the network again after 10.5 s of the device's clock.
				System.Threading.Thread.Sleep(11000);
				run.Do("wait 2");
				Assert.True(run.Get(() => NetworkManager.instance.bOnline));
				Assert.False(run.Get(() => MainUIScript_NGUI.instance.offlineBtn.activeSelf));
				Assert.Equal(9, run.Get(() => MyPlayerInfo.playerInfo.cash_money));
			}
		}

		// The device's push registration id goes to the account once, before the session's events; the next start
		// with the same id sends nothing.
		[Fact]
		public void PushRegistrationReachesTheAccountOnce()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				string push = Account(run).PushID;
				Assert.False(string.IsNullOrEmpty(push));
				Assert.Equal(run.Get(() => MyPlayerInfo.playerID) + " " + push, run.Get(() => PlayerPrefs.GetString(SAVEKEY.GCM_ID)));
				Assert.Equal(EVENTSTATE.NONE, run.Get(() => EventManager.Instance.eEventState));

				Account(run).PushID = null;
				run.Restart();
				run.Do("click Button (Start)", "wait 10");
				Assert.Null(Account(run).PushID);
			}
		}

		// The own profile shows the default picture; a friend's picture (uploaded to the server earlier, 3x2) is
		// downloaded once, and the friend list opened again takes it from the cache, though the server no longer has it.
		[Fact]
		public void FriendPicturesAreDownloadedOnceThenCached()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				// no picture of one's own: the default picture the app brings
				Assert.True(run.Get(() => MainUIScript_NGUI.instance.profileImage.mainTexture != null));
				GameServer.Account witch = run.Server.Accounts[18];
				run.Server.Files["/ucc/18/1.png"] = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 3, 0, 0, 0, 2, 8, 6, 0, 0, 0 };
				witch.Player["PicURL"] = run.Server.BaseUrl + "ucc/18/1.png";
				witch.Friends.Add(Account(run).PlayerID);
				Account(run).Friends.Add(18);

				run.Do("click Button (Friends)", "wait 1");
				Assert.Equal(3, run.Get(() => GameObject.Find("1/Picture").GetComponent<UITexture>().mainTexture.width));
				run.Server.Files.Clear();
				run.Do("click Button (Home)", "click Button (Friends)", "wait 1");
				Assert.Equal(3, run.Get(() => GameObject.Find("1/Picture").GetComponent<UITexture>().mainTexture.width));
			}
		}

		[Fact]
		public void TheCheatBoxIsGoneInAPlayerBuild()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				Assert.True(run.Get(() => MainUIScript_NGUI.instance.cheatTextField == null));
			}
		}
	}
}

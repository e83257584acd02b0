using System.Linq;
using Xunit;

namespace Game.Tests
{
	// Villains, hunting on a friend's farm, adventure, co-op, raid.
	public class CombatTests
	{
		const string VillainModel = "Villain_Crow_Prefab(Clone)";
		const string PetListOK = "PetListPanel_NGUI(Clone)/List/Grid/0/Btn Transform/Button (OK)";

		static GameRun MainScreen()
		{
			GameRun run = new GameRun();
			BootTests.PastTheIntro(run, 3);
			return run;
		}

		static int Villains(GameRun run)
		{
			return run.Get(() => SceneManager.instance.villainManager.villainDictionary.Count);
		}

		// The card quest 20018 done, then harvests until one spawns a villain (VILLAIN_CREATE_RATIO).
		static void SpawnVillain(GameRun run)
		{
			run.Get(() =>
			{
				MyPlayerInfo.AddQuest(new QUEST_INFO { questCD = 20018, questStatus = QUEST_STATUS.END });
				while (MyPlayerInfo.villain.Count == 0)
					VillainManager.instance.CreateVillainPet(SCENE_STATUS.MY_SCENE);
				return 0;
			});
		}

		[Fact]
		public void VillainOnTheOwnFarmIsHitForRewardsAndItsGhostCleared()
		{
			using (GameRun run = MainScreen())
			{
				SpawnVillain(run);
				Assert.Equal(1, Villains(run));
				int coins = run.Get(() => MyPlayerInfo.playerInfo.coin), exp = run.Get(() => MyPlayerInfo.playerInfo.Exp);

				// T_VillainPet 10034: 3 HP, 10 coins and 1 exp a hit, 30 coins and 2 exp for the last.
				run.Do("click " + VillainModel, "click " + VillainModel);
				Assert.Equal(1, run.Get(() => MyPlayerInfo.villain.Values.First().VillainHP));
				run.Do("click " + VillainModel);
				Assert.Equal(coins + 50, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(exp + 4, run.Get(() => MyPlayerInfo.playerInfo.Exp));
				Assert.Empty(run.Get(() => MyPlayerInfo.villain.Keys.ToArray()));
				Assert.Equal(CharacterIconStatus.VILLAIN_GHOST, run.Get(() => SceneManager.instance.villainManager.villainDictionary.Values.First().iconStatus));

				run.Do("click " + VillainModel);
				Assert.Equal(0, Villains(run));
				Assert.Equal(coins + 50, run.Get(() => MyPlayerInfo.playerInfo.coin));
			}
		}

		[Fact]
		public void VillainKeepsItsHitsOverARestart()
		{
			using (GameRun run = MainScreen())
			{
				SpawnVillain(run);
				run.Do("click " + VillainModel, "wait 3");
				run.Restart();
				run.Do("click Button (Start)", "wait 10");

				Assert.Equal(1, Villains(run));
				Assert.Equal(2, run.Get(() => MyPlayerInfo.villain.Values.First().VillainHP));
			}
		}

		[Fact]
		public void VillainsRaisedOnAFriendsFarmAreHuntedThere()
		{
			using (GameRun run = MainScreen())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				run.Server.Accounts[me].Friends.Add(18);
				run.Restart();
				run.Do("click Button (Start)", "wait 10");

				// The friend list's visit of the friend's farm: the first visit raises the villains.
				run.Get(() => { MainUIScript_NGUI.instance.VisitFriend(18); return 0; });
				run.Do("wait 10");
				GameServer.Hunt hunt = run.Server.Hunts[me + "/18"];
				int raised = hunt.Villains.Count;
				Assert.InRange(raised, 1, 3);
				Assert.Equal(raised, Villains(run));
				int coins = run.Get(() => MyPlayerInfo.playerInfo.coin);

				// Hit twice and go home: the friend's villain is not kept at home.
				run.Do("click " + VillainModel, "click " + VillainModel, "click Home", "wait 10");
				Assert.Equal(coins + 20, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(0, Villains(run));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.villain.Count));

				// Another day on the farm (the friend list now says raised): the villains are fetched, none raised anew.
				run.Restart();
				run.Do("click Button (Start)", "wait 10");
				run.Get(() => { MainUIScript_NGUI.instance.VisitFriend(18); return 0; });
				run.Do("wait 10");
				Assert.Equal(raised, Villains(run));
				Assert.Same(hunt, run.Server.Hunts[me + "/18"]);
				run.Do("click " + VillainModel, "click " + VillainModel, "click " + VillainModel, "wait 2");
				Assert.Equal(coins + 70, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(raised - 1, hunt.Villains.Count);
				Assert.Equal(raised == 1 ? 2 : 1, run.Get(() => FriendListScript_NGUI.GetMyFriendInfo(18).VillainStatus));
			}
		}

		[Fact]
		public void RaidIsOpenedFromTheListFoughtAndWon()
		{
			using (GameRun run = MainScreen())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				run.Get(() => MyPlayerInfo.playerInfo.lvl = 10);
				string screen = run.Do("click Button (Raid)", "wait 2");
				Assert.Contains("RaidListPanel_NGUI(Clone)", screen);
				screen = run.Do("click 10001", "wait 3");
				Assert.Equal(2, run.Server.Raids[me].Stat);
				Assert.Equal(100, run.Server.Raids[me].TargetScore);
				Assert.Contains("RaidPanel_NGUI(Clone): 100/100", screen);

				// The witch (a friend) invited.
				run.Server.Accounts[me].Friends.Add(18);
				run.Do("click Invite Btn", "wait 2", "click Slot 0", "click Button (Help)", "wait 2", "click FriendListPanel_Common_NGUI(Clone)/Button (Close)");
				Assert.Contains(18, run.Server.Raids[me].Invited);

				// Join with the puppy from the pet list, then the mini-game.
				run.Do("click Join Btn", "click 0", "click " + PetListOK, "click Button (OK)", "wait 2");
				Assert.Equal("Puppy", (string)run.Server.Raids[me].Joins[me]["petNM"]);
				for (int i = 0; i < 40 && run.Server.Raids[me].Stat == 2; i++)
					run.Do("click Target Button", "wait 0.5");

				// 17 taps of the puppy beat the boss's 100 points: the raid is won, and the owner takes the reward.
				Assert.Equal(3, run.Server.Raids[me].Stat);
				Assert.True(run.Server.Raids[me].CurrentScore >= 100);
				screen = run.Do("wait 5", "click No Btn", "click Status Btn", "wait 2");
				Assert.Contains("Raid success | The boss was beaten!", screen);
				Assert.False(run.Server.Raids.ContainsKey(me));
			}
		}

		// The co-op building (bought in the market, W-jobs) on the farm.
		static void PlaceCoopBuilding(GameRun run)
		{
			run.Get(() =>
			{
				DEPLOY_INFO deploy = new DEPLOY_INFO { seqno = MyPlayerInfo.GetLastSeq(), posX = 15, posY = 47, dir = 1, objCD = "16001" };
				MyPlayerInfo.AddDeploy(deploy);
				SceneManager.instance.worldManager.CreateObject(deploy);
				return 0;
			});
		}

		[Fact]
		public void CooperationIsOpenedJoinedAndDone()
		{
			using (GameRun run = MainScreen())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				PlaceCoopBuilding(run);
				string screen = run.Do("wait 2", "click Button (Cooperation)", "wait 2");
				Assert.Contains("CooperationPanel_NGUI(Clone): Co-op | Bread | x5 | 1h | 100CP", screen);

				// Open the bread co-op for 100 coins (T_Cooperation 1).
				screen = run.Do("click 0", "click Button (OK)", "wait 2");
				Assert.Equal(400, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(2, run.Server.Coops[me].Stat);
				Assert.Equal(2, run.Get(() => MyPlayerInfo.playerInfo.COOP_Stat));

				// The witch (a friend) asked for help.
				run.Server.Accounts[me].Friends.Add(18);
				run.Do("click Button (Cooperation)", "wait 2", "click Button (Main)", "wait 2", "click Slot 0", "click Button (Help)", "wait 2", "click FriendListPanel_Common_NGUI(Clone)/Button (Close)");
				Assert.Contains(18, run.Server.Coops[me].Invited);

				// A friend's pets bring the 100 points (on the friend's device), then the owner takes the result.
				GameServer.Coop coop = run.Server.Coops[me];
				coop.Joins["18/1"] = new Newtonsoft.Json.Linq.JObject { ["friendID"] = 18, ["playerNM"] = "Witch", ["petseq"] = 1, ["petCD"] = 30001, ["score"] = 100 };
				coop.CurrentScore = 100;
				coop.Stat = 3;
				screen = run.Do("click Button (Cooperation)", "wait 2");
				Assert.Contains("Rank.1 | Witch", screen);
				screen = run.Do("click Button (Main)", "click Button (OK)", "wait 2");
				Assert.Contains("The co-op succeeded!", screen);
				// Closed until the hour is over.
				Assert.Equal(0, run.Server.Coops[me].Stat);
				Assert.Equal(0, run.Get(() => MyPlayerInfo.playerInfo.COOP_Stat));
				Assert.Contains("Co-op | Closes in", run.Do("click Button (OK)", "click Button (Cooperation)"));
			}
		}

		[Fact]
		public void PetsSentOnAnAdventureAreSpedUpAndBringTheRewards()
		{
			using (GameRun run = MainScreen())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				// The adventure center, bought in the market for 400 coins and dragged onto free ground.
				WorldTests.Buy(run, "BUILDING", 3);
				string screen = run.Do("wait 2", "click Build_Adventure_Prefab0(Clone)", "wait 1");
				Assert.Contains("AdventurePanel_NGUI(Clone): Adventure |", screen);
				run.Do("click Add 0", "click 0", "click " + PetListOK, "wait 2");
				Assert.Equal(PET_STATUS.ADVENTURE, run.Get(() => MyPlayerInfo.pet.Values.First().petstatus));

				// No gems to speed it up.
				screen = run.Do("click Button (SpeedUp Btn)");
				Assert.Contains("Not enough gems", screen);

				// With 10 gems bought (server balance; seen at the next start), the speed-up ends it.
				run.Server.Accounts[me].Cash = 10;
				run.Restart();
				run.Do("click Button (Start)", "wait 10", "click Build_Adventure_Prefab1(Clone)", "click Button (SpeedUp Btn)");
				run.Do("click Button (OK)", "wait 3");
				Assert.Equal(7, run.Server.Accounts[me].Cash);
				Assert.Equal(7, run.Get(() => MyPlayerInfo.playerInfo.cash_money));

				// The end bubble: T_Adventure 50001 gives 2 of item 80001, 50 coins and 10 exp (level 2 and its 100 coins) for the one pet.
				int wheat = run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "80001"));
				screen = run.Do("click Build_Adventure_Prefab0(Clone)", "wait 5");
				Assert.Contains("level 2, coins 250", screen);
				Assert.Equal(wheat + 2, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "80001")));
				Assert.Equal(2, run.Get(() => MyPlayerInfo.pet.Values.First().petstatus));
			}
		}

		[Fact]
		public void SoloRaidIsFoughtWithThePetChosenInTheList()
		{
			using (GameRun run = MainScreen())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				// Player and puppy at level 10 (levelling: other jobs).
				run.Get(() => MyPlayerInfo.playerInfo.lvl = MyPlayerInfo.pet.Values.First().petlvl = 10);
				string screen = run.Do("click Button (Raid)", "wait 2", "click 10002", "wait 1", "click 0", "click " + PetListOK, "wait 3");
				Assert.Equal(10002, run.Server.Raids[me].CD);
				Assert.Contains("35/35 | Lv.10 Puppy", screen);

				// Battle: the puppy's 35 taps, then the result's reward (T_SoloRaid 10002).
				run.Do("click Status Btn", "wait 3");
				for (int i = 0; i < 40 && !run.Screen().Contains("Solo Reward Btn"); i++)
					run.Do("click Target Button", "wait 0.5");
				run.Do("click Solo Reward Btn", "wait 2");
				Assert.False(run.Server.Raids.ContainsKey(me));
			}
		}

		[Fact]
		public void SoloRaidLeftPastItsTimeEndsAtItsButton()
		{
			using (GameRun run = MainScreen())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				run.Get(() => MyPlayerInfo.playerInfo.lvl = MyPlayerInfo.pet.Values.First().petlvl = 10);
				run.Do("click Button (Raid)", "wait 2", "click 10002", "wait 1", "click 0", "click " + PetListOK, "wait 3", "click Close Btn", "wait 2");

				// Its two minutes over (the server's clock), the raid button opens it failed, and its button takes the result.
				run.Server.Raids[me].EndDT = 0;
				run.Do("click Button (Raid)", "wait 2");
				string screen = run.Do("click Status Btn", "wait 3");
				Assert.Contains("Raid failed | The boss got away.", screen);
				Assert.DoesNotContain("[error]", screen);
				Assert.DoesNotContain("RaidPanel_NGUI", run.Screen());
				Assert.False(run.Server.Raids.ContainsKey(me));
			}
		}

		[Fact]
		public void CooperationNeedsItsCoinsAndCanBeGivenUp()
		{
			using (GameRun run = MainScreen())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				PlaceCoopBuilding(run);
				// The magic potion co-op costs 999 gems: refused.
				string screen = run.Do("wait 2", "click Button (Cooperation)", "wait 2", "click 1", "click Button (OK)", "wait 2");
				Assert.Contains("Not enough gems", screen);
				Assert.False(run.Server.Coops.ContainsKey(me));

				// The bread co-op opened and given up: gone from the server and open to start again, 100 coins spent.
				run.Do("click Button (OK)", "click Button (Cooperation)", "wait 2", "click 0", "click Button (OK)", "wait 2");
				Assert.Equal(2, run.Server.Coops[me].Stat);
				run.Do("click Button (Cooperation)", "wait 2", "click Button (Give Up)", "click Button (OK)", "wait 2");
				Assert.False(run.Server.Coops.ContainsKey(me));
				Assert.Equal((int)COOP_STATUS.COOP_AVAILABLE, run.Get(() => MyPlayerInfo.playerInfo.COOP_Stat));
				Assert.Equal(400, run.Get(() => MyPlayerInfo.playerInfo.coin));
			}
		}

		[Fact]
		public void RaidWaitsForLevelTenAndItsContinueNeedsGems()
		{
			using (GameRun run = MainScreen())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				Assert.DoesNotContain("RaidListPanel_NGUI", run.Do("click Button (Raid)", "wait 2"));

				// At level 10: the raid opened and joined, every target missed, so the boss stands.
				run.Get(() => MyPlayerInfo.playerInfo.lvl = 10);
				run.Do("click Button (Raid)", "wait 2", "click 10001", "wait 3", "click Join Btn", "click 0", "click " + PetListOK, "click Button (OK)", "wait 3");
				for (int i = 0; i < 30 && !run.Screen().Contains("Continue Btn"); i++)
					run.Do("wait 2");
				Assert.Equal(0, run.Server.Raids[me].CurrentScore);
				Assert.Equal(2, run.Server.Raids[me].Stat);

				// Another go costs 20 gems, and the player has none.
				string screen = run.Do("click Continue Btn", "click Continue/Contents/OK Btn");
				Assert.Contains("Not enough gems", screen);
				Assert.Equal(0, run.Server.Accounts[me].Cash);
			}
		}
	}
}

using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Quests, the tutorial, the intro story, level-up, the story book.
	public class QuestTests
	{
		// A new player skips the intro story; the first (tutorial) quest's dialogue opens.
		static GameRun NewPlayerPastIntro()
		{
			GameRun run = new GameRun();
			BootTests.PastTheIntro(run, 10);
			return run;
		}

		[Fact]
		public void IntroStoryPlaysOverPlayer18sFarmAndEndsOnTheOwnFarm()
		{
			using (GameRun run = new GameRun())
			{
				run.Do("click Button (OK Btn)", "click Button (Guest)", "wait 10");
				Assert.Contains("IntroPanel_NGUI(Clone): A witch found an empty farm.", run.Screen());
				Assert.Equal(18, run.Get(() => FriendPlayerInfo.playerID));
				Assert.Equal(SCENE_STATUS.INTRO_SCENE, run.Get(() => SceneManager.instance.sceneStatus));

				Assert.Contains("Skip the story?", run.Do("click Button (Skip)"));
				run.Do("click Button (Cancel)", "wait 45");

				Assert.Equal(1, run.Get(() => PlayerPrefs.GetInt("intro")));
				Assert.Equal(SCENE_STATUS.MY_SCENE, run.Get(() => SceneManager.instance.sceneStatus));
				Assert.DoesNotContain("IntroPanel_NGUI", run.Screen());
				Assert.Contains("Hello PET_", run.Screen());
			}
		}

		[Fact]
		public void TutorialStartsWithTheFirstQuestAndResumesAfterARestart()
		{
			using (GameRun run = NewPlayerPastIntro())
			{
				run.Do("click Dialogue", "click Quest Main Accept");
				Assert.Equal(1, run.Get(() => MyPlayerInfo.playerInfo.tutorial));
				Assert.Equal((int)TUTORIAL_STEP.STEP_0_0, run.Get(() => TUTORIAL_TABLE.step));
				Assert.Contains("TutorialPanel_NGUI(Clone): Puppy | Let me show you around.", run.Screen());

				run.Do("click Dialogue", "click Dialogue", "wait 3");
				Assert.Equal((int)TUTORIAL_STEP.STEP_0_2, run.Get(() => TUTORIAL_TABLE.step));
				Assert.True(run.Get(() => SceneManager.instance.villainManager.GetVillain(1) != null));
				run.Do("click Dialogue", "click Dialogue");
				Assert.Equal((int)TUTORIAL_STEP.STEP_0_3, run.Get(() => TUTORIAL_TABLE.step));
				Assert.Contains("Tap the villain.", run.Screen());

				run.Restart();
				run.Do("click Button (Start)", "wait 10");
				Assert.Equal(QUEST_STATUS.PROGRESS, run.Get(() => MyPlayerInfo.GetQuest(20001).questStatus));
				Assert.Equal((int)TUTORIAL_STEP.STEP_0_0, run.Get(() => TUTORIAL_TABLE.step));
				Assert.Contains("TutorialPanel_NGUI(Clone): Puppy | Let me show you around.", run.Screen());
			}
		}

		// A returning player (on the server) past the tutorial quests, with 3 wheat, an extra quest waiting for a pet
		// (30001: give 3 wheat for 30 coins, 5 exp and a pet snack) and the pocket items given; the device showed the intro.
		static GameRun PlayerPastTheTutorialQuests(int pocketSlots, params int[] pocketItems)
		{
			GameRun run = new GameRun();
			string device = run.Get(() => SystemInfo.deviceUniqueIdentifier);
			GameServer.Account farm = run.Server.Accounts[18];
			GameServer.Account me = new GameServer.Account { PlayerID = 5000, LoginID = device, Pwd = device, DeviceID = device, Initialized = true,
				Player = (JObject)farm.Player.DeepClone() };
			me.Player["invenMax"] = "[8," + pocketSlots + ",5,0,0,0]";
			foreach (int datatype in new[] { SYNCDATA_DATATYPE.DT_DEPLOY, SYNCDATA_DATATYPE.DT_PET, SYNCDATA_DATATYPE.DT_WORLD })
				foreach (var row in farm.Table(datatype))
					me.Table(datatype)[row.Key] = (JObject)row.Value.DeepClone();
			foreach (int done in new[] { 20001, 20002, 20009, 20011, 20003, 20010, 20013, 21001, 21004, 20018 })
				me.Table(SYNCDATA_DATATYPE.DT_QUEST)[done.ToString()] = new JObject { ["questCD"] = done, ["questStatus"] = QUEST_STATUS.END };
			me.Table(SYNCDATA_DATATYPE.DT_QUEST)["30001"] = new JObject { ["questCD"] = 30001, ["questStatus"] = QUEST_STATUS.START };
			foreach (int item in new[] { 80001 }.Concat(pocketItems))
				me.Table(SYNCDATA_DATATYPE.DT_INVEN)[item + "/2"] = new JObject { ["PlayerID"] = me.PlayerID, ["CD"] = item, ["CD_type"] = 2, ["cnt"] = item == 80001 ? 3 : 1 };
			run.Server.Accounts[me.PlayerID] = me;
			run.Get(() => { PlayerPrefs.SetInt("intro", 1); return 0; });
			run.Do("click Button (OK Btn)", "click Button (Guest)", "wait 10");
			return run;
		}

		// StoryBookScript is empty: the panel opens full screen (the farm takes no taps) and closes as another panel opens
		// from the HUD (ShowPanel hides all others first).
		[Fact]
		public void StoryBookOpensAndCloses()
		{
			using (GameRun run = PlayerPastTheTutorialQuests(5))
			{
				Assert.False(run.Get(() => UIManagerScript.instance.HaveFullScreenPanel()));
				run.Do("click Button (Story Book)");
				Assert.True(run.Get(() => UIManagerScript.instance.IsActivePanel(UI_PANEL.STORYBOOK_PANEL)));
				Assert.True(run.Get(() => GameObject.Find("StoryBookPanelManager(Clone)") != null));
				Assert.True(run.Get(() => UIManagerScript.instance.HaveFullScreenPanel()));

				Assert.Contains("OptionPanel_NGUI(Clone)", run.Do("click Option"));
				Assert.False(run.Get(() => UIManagerScript.instance.IsActivePanel(UI_PANEL.STORYBOOK_PANEL)));
				Assert.True(run.Get(() => GameObject.Find("StoryBookPanelManager(Clone)") == null));
			}
		}

		// A pet of the farm holds the extra quest; a tap on the pet hands it out.
		static string TakeQuestFromPet(GameRun run)
		{
			return run.Do("click Pet_Puppy_Prefab(Clone)", "click Dialogue");
		}

		[Fact]
		public void QuestPetHandsOutADeliveryQuestThatThePlayerGivesUp()
		{
			using (GameRun run = PlayerPastTheTutorialQuests(5))
			{
				Assert.Equal(1, run.Get(() => SceneManager.instance.characterManager.GetExtraQuestTotalCount()));
				Assert.Contains("Witch! Could you spare 3 wheat?", run.Do("click Pet_Puppy_Prefab(Clone)"));
				Assert.Equal(QUEST_STATUS.PROGRESS_READY, run.Get(() => MyPlayerInfo.GetQuest(30001).questStatus));

				Assert.Contains("Give 3 wheat. | 3/3 | Done", run.Do("click Dialogue"));
				Assert.Contains("Give up", run.Do("click Quest Sub Cancel"));
				run.Do("click PopupPanel(Clone)/Type1/Button (OK)");

				Assert.Equal(QUEST_STATUS.END, run.Get(() => MyPlayerInfo.GetQuest(30001).questStatus));
				Assert.Equal(3, run.Get(() => MyPlayerInfo.GetInventoryItemCnt((int)INVEN_TYPE.ITEM, "80001")));
				Assert.Equal(1000, run.Get(() => MyPlayerInfo.playerInfo.coin));
			}
		}

		[Fact]
		public void DeliveryQuestTakesTheItemsItAsksFor()
		{
			using (GameRun run = PlayerPastTheTutorialQuests(5))
			{
				TakeQuestFromPet(run);
				run.Do("click Quest Sub Accept");
				Assert.Equal(QUEST_STATUS.COMPLETE, run.Get(() => MyPlayerInfo.GetQuest(30001).questStatus));
				Assert.Contains("Complete!", run.Screen());

				run.Do("click 30001", "click Quest Sub Accept");
				Assert.Equal(QUEST_STATUS.END, run.Get(() => MyPlayerInfo.GetQuest(30001).questStatus));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.GetInventoryItemCnt((int)INVEN_TYPE.ITEM, "80001")));
				Assert.Equal(1, run.Get(() => MyPlayerInfo.GetInventoryItemCnt((int)INVEN_TYPE.ITEM, "88102")));
				Assert.Equal(1030, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(5, run.Get(() => MyPlayerInfo.playerInfo.Exp));
			}
		}

		[Fact]
		public void FullPocketKeepsTheQuestOpenWithoutRewards()
		{
			using (GameRun run = PlayerPastTheTutorialQuests(1, 82001))
			{
				TakeQuestFromPet(run);
				run.Do("click Quest Sub Accept", "click 30001");
				Assert.Contains("Your pocket is full.", run.Do("click Quest Sub Accept"));

				Assert.Equal(QUEST_STATUS.COMPLETE, run.Get(() => MyPlayerInfo.GetQuest(30001).questStatus));
				Assert.Equal(3, run.Get(() => MyPlayerInfo.GetInventoryItemCnt((int)INVEN_TYPE.ITEM, "80001")));
				Assert.Equal(1000, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.playerInfo.Exp));
			}
		}

		// A new player plays the tutorial's chapters and the quest chain by typed commands alone; each chapter
		// ends at step 0 (saved), each quest is rewarded and the next one offered.
		[Fact]
		public void ANewPlayerPlaysTheTutorialChaptersAndTheQuestChain()
		{
			const string plant = "click ProductListPanel_NGUI(Clone)/Panel (ScrollList)/UIGrid/0";
			using (GameRun run = NewPlayerPastIntro())
			{
				// Chapter 0 (20001): the first pet and the crow, driven off by taps; then wheat is planted on a field.
				run.Do("click Dialogue", "click Quest Main Accept", "click Dialogue", "click Dialogue", "wait 3", "click Dialogue", "click Dialogue");
				Assert.Contains("Tap the villain.", run.Screen());
				run.Do("click Villain_Crow_Prefab(Clone)", "click Villain_Crow_Prefab(Clone)", "click Villain_Crow_Prefab(Clone)", "wait 1", "click Villain_Crow_Prefab(Clone)", "wait 1");
				Assert.Equal(0, run.Get(() => TUTORIAL_TABLE.step));
				Assert.Contains("Plant wheat on a field. | 1/1 | Done", run.Do("click Crop_Farm_Prefab0(Clone)", plant, "wait 5"));
				run.Do("click Quest Main Accept", "click Popup Reward Panel/Quest Main Accept", "wait 1");
				Assert.Equal(QUEST_STATUS.END, run.Get(() => MyPlayerInfo.GetQuest(20001).questStatus));
				Assert.Equal(QUEST_STATUS.PROGRESS_READY, run.Get(() => MyPlayerInfo.GetQuest(20002).questStatus));

				// Chapter 1 (20002): the quest's market shortcut is pointed at; the player buys a flower pot through it.
				run.Do("click 20002", "click Dialogue");
				Assert.Equal((int)TUTORIAL_STEP.STEP_1_0, run.Get(() => TUTORIAL_TABLE.step));
				run.Do("click Condition Market");
				Assert.Equal(0, run.Get(() => TUTORIAL_TABLE.step));
				run.Do("click Grid (Market)/0", "wait 1", "drag 400 240 290 137", "click Button (OK)", "click Button (Cancel)", "wait 1");
				Assert.Contains("Have 2 flower pots on your farm. | 2/2 | Done", run.Do("click 20002"));
				// its reward levels the player up: the level's gift (a gem, 2 golden eggs) and the level-up panel
				run.Do("click Quest Sub Accept", "wait 1");
				Assert.Equal(2, run.Get(() => MyPlayerInfo.playerInfo.lvl));
				Assert.Equal(1, run.Get(() => MyPlayerInfo.playerInfo.cash_money));
				Assert.Equal(2, run.Get(() => MyPlayerInfo.GetInventoryItemCnt((int)INVEN_TYPE.ITEM, "85000")));
				Assert.Contains("LevelupPanel_NGUI(Clone): Level 2!", run.Screen());
				run.Do("click Popup Reward Panel/Quest Main Accept", "click PopupPanel(Clone)/Event/Button (OK)",
					"click LevelupPanel_NGUI(Clone)/Panel (UI)/Contents/Button (OK)", "wait 1");
				Assert.DoesNotContain("LevelupPanel_NGUI", run.Screen());

				// Chapter 2 (20009): a product on the field, the pet dragged onto it to work, cheered up, the harvest.
				run.Do("click 20009");
				Assert.Contains("Pets help on the farm.", run.Screen());
				run.Do("click Dialogue", "click Quest Main Accept", "click Dialogue", "click Dialogue");
				Assert.Contains("Tap the field.", run.Screen());
				run.Do("tap 400 240", plant, "wait 3", "click Dialogue", "click Dialogue");
				Assert.Contains("Hold your pet and drag it to the field.", run.Screen());
				run.Do("hold 450 240 400 250", "click Dialogue", "click Dialogue");
				Assert.Contains("Tap your pet to cheer it up.", run.Screen());
				run.Do("click Pet_Puppy_Prefab(Clone)", "click Pet_Puppy_Prefab(Clone)");
				Assert.Contains("Harvest the wheat.", run.Screen());
				run.Do("tap 400 240", "wait 3");
				Assert.Equal(0, run.Get(() => TUTORIAL_TABLE.step));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.playerInfo.tutorial));
				run.Do("click Quest Main Accept", "click Popup Reward Panel/Quest Main Accept");
				Assert.Equal(QUEST_STATUS.END, run.Get(() => MyPlayerInfo.GetQuest(20009).questStatus));

				// Chapter 3 (20011): the growing wheat is sped up for free, then harvested.
				run.Do("click Dialogue", "click Quest Main Accept", "click Dialogue", "click Dialogue", "tap 400 240", plant, "wait 3",
					"click Dialogue", "click Dialogue", "tap 400 240");
				Assert.Contains("Speed it up for free.", run.Screen());
				run.Do("click Button (SpeedUp Btn)", "wait 3", "tap 400 240", "wait 3");
				Assert.Equal(0, run.Get(() => TUTORIAL_TABLE.step));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.playerInfo.tutorial));
				run.Do("click Quest Main Accept", "click Popup Reward Panel/Quest Main Accept");
				Assert.Equal(QUEST_STATUS.END, run.Get(() => MyPlayerInfo.GetQuest(20011).questStatus));
				Assert.Equal(1, run.Get(() => MyPlayerInfo.playerInfo.cash_money));

				// 20003, 20010: a bakery from the market shortcut's building tab, placed on free ground; its bread counts.
				run.Do("click 20003", "click Dialogue", "click Condition Market", "click Grid (Market)/4", "wait 1", "drag 400 240 330 200",
					"click Button (OK)", "click Button (Cancel)", "wait 1", "click 20003", "click Quest Sub Accept", "wait 1",
					"click Popup Reward Panel/Quest Main Accept");
				Assert.Equal(QUEST_STATUS.END, run.Get(() => MyPlayerInfo.GetQuest(20003).questStatus));
				run.Do("click 20010", "click Dialogue", "click Quest Main Accept", "click Build_Bakery_Prefab0(Clone)", "wait 4");
				Assert.Equal(1, run.Get(() => MyPlayerInfo.GetInventoryItemCnt((int)INVEN_TYPE.ITEM, "81001")));
				Assert.Contains("Bake one bread. | 1/1 | Done", run.Do("click 20010"));
				run.Do("click Quest Sub Accept", "wait 1", "click Popup Reward Panel/Quest Main Accept", "click PopupPanel(Clone)/Event/Button (OK)",
					"click LevelupPanel_NGUI(Clone)/Panel (UI)/Contents/Button (OK)", "wait 1");
				Assert.Equal(QUEST_STATUS.END, run.Get(() => MyPlayerInfo.GetQuest(20010).questStatus));

				// 20013 (step 6_1): the pet is tired; the player gives it love from its info panel (a first tap may take its gift).
				run.Do("click Dialogue", "click Quest Main Accept", "click Pet_Puppy_Prefab(Clone)");
				if (!run.Screen().Contains("PetInfoPanel_NGUI(Clone)"))
					run.Do("click Pet_Puppy_Prefab(Clone)");
				Assert.Contains("Give your tired pet love. | 1/1 | Done", run.Do("click Button (Love_Happiness)"));
				run.Do("click Quest Main Accept", "click Popup Reward Panel/Quest Main Accept", "wait 1");
				Assert.Equal(0, run.Get(() => MyPlayerInfo.playerInfo.tutorial));

				// 21001 (step 7_1): the three egg pieces it gives are put together in the inventory.
				run.Do("click Dialogue", "click Quest Main Accept", "click Inventory");
				Assert.Contains("Egg piece | Three pieces make a golden egg. | 5/99", run.Screen());
				run.Do("click Grid (Inventory)/4", "click Grid (Inventory)/4/Button (Item Btn)", "click Egg Piece/Button (OK)", "wait 2");
				Assert.Contains("Put 3 egg pieces together. | 3/3 | Done", run.Screen());
				run.Do("click Quest Main Accept", "click Popup Reward Panel/Quest Main Accept", "wait 1");

				// 21004 (step 8_1): the gift box it gives is opened from the inventory.
				run.Do("click Dialogue", "click Quest Main Accept", "click Inventory", "click Grid (Inventory)/5", "click Grid (Inventory)/5/Button (Item Btn)", "wait 2");
				Assert.Contains("Open a gift box. | 1/1 | Done", run.Screen());
				run.Do("click Quest Main Accept", "click Popup Reward Panel/Quest Main Accept", "wait 1");

				// 20018 (step 9_1): a cake is made from the bread in the magic workshop; the tutorial quests are done.
				run.Do("click Dialogue", "click Quest Main Accept", "click Build_Workshop_Prefab0_(Clone)", "click Grid/1/Material0/Sprite_1");
				Assert.Contains("Make a cake", run.Screen());
				run.Do("click Quest Main Accept", "click Popup Reward Panel/Quest Main Accept", "wait 1");
				Assert.Equal(QUEST_STATUS.END, run.Get(() => MyPlayerInfo.GetQuest(20018).questStatus));
				Assert.Equal(0, run.Get(() => TUTORIAL_TABLE.step));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.playerInfo.tutorial));

				// Then the pet book opens, and a villain comes to the own farm after a harvest (a chance each harvest).
				Assert.Contains("PetBookPanel_NGUI(Clone): Pet book", run.Do("click Pet Book"));
				run.Do("click Button (Close)");
				for (int harvest = 0; harvest < 10 && !run.Screen().Contains("Villain_"); harvest++)
					run.Do("click Crop_Farm_Prefab0(Clone)", plant, "wait 35", "click Crop_Wheat_Prefab4(Clone)", "wait 5");
				Assert.Contains("Villain_Crow_Prefab(Clone)", run.Screen());
			}
		}
	}
}

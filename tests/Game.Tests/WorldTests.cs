/*
 * Drives the farm's world features end to end through a GameRun harness, starting each test from a
 * new player placed past the intro by BootTests.PastTheIntro. Tests send clicks, taps, drags,
 * pinches and waits through run.Do and read the text it returns or run.Screen, while run.Get
 * evaluates a function inside the game and hands its value back, which is how state is both read
 * and changed (setters return 0 because Get needs a result). Balances are checked against
 * run.Server.Accounts and the client's MyPlayerInfo copy. The helpers StartPlacing, Place and Buy
 * are internal static so other tests can reuse the same drag onto tile 10,42.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The farm's world jobs, from the main screen.
	public class WorldTests
	{
		/// <summary>
		/// Path of the first row in the product list grid that opens when a field is clicked; tests
		/// append it to "click " to pick that product.
		/// </summary>
		const string FirstRow = "ProductListPanel_NGUI(Clone)/Panel (ScrollList)/UIGrid/0";

		// A new player past the intro, on the farm's main screen.
		static GameRun Farm()
		{
			// Each test builds its own run inside a using block, so nothing carries over between
			// tests.
			GameRun run = new GameRun();
			BootTests.PastTheIntro(run, 5);
			return run;
		}

		static PRODUCE_STATUS Plot(GameRun run)
		{
			// Looks up the tile object for the currently selected sequence number
			// (MainUIScript_NGUI.SelectSeq), so it reports whichever plot was last selected.
			return run.Get(() => SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq].produceStatus);
		}

		static int Wheat(GameRun run)
		{
			// Counts items with key "80001" in the inventory. Tests compare this count before and
			// after an action rather than assuming a starting value.
			return run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "80001"));
		}

		// The player has 5 cash (as after a purchase): the server's balance and the client's copy of it.
		static void GiveFiveCash(GameRun run)
		{
			// Sets the server's balance and the client's copy separately so that they agree. The
			// speed-up tests then expect one unit spent, going from 5 to 4 on the server and,
			// where checked, on the client too.
			run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Cash = 5;
			run.Get(() => MyPlayerInfo.playerInfo.cash_money = 5);
		}

		[Fact]
		public void PlantingWheatSpendsCoinsAndSeedsThePlot()
		{
			using (GameRun run = Farm())
			{
				Assert.Contains("Choose a product | Wheat", run.Do("click Crop_Farm_Prefab0(Clone)"));
				// The commander flies to the plot and plants it; the cost floats up over it.
				Assert.Contains("WorldUIPanel(Clone): -10", run.Do("click " + FirstRow, "wait 3"));
				// Extra time after the floating cost appears, so the coin counter and the field
				// prefab have settled before they are read.
				run.Do("wait 2");

				// Planting costs 10, matching the "-10" above; the screen's 490 means the new
				// player starts at 500.
				Assert.Contains("coins 490", run.Screen());
				// The deploy record for the selected plot now carries a product key, which shows
				// the planting reached player data and not only the screen.
				Assert.Equal("99001", run.Get(() => MyPlayerInfo.GetDeploy(MainUIScript_NGUI.instance.SelectSeq).productKey));
				Assert.Contains("Crop_Farm_Prefab1(Clone)", run.Screen());
			}
		}

		[Fact]
		public void HarvestingRipeWheatFillsTheInventory()
		{
			using (GameRun run = Farm())
			{
				int before = Wheat(run);
				// 35 seconds is enough for the planted field to reach the Crop_Wheat_Prefab4 state
				// that the next assert looks for.
				run.Do("click Crop_Farm_Prefab0(Clone)", "click " + FirstRow, "wait 35");
				Assert.Contains("Crop_Wheat_Prefab4(Clone)", run.Screen());
				run.Do("click Crop_Wheat_Prefab4(Clone)", "wait 5");

				// One harvest adds 2 to the count and gives exp 2, and the plot returns to EMPTY,
				// ready to be planted again.
				Assert.Equal(before + 2, Wheat(run));
				Assert.Contains("exp 2", run.Screen());
				Assert.Equal(PRODUCE_STATUS.EMPTY, Plot(run));
			}
		}

		[Fact]
		public void RottenWheatIsRestoredWithServerCashOrDiscarded()
		{
			using (GameRun run = Farm())
			{
				// Waiting 100 seconds goes past ripeness until the field shows the rot prefab.
				run.Do("click Crop_Farm_Prefab0(Clone)", "click " + FirstRow, "wait 100");
				Assert.Contains("Crop_Farm_Rot_Prefab(Clone)", run.Screen());

				Assert.Contains("Restore", run.Do("click Crop_Farm_Rot_Prefab(Clone)"));
				// With no cash, OK on Restore only brings a "not have enough gems" message, and
				// the second OK dismisses it.
				Assert.Contains("not have enough gems", run.Do("click Button (OK)"));
				run.Do("click Button (OK)");

				GiveFiveCash(run);
				run.Do("click Crop_Farm_Rot_Prefab(Clone)", "click Button (OK)", "wait 5");
				// After a paid restore the plot is back at FRUIT and the server balance has
				// dropped from 5 to 4.
				Assert.Equal(PRODUCE_STATUS.FRUIT, Plot(run));
				Assert.Equal(4, run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Cash);

				// After another 70 seconds the restored crop has rotted again; this time Cancel
				// discards it, which removes the rot prefab and empties the plot.
				run.Do("wait 70", "click Crop_Farm_Rot_Prefab(Clone)", "click Button (Cancel)", "wait 5");
				Assert.DoesNotContain("Crop_Farm_Rot_Prefab(Clone)", run.Screen());
				Assert.Equal(PRODUCE_STATUS.EMPTY, Plot(run));
			}
		}

		[Fact]
		public void APetPutToWorkOnAGrowingFieldWorksThere()
		{
			using (GameRun run = Farm())
			{
				const string Row = "PetListPanel_NGUI(Clone)/List/Grid/0";
				// A 5 second wait leaves the field growing (Crop_Farm_Prefab1), so its menu offers
				// Add Creature, which opens the pet list.
				run.Do("click Crop_Farm_Prefab0(Clone)", "click " + FirstRow, "wait 5", "click Crop_Farm_Prefab1(Clone)", "click Button (Add Creature)");
				run.Do("click " + Row, "click " + Row + "/Btn Transform/Button (OK)", "wait 3");

				// Takes the first key in the character dictionary, so the check assumes the pet
				// that was sent is the first one listed.
				int pet = run.Get(() => SceneManager.instance.characterManager.characterDictionary.Keys.First());
				Assert.Equal(pet, run.Get(() => MyPlayerInfo.GetDeploy(MainUIScript_NGUI.instance.SelectSeq).petSeq));
			}
		}

		[Fact]
		public void SpeedingUpProductionSpendsServerCashAndRipensTheCrop()
		{
			using (GameRun run = Farm())
			{
				run.Do("click Crop_Farm_Prefab0(Clone)", "click " + FirstRow, "wait 5");
				GiveFiveCash(run);
				Assert.Contains("Producing | Wheat", run.Do("click Crop_Farm_Prefab1(Clone)"));
				// Speed up is paid from the 5 cash given above; the crop jumps straight to its
				// ripe prefab, and both balances end at 4.
				run.Do("click Button (SpeedUp Btn)", "click Button (OK)", "wait 5");

				Assert.Contains("Crop_Wheat_Prefab4(Clone)", run.Screen());
				Assert.Equal(4, run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Cash);
				Assert.Equal(4, run.Get(() => MyPlayerInfo.playerInfo.cash_money));
			}
		}

		static int Flowerpots(GameRun run, bool placed)
		{
			// placed picks the count of deployed objects with key "13001"; otherwise it counts the
			// same key held in the inventory.
			return placed ? run.Get(() => MyPlayerInfo.GetSameKindDeployCount("13001")) : run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.OBJECT, "13001"));
		}

		[Fact]
		public void AStoredObjectIsPlacedOnTheFarm()
		{
			using (GameRun run = Farm())
			{
				// Both counts are taken before any action, so the asserts below check changes (-1
				// stored, +1 placed) rather than absolute values.
				int stored = Flowerpots(run, false), placed = Flowerpots(run, true);
				// The inventory's flower pot row, then its "place" button.
				const string Row = "InventoryPanel_NGUI(Clone)/Panel (UI)/Panel (Main)/Contents/Drag Panel/Grid (Inventory)/0";
				run.Do("click Inventory", "click " + Row, "click " + Row + "/Button (Item Btn)", "wait 1");
				// Under the camera there is no open ground: OK places nothing.
				run.Do("click Button (OK)");
				// A failed placement leaves the stored count unchanged, so the object goes back to
				// the inventory rather than being used up.
				Assert.Equal(stored, Flowerpots(run, false));

				// The player drags the range from the middle of the screen onto free open ground (tile 10,42).
				run.Do("drag 400 240 290 137", "click Button (Rotation)", "click Button (OK)", "wait 1");

				Assert.Equal(stored - 1, Flowerpots(run, false));
				Assert.Equal(placed + 1, Flowerpots(run, true));
				// The Rotation button disappears once the object is placed, which shows the
				// placing range has closed.
				Assert.DoesNotContain("Button (Rotation)", run.Screen());
			}
		}

		[Fact]
		public void DesignModeSellsAndStoresPlacedObjects()
		{
			using (GameRun run = Farm())
			{
				int stored = Flowerpots(run, false);
				Assert.Contains("Design mode", run.Do("click Design"));
				run.Do("click Deco_Flowerpot_Prefab_(Clone)");
				// The sell dialog quotes 4, and after Save the coins read 504 (500 + 4).
				Assert.Contains("Sell Flower pot? | Sell price | 4", run.Do("click Button (Design Sell)"));
				run.Do("click Button (OK)", "click Button (Save)", "wait 1");

				Assert.Contains("coins 504", run.Screen());
				Assert.Equal(0, Flowerpots(run, true));
				Assert.DoesNotContain("Deco_Flowerpot", run.Screen());
				// A sold object does not go back to the inventory, so the stored count stays as it
				// was before.
				Assert.Equal(stored, Flowerpots(run, false));
			}
		}

		[Fact]
		public void DesignModeTurnsAPlacedObjectOnSaveAndUndoesItOnClose()
		{
			using (GameRun run = Farm())
			{
				// Reads the rotation of the first deployed object with key "13001", so it can be
				// compared after the rotate is closed without saving and after it is saved.
				int dir = run.Get(() => MyPlayerInfo.deploy.Values.First(d => d.objCD == "13001").dir);
				// Closing design mode undoes the turn.
				run.Do("click Design", "click Deco_Flowerpot_Prefab_(Clone)", "click Button (Design Rotation)", "click DesignPanel_NGUI(Clone)/Panel/Button (Close)", "wait 1");
				Assert.Contains("Deco_Flowerpot_Prefab_(Clone)", run.Screen());
				// Closing design mode without saving leaves the saved rotation as it was.
				Assert.Equal(dir, run.Get(() => MyPlayerInfo.deploy.Values.First(d => d.objCD == "13001").dir));

				run.Do("click Design", "click Deco_Flowerpot_Prefab_(Clone)", "click Button (Design Rotation)", "click Button (Save)", "wait 1");

				Assert.NotEqual(dir, run.Get(() => MyPlayerInfo.deploy.Values.First(d => d.objCD == "13001").dir));
				// After Save the object is listed as Deco_Flowerpot_Prefab(Clone), without the
				// underscore its name has in design mode, and the test asserts that name.
				Assert.Contains("Deco_Flowerpot_Prefab(Clone)", run.Screen());
			}
		}

		[Fact]
		public void DesignModeStoresAPlacedObjectInTheInventory()
		{
			using (GameRun run = Farm())
			{
				int stored = Flowerpots(run, false);
				run.Do("click Design", "click Deco_Flowerpot_Prefab_(Clone)", "click Button (Design Inventory)", "click Button (Save)", "wait 1");

				// Storing in design mode moves the object back to the inventory (+1 stored, 0
				// placed) and leaves coins at 500, so storing, unlike selling, pays nothing.
				Assert.Equal(stored + 1, Flowerpots(run, false));
				Assert.Equal(0, Flowerpots(run, true));
				Assert.Contains("coins 500", run.Screen());
			}
		}

		[Fact]
		public void OpeningNewLandSpendsItsCostAndAddsTheSector()
		{
			using (GameRun run = Farm())
			{
				// Two taps on the same spot: as at 250 176 below, the first tap selects and the
				// second brings up the text. Here that text refuses to open the land.
				Assert.Contains("You cannot open this land yet.", run.Do("tap 170 136", "tap 170 136"));
				run.Do("click Button (OK)");

				run.Do("tap 250 176");
				Assert.Contains("BaseTile_Bluefog_Prefab(Clone)", run.Screen());
				// The info panel lists the land's cost of 100 coins; Extend then leaves 500 - 100
				// = 400.
				Assert.Contains("Open new land. Needs landmark level 1. | Cost | Speed up | 5 | 100 | Coins", run.Do("tap 250 176"));
				run.Do("click Button (Extend)", "wait 5");

				Assert.Contains("coins 400", run.Screen());
				// Opening land is checked in two places: player data gains world "1005" and the
				// world manager reports index (4, 44) as opened.
				Assert.True(run.Get(() => MyPlayerInfo.GetWorld("1005") != null));
				Assert.True(run.Get(() => SceneManager.instance.worldManager.IsOpenedIndex(4, 44)));
			}
		}

		[Fact]
		public void UpgradingTheLandmarkSpendsCoinsAndWheatAndRaisesItsLevel()
		{
			using (GameRun run = Farm())
			{
				// The panel shows 200 coins and "3/2" wheat, meaning 3 are held and 2 are needed.
				// Upgrading leaves 300 coins and 1 wheat.
				Assert.Contains("200 | Coins | 3/2 | Wheat", run.Do("click Build_Landmark_Prefab_(Clone)"));
				run.Do("click Button (Upgrade)", "wait 1");
				Assert.Contains("coins 300", run.Screen());
				Assert.Equal(1, Wheat(run));
				Assert.Contains("Time left", run.Do("click Build_Landmark_Prefab_(Clone)"));

				run.Do("wait 12");
				// The upgrade takes effect only when its timer runs out; during the 12 second wait
				// the landmark shows "Time left".
				Assert.Equal(2, run.Get(() => MyPlayerInfo.GetLandMarkLevel()));
			}
		}

		[Fact]
		public void TheLandmarkUpgradeIsSpedUpWithServerCashOnly()
		{
			using (GameRun run = Farm())
			{
				// The second click on the landmark, after the upgrade has started, opens its timer
				// panel, where Upgrade Btn is the speed-up.
				run.Do("click Build_Landmark_Prefab_(Clone)", "click Button (Upgrade)", "wait 1", "click Build_Landmark_Prefab_(Clone)");
				Assert.Contains("not have enough gems", run.Do("click Button (Upgrade Btn)"));
				run.Do("click Button (OK)");
				// Refusing for lack of gems leaves the landmark at level 1 with its timer still
				// running.
				Assert.Equal(1, run.Get(() => MyPlayerInfo.GetLandMarkLevel()));

				GiveFiveCash(run);
				run.Do("click Build_Landmark_Prefab_(Clone)", "click Button (Upgrade Btn)", "click Button (OK)", "wait 2");
				Assert.Equal(2, run.Get(() => MyPlayerInfo.GetLandMarkLevel()));
				Assert.Equal(4, run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Cash);
			}
		}

		[Fact]
		public void TheMagicWorkshopMixesBreadIntoAPotion()
		{
			using (GameRun run = Farm())
			{
				// A loaf of bread from the bakery (not on a new farm).
				run.Get(() => { T_Item bread = DB.instance.GetT_Item("81001"); MyPlayerInfo.AddInventoryItem(OBJECT_KIND.ITEM, bread, 1); MyPlayerInfo.UpdateInventoryItemCnt(OBJECT_KIND.ITEM, bread, 1); return 0; });
				Assert.Contains("Magic potion | (0/99) | Coin | 10 | Bread | 1/1", run.Do("click Build_Workshop_Prefab0_(Clone)"));
				run.Do("click Sprite_1", "wait 5");
				// Mixing costs 10 coins and the one loaf (500 to 490, bread 1 to 0). After 35 more
				// seconds a click collects one item "82001" and exp 5.
				Assert.Contains("coins 490", run.Screen());
				Assert.Equal(0, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "81001")));

				run.Do("wait 35", "click Build_Workshop_Prefab0_(Clone)", "wait 5");
				Assert.Equal(1, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "82001")));
				Assert.Contains("exp 5", run.Screen());
			}
		}

		[Fact]
		public void TheMagicWorkshopUpgradeWaitsForLevelTwo()
		{
			using (GameRun run = Farm())
			{
				run.Do("click Build_Workshop_Prefab0_(Clone)");
				string info = run.Do("click Button (Upgrade)");
				// Below level 2 the upgrade info states the requirement, and, as the next assert
				// checks, shows no Upgrade button.
				Assert.Contains("Upgrade needs level 2 | Coin | 1000 | Wheat | 3/5", info);
				Assert.DoesNotContain("Button (Upgrade)", info);
			}
		}

		[Fact]
		public void TheMagicWorkshopUpgradesAtLevelTwoWithItsCoinsAndWheat()
		{
			using (GameRun run = Farm())
			{
				// Level 2 and exactly 1000 coins meet the level and coin terms, so only the wheat
				// (3 of 5) is short.
				run.Get(() => { MyPlayerInfo.playerInfo.lvl = 2; MyPlayerInfo.playerInfo.coin = 1000; return 0; });
				run.Do("click Build_Workshop_Prefab0_(Clone)");
				// Its one material, wheat, is short: no upgrade button.
				Assert.DoesNotContain("Button (Upgrade)", run.Do("click Button (Upgrade)"));

				// A wheat harvest brings the 2 wheat missing.
				run.Do("click Button (Close)", "click Crop_Farm_Prefab0(Clone)", "click " + FirstRow, "wait 35", "click Crop_Wheat_Prefab4(Clone)", "wait 5");
				// Planting during the harvest spent coins, so the balance is set back to 1000, the
				// upgrade's coin cost; the upgrade then leaves exactly 0 coins and 0 wheat.
				run.Get(() => MyPlayerInfo.playerInfo.coin = 1000);
				run.Do("click Build_Workshop_Prefab0_(Clone)");
				Assert.Contains("Wheat | 5/5", run.Do("click Button (Upgrade)"));
				// The Upgrade button inside Upgrade Info is the one that confirms; the bare
				// "Button (Upgrade)" click only opens the info.
				run.Do("click Upgrade Info/Button (Upgrade)", "wait 2");
				Assert.Equal(0, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(0, Wheat(run));
			}
		}

		static CharacterIconStatus PetIcon(GameRun run)
		{
			// Reads the icon state of the first character listed, which is the farm's one pet in
			// the gift test.
			return run.Get(() => SceneManager.instance.characterManager.characterDictionary.Values.First().iconStatus);
		}

		[Fact]
		public void TappingAPetThatOffersAGiftTakesTheGift()
		{
			using (GameRun run = Farm())
			{
				int before = Wheat(run);
				// 300 seconds of game time is enough for the pet to show the GIFT icon. Tapping it
				// adds 1 to the count and clears the icon to NONE.
				run.Do("wait 300");
				Assert.Equal(CharacterIconStatus.GIFT, PetIcon(run));
				run.Do("click Pet_Puppy_Prefab(Clone)", "wait 2");

				Assert.Equal(before + 1, Wheat(run));
				Assert.Equal(CharacterIconStatus.NONE, PetIcon(run));
			}
		}

		static float[] Camera(GameRun run)
		{
			// Returns the main camera's x, y and orthographic size, in that order, as indices 0, 1
			// and 2.
			return run.Get(() => new[] { UnityEngine.Camera.main.transform.position.x, UnityEngine.Camera.main.transform.position.y, UnityEngine.Camera.main.orthographicSize });
		}

		[Fact]
		public void DraggingPansTheFarmWithinItsBoundsAndPinchingZoomsWithinItsLimits()
		{
			using (GameRun run = Farm())
			{
				// The first quest accepted, a field's product list open: the farm takes pinches (no full-screen panel).
				run.Do("click Dialogue", "click Quest Main Accept", "click Crop_Farm_Prefab0(Clone)");
				// The world follows the finger: 100 and 40 pixels at 3/240 world units a pixel.
				run.Do("drag 400 240 300 200");
				// Starting from x = 8, a 100 pixel drag at 3/240 world units a pixel moves the
				// camera 100 × 0.0125 = 1.25, giving 9.25.
				Assert.Equal(9.25f, Camera(run)[0], 3);
				Assert.Equal(3.79f, Camera(run)[1], 2);
				// A long drag up from the fog stops at the farm's top edge (TL).
				run.Do("drag 200 190 600 0");
				// A long drag would pass the top edge, but y is held at 3.875.
				Assert.Equal(3.875f, Camera(run)[1], 3);

				// Fingers together: full zoom-out (0.33) hides the info and menu; apart: full zoom-in (0.11) shows them again.
				run.Do("pinch 300 100");
				Assert.Equal(0.33f, run.Get(() => MainUIScript_NGUI.instance.viewPort.fullSize), 3);
				// The asserted pairs give an orthographic size of fullSize × 15: 0.33 × 15 = 4.95
				// and 0.11 × 15 = 1.65.
				Assert.Equal(4.95f, Camera(run)[2], 3);
				Assert.True(run.Get(() => MainUIScript_NGUI.instance.hideUI));
				run.Do("pinch 100 200");
				Assert.Equal(0.11f, run.Get(() => MainUIScript_NGUI.instance.viewPort.fullSize), 3);
				Assert.Equal(1.65f, Camera(run)[2], 3);
				Assert.False(run.Get(() => MainUIScript_NGUI.instance.hideUI));

			}
		}

		[Fact]
		public void TheTutorialHoldsTheFarmStillUntilTheCrowIsDrivenOff()
		{
			using (GameRun run = Farm())
			{
				// The tutorial points at the crow: the view camera's drag scale is 0.
				run.Do("click Dialogue", "click Quest Main Accept", "click Dialogue", "click Dialogue");
				// With the drag scale at 0, the same drag that moves the camera to 9.25 elsewhere
				// leaves x at 8.
				run.Do("drag 400 240 300 200");
				Assert.Equal(8f, Camera(run)[0], 3);

				// Step 0_3: three hits leave its ghost, a tap on the ghost drives it off and ends the step.
				Assert.Contains("Tap the villain.", run.Do("wait 3", "click Dialogue", "click Dialogue"));
				run.Do("click Villain_Crow_Prefab(Clone)", "click Villain_Crow_Prefab(Clone)", "click Villain_Crow_Prefab(Clone)", "wait 1");
				// After three hits the prompt is still showing; only the fourth tap, on the ghost,
				// ends the step.
				Assert.Contains("Tap the villain.", run.Screen());
				run.Do("click Villain_Crow_Prefab(Clone)", "wait 1");
				Assert.DoesNotContain("Tap the villain.", run.Screen());
				Assert.DoesNotContain("Villain_Crow_Prefab", run.Screen());
				// The tutorial field drops to 0 once the crow is driven off, and the same drag now
				// pans to 9.25 as in the panning test.
				Assert.Equal(0, run.Get(() => MyPlayerInfo.playerInfo.tutorial));
				run.Do("drag 400 240 300 200");
				Assert.Equal(9.25f, Camera(run)[0], 3);
			}
		}

		[Fact]
		public void APetDraggedOntoTheWorkingWorkshopWorksThere()
		{
			using (GameRun run = Farm())
			{
				run.Get(() => { T_Item bread = DB.instance.GetT_Item("81001"); MyPlayerInfo.AddInventoryItem(OBJECT_KIND.ITEM, bread, 1); MyPlayerInfo.UpdateInventoryItemCnt(OBJECT_KIND.ITEM, bread, 1); return 0; });
				// Starts a mix first so that the workshop is working when the pet is dropped on
				// it.
				run.Do("click Build_Workshop_Prefab0_(Clone)", "click Sprite_1", "wait 5");
				// A long press on the pet picks it up; it is let go over the workshop.
				run.Do("hold 390 207 340 145", "wait 1");

				Assert.True(run.Get(() =>
				{
					int pet = SceneManager.instance.characterManager.characterDictionary.Keys.First();
					// Finds the workshop as the tile object whose key is "14000", then checks both
					// sides of the link: the workshop's deploy names the pet, and the pet's record
					// names the workshop.
					int workshop = SceneManager.instance.worldManager.tileObjectDictionary.Values.First(t => t.objectData.KeyIndex == "14000").sequentialNo;
					return MyPlayerInfo.GetDeploy(workshop).petSeq == pet && MyPlayerInfo.GetPet(pet).objectno == workshop;
				}));
			}
		}

		[Fact]
		public void ATouchOnEmptyGroundClosesTheOpenPanel()
		{
			using (GameRun run = Farm())
			{
				// The first quest's panel, where the quests' view shows it, waits for its answer before taps reach the farm.
				run.Do("click Dialogue", "click Quest Main Accept");
				run.Do("click Crop_Farm_Prefab0(Clone)");
				Assert.Contains("ProductListPanel_NGUI(Clone)", run.Screen());
				// Point 20,20 is used as empty ground. The tap closes the product list, since the
				// quest panel was already answered.
				run.Do("tap 20 20");
				Assert.DoesNotContain("ProductListPanel_NGUI(Clone)", run.Screen());
			}
		}

		// Runs in the game: the object goes from the inventory to the placing range, as a stored object does when placed.
		internal static int StartPlacing(string key)
		{
			// The object is first added to the inventory and its count set, so the placement that
			// follows takes it from there, as a stored object would.
			T_Object tObject = DB.instance.GetT_Object(key);
			MyPlayerInfo.AddInventoryItem(OBJECT_KIND.OBJECT, tObject, 1);
			MyPlayerInfo.UpdateInventoryItemCnt(OBJECT_KIND.OBJECT, tObject, 1);
			SceneManager.instance.worldManager.CreateObject(key);
			UIManagerScript.instance.ShowPanel(UI_PANEL.OBJECTINSTALL_PANEL);
			// Sets the install type to USE, the same type a stored object uses when placed. The
			// method returns 0 so it fits the Func<int> that Place passes to run.Get.
			MainUIScript_NGUI.instance.objectInstallType = OBJECT_INSTALL_TYPE.USE;
			return 0;
		}

		// Places an object on tile 10,42: start placing, drag the range there, OK.
		internal static void Place(GameRun run, System.Func<int> start)
		{
			run.Get(start);
			// The drag from screen 400,240 to 290,137 is the same one that reaches tile 10,42 in
			// the placing test.
			run.Do("wait 1", "drag 400 240 290 137", "click Button (OK)", "wait 1");
		}

		// Buys the market tab's row and places it on tile 10,42 the same way, then closes the range (it stays open to buy more).
		internal static void Buy(GameRun run, string tab, int row)
		{
			// Cancel is needed after OK because a bought object's range stays open for further
			// purchases.
			run.Do("click Market", "click " + tab, "click Grid (Market)/" + row, "wait 1", "drag 400 240 290 137", "click Button (OK)", "click Button (Cancel)", "wait 1");
		}

		[Fact]
		public void TheScarecrowHarvestsAndPlantsEveryFieldForCoins()
		{
			using (GameRun run = Farm())
			{
				Place(run, () => StartPlacing("12999"));

				// With no ripe field, Harvest only reports "Nothing to do."
				Assert.Contains("Nothing to do.", run.Do("click Build_Scarecrow_Prefab0(Clone)", "wait 2", "click Button (Harvest)"));
				run.Do("click Button (OK)");

				int before = Wheat(run);
				run.Do("click Crop_Farm_Prefab0(Clone)", "click " + FirstRow, "wait 40");
				run.Do("click Build_Scarecrow_Prefab0(Clone)", "wait 2");
				Assert.Contains("Harvest 1 fields? | Harvest all | 100", run.Do("click Button (Harvest)"));
				run.Do("click Button (OK)", "wait 10");

				// The harvest fee is 100 (500 to 390). Harvesting one field adds 2 to the count
				// and exp 2, as a hand harvest does, and cash stays 0.
				Assert.Contains("coins 390, cash 0, exp 2", run.Screen());
				Assert.Equal(before + 2, Wheat(run));

				// Plant all: the service fee and the seeds of both empty fields.
				run.Do("click Build_Scarecrow_Prefab0(Clone)", "wait 2", "click Button (Farm Seed)");
				Assert.Contains("Plant 2 fields with Wheat? | Plant all | 100", run.Do("click " + FirstRow));
				run.Do("click Button (OK)", "wait 10");
				// Plant all costs the 100 fee plus 10 seeds for each of 2 fields: 390 - 120 = 270.
				Assert.Contains("coins 270", run.Screen());
				// Counts tile objects with key "11000" that are growing, which is 2 once both
				// fields are planted.
				Assert.Equal(2, run.Get(() => SceneManager.instance.worldManager.tileObjectDictionary.Values.Count(t => t.objectData.KeyIndex == "11000" && t.IsGrowing())));
			}
		}

		[Fact]
		public void TheScarecrowPlantsNothingWhenTheCoinsCoverTheFeeButNotTheSeedsToo()
		{
			using (GameRun run = Farm())
			{
				Place(run, () => StartPlacing("12999"));
				run.Get(() => MyPlayerInfo.playerInfo.coin = 110);
				run.Do("click Build_Scarecrow_Prefab0(Clone)", "wait 2", "click Button (Farm Seed)");
				// 110 coins cover the 100 fee but not the fee plus 2 × 10 seeds (120). The whole
				// order is refused, and not even the fee is taken.
				Assert.Contains("Plant 2 fields with Wheat? | Plant all | 100 | 20", run.Do("click " + FirstRow));
				Assert.Contains("You do not have enough coins.", run.Do("click Button (OK)", "wait 10"));
				Assert.Equal(110, run.Get(() => MyPlayerInfo.playerInfo.coin));
			}
		}

		[Fact]
		public void TheMagicBagMenuOpensItsMagicItemMixes()
		{
			using (GameRun run = Farm())
			{
				Place(run, () => StartPlacing("18000"));
				Assert.Contains("POCKET1", run.Do("click Build_Magicbag_Prefab0(Clone)"));
				// Grid row 2 leads to "Coming soon", while row 0 opens a mix recipe with its coin
				// cost and ingredient count.
				Assert.Contains("Coming soon", run.Do("click MagicBagPanel_NGUI(Clone)/Panel/Drag Panel/Grid/2"));
				run.Do("click Button (OK)");
				Assert.Contains("Magic bag | Lucky box | (1/10) | Coin | 20 | Magic potion | 0/1", run.Do("click MagicBagPanel_NGUI(Clone)/Panel/Drag Panel/Grid/0"));
			}
		}

		[Fact]
		public void APictureFrameShowsAPictureFromTheGalleryUploadsAndDeletesIt()
		{
			using (GameRun run = Farm())
			{
				Buy(run, "DECORATION", 2);
				Assert.Contains("Picture frame | Gallery | Delete", run.Do("click Deco_Frame_Prefab(Clone)"));
				// run.Picture takes the image bytes and returns the name used to pick it through
				// the device gallery.
				string picture = run.Picture(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 1, 2 });
				Assert.Contains("[device] picked " + picture, run.Do("click Button (Gallery)", "pick " + picture));
				run.Do("wait 2");
				// The picture's UCC record stores in data the value that later has to equal the
				// uppercase hex MD5 of the file the server keeps.
				string md5 = run.Get(() => MyPlayerInfo.GetUCC(UccManager.Instance.UccSeq).data);
				int player = run.Get(() => MyPlayerInfo.playerID), frame = run.Get(() => UccManager.Instance.UccSeq);

				// The upload goes with the next start's sync; the server keeps the picture as /ucc/<player>/<frame>.png.
				run.Restart();
				run.Do("click Button (Start)", "wait 10");
				// The server's Files field is read by reflection as a dictionary from path to
				// bytes. Its key format is shown in the asserts below.
				var files = (System.Collections.Generic.Dictionary<string, byte[]>)run.Server.GetType().GetField("Files").GetValue(run.Server);
				byte[] kept = files["/ucc/" + player + "/" + frame + ".png"];
				// Hashes the stored bytes with MD5 and joins each byte as two uppercase hex
				// digits, so that the result can be compared with the client's record.
				Assert.Equal(md5, string.Concat(System.Security.Cryptography.MD5.Create().ComputeHash(kept).Select(b => b.ToString("X2"))));

				// Delete takes the picture off the frame and off the server.
				run.Do("click Deco_Frame_Prefab(Clone)", "click Button (Delete)", "wait 2");
				// The same dictionary instance is checked after the delete, so the missing key
				// shows the server dropped the file.
				Assert.False(files.ContainsKey("/ucc/" + player + "/" + frame + ".png"));
			}
		}
	}
}

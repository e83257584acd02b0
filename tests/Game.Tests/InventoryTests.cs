/*
 * Drives the farm game's inventory, pocket and market screens end to end. Each test starts a fresh
 * GameRun with a fixed seed, walks the UI with click, press and wait commands, then checks both
 * the printed screen and the game's own state. State is read inside the game's domain through Get,
 * which takes a Func, so lambdas that only change state return a dummy 0. Where gems or store
 * payments matter, the test sets the balance on the server's account and on the player's info
 * together, because each side keeps its own copy.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Inventory, pocket, market.
	public class InventoryTests
	{
		// A new player on the farm's main screen: 500 coins, 3 wheat and a flower pot in an inventory of 8.
		static GameRun MainScreen()
		{
			// Every test gets its own GameRun, with its own device folder, server and domain, so
			// nothing carries over between tests.
			GameRun run = new GameRun();
			// Clears the title's first dialog, logs in as a guest and waits for the farm's main
			// screen to load.
			run.Do("click Button (OK Btn)", "click Button (Guest)", "wait 10");
			return run;
		}

		/// <summary>
		/// Opening wheat shows 1 of 3. One Plus makes it 2, so 2 wheat are sold: coins go from 500
		/// up by 4 to 504, and 1 wheat is left.
		/// </summary>
		[Fact]
		public void InventorySellsWheatForCoins()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Inventory", "click Button (Tab 1)", "click Grid (Inventory)/1", "click Grid (Inventory)/1/Button (Item Btn)");
				Assert.Contains("Sell Wheat? | 1/3", run.Screen());
				// Plus is pressed and released as two separate commands, as a finger would do it,
				// before OK confirms the sale.
				run.Do("press Button (Plus)", "release Button (Plus)", "click Button (OK)");

				Assert.Equal(504, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(1, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "80001")));
				Assert.Contains("InventoryPanel_NGUI(Clone): 100 | 504", run.Screen());
			}
		}

		/// <summary>
		/// Grid slot 8 is the ninth cell of an 8-slot inventory. Buying it costs all 500 coins, so
		/// a second purchase at slot 9 must fail and leave the size at 9.
		/// </summary>
		[Fact]
		public void InventoryExtendsBySlotForCoinsUntilTheCoinsRunOut()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Inventory", "click Grid (Inventory)/8", "click Grid (Inventory)/8/Button (Item Btn)");
				Assert.Equal(9, run.Get(() => MyPlayerInfo.playerInfo.InvenMax[0]));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.playerInfo.coin));

				run.Do("click Grid (Inventory)/9", "click Grid (Inventory)/9/Button (Item Btn)");
				Assert.Equal(9, run.Get(() => MyPlayerInfo.playerInfo.InvenMax[0]));
				Assert.Contains("Not enough coins", run.Screen());
			}
		}

		/// <summary>
		/// The pocket is InvenMax[1]. One extra slot takes it from 5 to 6 and costs 100 coins, so
		/// 500 becomes 400.
		/// </summary>
		[Fact]
		public void PocketExtendsBySlotForCoins()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Pocket", "click Grid (Pocket)/5", "click Grid (Pocket)/5/Button (Item Btn)");

				Assert.Equal(6, run.Get(() => MyPlayerInfo.playerInfo.InvenMax[1]));
				Assert.Equal(400, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Contains("Pocket | 1/6", run.Screen());
			}
		}

		/// <summary>
		/// Row 4 holds gift box 88205. Using it spends the box, and with GAME_SEED at 1 the roll is
		/// the same every run.
		/// </summary>
		[Fact]
		public void GiftBoxGivesItsItemGroup()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Inventory", "click Grid (Inventory)/4", "click Grid (Inventory)/4/Button (Item Btn)", "wait 2");

				// The seeded roll of item group 1 gives its 100 coins.
				Assert.Contains("Coins  + 100", run.Screen());
				Assert.Equal(600, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "88205")));
			}
		}

		/// <summary>
		/// Row 3 is the egg-piece stack, shown as 2/3. With only 2 pieces, OK must leave the count
		/// at 2.
		/// </summary>
		[Fact]
		public void EggPiecesMixIntoAnEggOnlyWhenThereAreEnough()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Inventory", "click Grid (Inventory)/3", "click Grid (Inventory)/3/Button (Item Btn)");
				Assert.Contains("2/3", run.Screen());
				run.Do("click Egg Piece/Button (OK)", "wait 2");
				Assert.Equal(2, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "88004")));

				// Adds the missing third piece straight into the game's state, inside its domain.
				// Mixing then uses all 3 pieces, and the egg count 85000 reaches 2.
				run.Get(() => { MyPlayerInfo.UpdateInventoryItemCnt(OBJECT_KIND.ITEM, DB.instance.GetT_Item("88004"), 1); return 0; });
				run.Do("click Egg Piece/Button (Cancel)", "click Grid (Inventory)/3", "click Grid (Inventory)/3/Button (Item Btn)", "click Egg Piece/Button (OK)", "wait 2");
				Assert.Equal(0, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "88004")));
				Assert.Equal(2, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "85000")));
			}
		}

		// Buys the market tab's row with coins and uses it from the inventory, where it sorts in as row 4.
		static void BuyAndUse(GameRun run, string tab, int row)
		{
			// Buys one of the tab's rows, closes the market and uses the item at inventory row 4.
			// Tests that call this depend on the bought item sorting into that row.
			run.Do("click Market", "click " + tab, "click Grid (Market)/" + row, "click Button (OK)", "click Button (Close)",
				"click Inventory", "click Grid (Inventory)/4", "click Grid (Inventory)/4/Button (Item Btn)");
		}

		/// <summary>
		/// The first pet's row in the pet list that opens when a pet item is used.
		/// </summary>
		const string PetRow = "PetListPanel_NGUI(Clone)/List/Grid/0";

		/// <summary>
		/// A balloon, item 88101 from the CHARACTER tab's row 1, sets the pet to level 10 with love
		/// 35/35 and is spent in the process.
		/// </summary>
		[Fact]
		public void BalloonRaisesAPetToLevelTen()
		{
			using (GameRun run = MainScreen())
			{
				BuyAndUse(run, "CHARACTER", 1);
				run.Do("click " + PetRow, "click " + PetRow + "/Btn Transform/Button (OK)");

				Assert.Equal(10, run.Get(() => MyPlayerInfo.pet.Values.First().petlvl));
				Assert.Equal(35, run.Get(() => MyPlayerInfo.pet.Values.First().pethp));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "88101")));
				Assert.Contains("(Love 35/35) | Lv.10", run.Screen());
			}
		}

		/// <summary>
		/// A cookie gives 4 EXP. At level 1 the pet needs 10 EXP, so the bar shows 40%. The heart
		/// letter 88105 then brings love to 15.
		/// </summary>
		[Fact]
		public void PetCookieGivesExpAndHeartLetterGivesLove()
		{
			using (GameRun run = MainScreen())
			{
				BuyAndUse(run, "CHARACTER", 2);
				run.Do("click " + PetRow, "click " + PetRow + "/Btn Transform/Button (OK)");
				Assert.Equal(4, run.Get(() => MyPlayerInfo.pet.Values.First().petexp));
				Assert.Contains("Lv.1 | 40%", run.Screen());

				// Both panels are closed first so that the next BuyAndUse starts from the main
				// screen.
				run.Do("click PetListPanel_NGUI(Clone)/Button (Close)", "click Button (Close)");
				BuyAndUse(run, "CHARACTER", 3);
				run.Do("click " + PetRow, "click " + PetRow + "/Btn Transform/Button (OK)");
				Assert.Equal(15, run.Get(() => MyPlayerInfo.pet.Values.First().pethp));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "88105")));
			}
		}

		/// <summary>
		/// The shine coin 88106 sets three free scarecrow jobs, and the prompt only comes up once
		/// object 12999 stands on the farm.
		/// </summary>
		[Fact]
		public void ShineCoinGivesFreeScarecrowJobs()
		{
			using (GameRun run = MainScreen())
			{
				// Past the intro, on the player's own farm.
				run.Do("click Button (Skip)", "click Button (OK)", "wait 5");
				WorldTests.Place(run, () => WorldTests.StartPlacing("12999"));
				BuyAndUse(run, "HOT", 3);
				// The question appears during the wait that follows BuyAndUse, which is why the
				// output of Do is checked rather than Screen.
				Assert.Contains("Use a shine coin for a free scarecrow job?", run.Do("wait 2"));
				run.Do("click Button (OK)", "wait 1");

				Assert.Equal(3, run.Get(() => MyPlayerInfo.playerInfo.InvenMax[INVENTORY_TYPE.FREE_SCARECROW]));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "88106")));
				Assert.Contains("Free uses left: 3", run.Screen());
			}
		}

		/// <summary>
		/// The egg 85000 at row 2 hatches into a second pet and leaves friendly points at 90. The
		/// newest pet, the one with the highest seqno, is a Puppy.
		/// </summary>
		[Fact]
		public void EggHatchesForFriendlyPoints()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Inventory", "click Grid (Inventory)/2", "click Grid (Inventory)/2/Button (Item Btn)", "click Button (OK)", "wait 5");

				Assert.Equal(2, run.Get(() => MyPlayerInfo.pet.Count));
				Assert.Equal(90, run.Get(() => MyPlayerInfo.playerInfo.frindlyPoint));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "85000")));
				Assert.Contains("EffectPanel_NGUI(Clone): Puppy |", run.Screen());
				// The pet dictionary's order is not relied on, so pets are sorted by seqno to pick
				// the newest.
				Assert.Equal("Puppy", run.Get(() => MyPlayerInfo.pet.Values.OrderBy(p => p.seqno).Last().petName));
			}
		}

		/// <summary>
		/// With only 5 friendly points the game offers gems. With 0 gems it refuses, and the pet
		/// count stays at 1.
		/// </summary>
		[Fact]
		public void EggHatchesForCashWhenFriendlyPointsRunShort()
		{
			using (GameRun run = MainScreen())
			{
				run.Get(() => MyPlayerInfo.playerInfo.frindlyPoint = 5);
				run.Do("click Inventory", "click Grid (Inventory)/2", "click Grid (Inventory)/2/Button (Item Btn)", "click Button (OK)");
				Assert.Contains("Not enough hearts. Hatch with gems?", run.Screen());
				run.Do("click Button (OK)", "click Button (OK)");
				Assert.Contains("Not enough gems", run.Screen());
				Assert.Equal(1, run.Get(() => MyPlayerInfo.pet.Count));

				int player = run.Get(() => MyPlayerInfo.playerID);
				// Gems are set on the server account and in the client's info together, because
				// the server charges from its own balance.
				run.Server.Accounts[player].Cash = 100;
				run.Get(() => MyPlayerInfo.playerInfo.cash_money = 100);
				// Clears the refusal popup and backs out of the panel, then hatches again: OK to
				// use the egg, OK to pay with gems, OK to confirm.
				run.Do("click Button (OK)", "key back", "click Inventory", "click Grid (Inventory)/2", "click Grid (Inventory)/2/Button (Item Btn)",
					"click Button (OK)", "click Button (OK)", "click Button (OK)", "wait 5");
				// The hatch costs 5 gems on the server side, so 100 becomes 95.
				Assert.Equal(95, run.Server.Accounts[player].Cash);
				Assert.Equal(2, run.Get(() => MyPlayerInfo.pet.Count));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "85000")));
			}
		}

		/// <summary>
		/// Row 0 of the pocket's tab 1 is pet snack 88102. Selling one of the 2 adds 10 coins, so
		/// 500 becomes 510.
		/// </summary>
		[Fact]
		public void PocketSellsSnacksForCoins()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Pocket", "click Button (Tab 1)", "click Grid (Pocket)/0", "click Grid (Pocket)/0/Button (Item Btn)", "click Button (OK)");

				Assert.Equal(510, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(1, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "88102")));
				Assert.Contains("PocketPanel_NGUI(Clone): 100 | 510", run.Screen());
			}
		}

		/// <summary>
		/// Buys market row 2, then opens it from pocket row 0. The info panel lists a recipe that
		/// needs Bread. Info Icon1 opens Bread's own recipe, and Back returns to the first item.
		/// </summary>
		[Fact]
		public void ItemInfoShowsTheRecipeAndItsMaterialsRecipe()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Market", "click Grid (Market)/2", "click Button (OK)", "click Button (Close)",
					"click Pocket", "click Grid (Pocket)/0", "click Grid (Pocket)/0/Button (Item Btn)");
				Assert.Contains("ItemInfoPanel_NGUI(Clone): Magic potion | Magic workshop | 0/1 | Bread", run.Screen());

				run.Do("click Info Icon1");
				Assert.Contains("ItemInfoPanel_NGUI(Clone): Bread | Bakery", run.Screen());
				run.Do("click Button (Back)");
				Assert.Contains("ItemInfoPanel_NGUI(Clone): Magic potion", run.Screen());
			}
		}

		/// <summary>
		/// Opens the item list panel directly, with no pet promote panel in front of it. Plus takes
		/// the pick from 1 to 2 of the 2 snacks, and the choice is stored in SelectItem.
		/// </summary>
		[Fact]
		public void ItemListPicksAPocketItemAndItsAmount()
		{
			using (GameRun run = MainScreen())
			{
				// As the pet promote panel's material button opens it.
				run.Get(() => { UIManagerScript.instance.ShowPanel(UI_PANEL.ITEMLIST_PANEL, false); return 0; });
				run.Do("wait 1", "click Grid (Item List)/0", "click Grid (Item List)/0/Button (Item Btn)", "press Button (Plus)", "release Button (Plus)");

				Assert.Contains("Use Pet snack? | 2/2 | EXP gained", run.Screen());
				Assert.Equal("88102", run.Get(() => MainUIScript_NGUI.instance.SelectItem));
			}
		}

		/// <summary>
		/// The pocket's capacity is cut to 1 slot, so buying 82001 must fail: no coins taken, no
		/// item added, and a popup shown.
		/// </summary>
		[Fact]
		public void MarketRefusesAnItemThePocketHasNoRoomFor()
		{
			using (GameRun run = MainScreen())
			{
				run.Get(() => MyPlayerInfo.playerInfo.InvenMax[1] = 1);
				run.Do("click Market", "click Grid (Market)/2", "click Button (OK)");

				Assert.Equal(500, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(0, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "82001")));
				Assert.Contains("PopupPanel(Clone)", run.Screen());
			}
		}

		/// <summary>
		/// Two of row 2 cost 160, so 500 becomes 340 and two 82001 arrive.
		/// </summary>
		[Fact]
		public void MarketBuysItemsWithCoins()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Market");
				Assert.Contains("MarketPanel_NGUI(Clone): 500 | 0 | Bakery", run.Screen());
				run.Do("click Grid (Market)/2", "press Button (Plus)", "release Button (Plus)", "click Button (OK)");

				Assert.Equal(340, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(2, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "82001")));
				Assert.Contains("MarketPanel_NGUI(Clone): 340", run.Screen());
			}
		}

		/// <summary>
		/// Picking market row 0 only starts placement, in BUY mode. Coins are taken only when OK
		/// places the building.
		/// </summary>
		[Fact]
		public void MarketObjectIsPaidWhenPlaced()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Market", "click Grid (Market)/0");
				Assert.Equal(OBJECT_INSTALL_TYPE.BUY, run.Get(() => MainUIScript_NGUI.instance.objectInstallType));

				// The player drags the bakery onto free open ground (tile 10,42).
				run.Get(() => { GameObject.Find("Object Range(Clone)").transform.position = SceneManager.instance.worldManager.GetTilePosition(10, 42); return 0; });
				run.Do("wait 1", "click Button (OK)", "wait 1");

				// Placing the building costs 300 coins, so 500 becomes 200, and one 12000 is
				// deployed.
				Assert.Equal(200, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(1, run.Get(() => MyPlayerInfo.GetSameKindDeployCount("12000")));
			}
		}

		/// <summary>
		/// Without gems the SPECIAL tab's row 2 is refused. After that, the payment is made by the
		/// server, and the server's refusal overrides the client's balance.
		/// </summary>
		[Fact]
		public void MarketCashItemIsPaidOnTheServer()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Market", "click SPECIAL", "click Grid (Market)/2");
				Assert.Contains("Not enough gems", run.Screen());
				Assert.Equal(0, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "88103")));

				// The player holds 1000 gems on both sides: the server takes 999 and the seed arrives.
				int player = run.Get(() => MyPlayerInfo.playerID);
				run.Server.Accounts[player].Cash = 1000;
				run.Get(() => MyPlayerInfo.playerInfo.cash_money = 1000);
				run.Do("click Button (OK)", "click SPECIAL", "click Grid (Market)/2", "click Button (OK)", "wait 2");
				// 1000 minus 999 leaves 1 on the server.
				Assert.Equal(1, run.Server.Accounts[player].Cash);
				Assert.Equal(1, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "88103")));

				// The game thinks it still has 1000 but the server refuses: no seed.
				run.Get(() => MyPlayerInfo.playerInfo.cash_money = 1000);
				run.Do("click SPECIAL", "click Grid (Market)/2", "click Button (OK)", "wait 2");
				Assert.Equal(1, run.Server.Accounts[player].Cash);
				Assert.Equal(1, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "88103")));
			}
		}

		/// <summary>
		/// Row 0 of SPECIAL is a cash pack. With no store payment prepared, the purchase fails and
		/// no gems are granted on either side.
		/// </summary>
		[Fact]
		public void MarketCashPackIsNotPaidByTheStore()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Market", "click SPECIAL", "click Grid (Market)/0", "wait 2");

				Assert.Contains("The purchase failed.", run.Screen());
				Assert.Equal(0, run.Get(() => MyPlayerInfo.playerInfo.cash_money));
				Assert.Equal(0, run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Cash);
			}
		}

		// Buying cash: only a test's own call makes the store pay; the server grants the cash for its receipt, once.
		[Fact]
		public void MarketCashPackPaidByTheStoreIsGrantedOncePerReceipt()
		{
			using (GameRun run = MainScreen())
			{
				// The receipt's cash field is the amount the server grants, 10. Its orderId is
				// what lets the server recognise a repeat of the same receipt.
				const string receipt = "{\"orderId\":\"order-1\",\"productId\":\"package1\",\"purchaseState\":0,\"cash\":10}";
				// The store's messages reach the game once the event list after the start has ended.
				run.Do("click Button (Skip)", "click Button (OK)", "wait 2");
				// Prepares one store payment inside the game's domain, which the next pack
				// purchase then consumes.
				run.Get(() => { AndroidNative.PayOnce(receipt); return 0; });
				run.Do("click Market", "click SPECIAL", "click Grid (Market)/0", "wait 2");
				Assert.Equal(10, run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Cash);
				Assert.Equal(10, run.Get(() => MyPlayerInfo.playerInfo.cash_money));

				// The same receipt is paid a second time. The server has already granted it, so
				// the account stays at 10.
				run.Get(() => { AndroidNative.PayOnce(receipt); return 0; });
				run.Do("click Grid (Market)/0", "wait 2");
				Assert.Equal(10, run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Cash);
			}
		}
	}
}

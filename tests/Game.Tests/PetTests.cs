/*
 * Drives the pet screens end to end: the pet book's tabs, pet info, the working board and
 * promotion through the magic bag. Every test starts past the intro with quest 20010 marked done,
 * then works through clicks and reads state with Get in the game's domain. The server's fields for
 * working pets, collected pets and rewarded collections are set directly, so each test can present
 * the server's side of the game. AddKitten supplies a second pet for the tests that need two, and
 * waits for it to sync to the server.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
	// The pet book, care, info, upgrade, sale, collection rewards, promotion and the working board.
	public class PetTests
	{
		/// <summary>
		/// The first row of the pet book's list. Rows further down end in /1, /2 and so on.
		/// </summary>
		const string Row = "PetBookPanel_NGUI(Clone)/Panel (UI)/Pet List/UIGrid/0";

		// A new player on the farm's main screen with the pet book open to them (quest 20010 done).
		static GameRun MainScreen()
		{
			GameRun run = new GameRun();
			BootTests.PastTheIntro(run, 3);
			// Marks quest 20010 as done, which the pet book needs before it opens.
			run.Get(() => { MyPlayerInfo.AddQuest(new QUEST_INFO { questCD = 20010, questStatus = QUEST_STATUS.END }); return 0; });
			return run;
		}

		static int FirstPet(GameRun run, string field)
		{
			// Builds a dictionary of plain ints inside the game's domain, so only that dictionary
			// crosses back. Sorting by seqno picks the pet with the lowest sequence number, the
			// one the player started with.
			return run.Get(() => MyPlayerInfo.pet.Values.OrderBy(p => p.seqno).Select(p => new Dictionary<string, int> {
				{ "status", p.petstatus }, { "hp", p.pethp }, { "cd", int.Parse(p.petCD) }, { "seq", p.seqno } }).First())[field];
		}

		// A second pet, a kitten in the book (as a hatched egg gives one), synced to the server.
		static int AddKitten(GameRun run)
		{
			// Creates a kitten from pet table row 30002 and adds it to the player's pets,
			// returning its seqno.
			int seq = run.Get(() => { PET_INFO kitten = new PET_INFO(DB.instance.GetT_Pet("30002")); MyPlayerInfo.AddPet(kitten); return kitten.seqno; });
			// Waits past the 20-second sync, so the server knows about the kitten before any
			// server-side step.
			run.Do("wait 21");
			return seq;
		}

		/// <summary>
		/// One action toggles the pet: outside goes to BOOK, which removes its character, and BOOK
		/// goes to RIDING, which closes the book and brings back the Puppy prefab.
		/// </summary>
		[Fact]
		public void PetBookPutsThePetAwayAndCallsItOut()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Pet Book");
				Assert.Contains("Puppy | Outside | (Love 10/17) | Lv.1", run.Screen());

				run.Do("click " + Row, "click " + Row + "/Btn Transform/Button (OK)");
				Assert.Equal(PET_STATUS.BOOK, FirstPet(run, "status"));
				Assert.Contains("Puppy | In the book", run.Screen());
				Assert.Equal(0, run.Get(() => SceneManager.instance.characterManager.characterDictionary.Count));

				run.Do("click " + Row, "click " + Row + "/Btn Transform/Button (OK)");
				Assert.Equal(PET_STATUS.RIDING, FirstPet(run, "status"));
				Assert.DoesNotContain("PetBookPanel_NGUI", run.Screen());
				Assert.Contains("Pet_Puppy_Prefab(Clone)", run.Screen());
			}
		}

		/// <summary>
		/// The kitten at row 1 cannot be called out while the puppy is out, and only one pet stays
		/// RIDING.
		/// </summary>
		[Fact]
		public void CallingOutNeedsRoomForTheHappyPoints()
		{
			using (GameRun run = MainScreen())
			{
				AddKitten(run);
				run.Do("click Pet Book", "click PetBookPanel_NGUI(Clone)/Panel (UI)/Pet List/UIGrid/1", "click PetBookPanel_NGUI(Clone)/Panel (UI)/Pet List/UIGrid/1/Btn Transform/Button (OK)");
				Assert.Contains("Not enough happy points.", run.Screen());
				Assert.Equal(1, run.Get(() => MyPlayerInfo.pet.Values.Count(p => p.petstatus == PET_STATUS.RIDING)));
			}
		}

		/// <summary>
		/// Care adds 1 love, 10 to 11, for 1 friendly point, 100 to 99. With 0 points, love stays
		/// at 11.
		/// </summary>
		[Fact]
		public void CareHealsThePetForFriendlyPoints()
		{
			using (GameRun run = MainScreen())
			{
				run.Do("click Pet Book", "click Tab (Love)", "click " + Row, "click " + Row + "/Btn Transform/Button (OK)");
				Assert.Equal(11, FirstPet(run, "hp"));
				Assert.Equal(99, run.Get(() => MyPlayerInfo.playerInfo.frindlyPoint));
				Assert.Contains("(Love 11/17)", run.Screen());

				run.Get(() => MyPlayerInfo.playerInfo.frindlyPoint = 0);
				run.Do("click " + Row, "click " + Row + "/Btn Transform/Button (OK)");
				Assert.Equal(11, FirstPet(run, "hp"));
				Assert.Contains("You do not have enough hearts.", run.Screen());
			}
		}

		[Fact]
		public void PetInfoRenamesThePetAndSendsItToTheBook()
		{
			using (GameRun run = MainScreen())
			{
				// the first tap takes the pet's gift, the second opens its info
				run.Do("click Pet_Puppy_Prefab(Clone)", "click Pet_Puppy_Prefab(Clone)");
				Assert.Contains("PetInfoPanel_NGUI(Clone): 0% | Lv.1 | 0% | HP 10/17 | Happy points | 5", run.Screen());

				run.Do("type PetNameInput Rex");
				Assert.Equal("Rex", run.Get(() => MyPlayerInfo.pet.Values.First().petName));
				// A name made only of a symbol is rejected, and the previous name Rex stays.
				run.Do("type PetNameInput \u2600");
				Assert.Equal("Rex", run.Get(() => MyPlayerInfo.pet.Values.First().petName));

				// Star sends the pet to the book and closes its info panel.
				run.Do("click Button (Star)");
				Assert.Equal(PET_STATUS.BOOK, FirstPet(run, "status"));
				Assert.DoesNotContain("PetInfoPanel_NGUI", run.Screen());
				Assert.DoesNotContain("Pet_Puppy_Prefab", run.Screen());
			}
		}

		[Fact]
		public void UpgradeEvolvesAFullLevelPetForCoins()
		{
			using (GameRun run = MainScreen())
			{
				// Sets the level to the full 10 and writes the pet back through AddPet.
				run.Get(() => { PET_INFO pet = MyPlayerInfo.pet.Values.First(); pet.petlvl = 10; MyPlayerInfo.AddPet(pet); return 0; });
				run.Do("click Pet Book", "click Tab (Upgrade)", "click " + Row, "click " + Row + "/Btn Transform/Button (OK)", "click Button (OK)", "wait 4");

				// The upgrade turns 30001 into 30003 for 100 coins, so 500 becomes 400.
				Assert.Equal(30003, FirstPet(run, "cd"));
				Assert.Equal(400, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Contains("EffectPanel_NGUI(Clone)", run.Screen());
				run.Do("click EffectPanel_NGUI(Clone)/Result/Button (OK)");
				Assert.DoesNotContain("EffectPanel_NGUI", run.Screen());
			}
		}

		[Fact]
		public void UpgradeWithoutTheCoinsKeepsThePet()
		{
			using (GameRun run = MainScreen())
			{
				// The same full-level pet, but with only 50 coins, so it stays 30001.
				run.Get(() => { PET_INFO pet = MyPlayerInfo.pet.Values.First(); pet.petlvl = 10; MyPlayerInfo.AddPet(pet); MyPlayerInfo.playerInfo.coin = 50; return 0; });
				run.Do("click Pet Book", "click Tab (Upgrade)", "click " + Row, "click " + Row + "/Btn Transform/Button (OK)", "click Button (OK)", "wait 4");

				Assert.Equal(30001, FirstPet(run, "cd"));
				Assert.Contains("You do not have enough coins.", run.Screen());
			}
		}

		[Fact]
		public void SellingAPetPaysItsPrice()
		{
			using (GameRun run = MainScreen())
			{
				// The refusal shows while these commands run, so their own output is checked.
				string shown = run.Do("click Pet Book", "click Tab (Sell)", "click " + Row, "click " + Row + "/Btn Transform/Button (OK)", "click Button (OK)");
				Assert.Contains("You must keep at least one pet.", shown);

				run.Do("click Button (OK)");
				AddKitten(run);
				run.Do("click Tab (All)", "click Tab (Sell)", "click PetBookPanel_NGUI(Clone)/Panel (UI)/Pet List/UIGrid/1",
					"click PetBookPanel_NGUI(Clone)/Panel (UI)/Pet List/UIGrid/1/Btn Transform/Button (OK)", "click Button (OK)");
				Assert.Equal(1, run.Get(() => MyPlayerInfo.pet.Count));
				Assert.Equal(30001, FirstPet(run, "cd"));
				Assert.Equal(600, run.Get(() => MyPlayerInfo.playerInfo.coin));
			}
		}

		[Fact]
		public void APetWorkingForAFriendIsNotSold()
		{
			using (GameRun run = MainScreen())
			{
				int kitten = AddKitten(run);
				int player = run.Get(() => MyPlayerInfo.playerID);
				// The server lists the kitten as working, type 5, so selling it is refused and
				// both coins and the pet count stay the same.
				run.Server.WorkingPets[player] = new List<JObject> { new JObject { ["petseq"] = kitten, ["WORK_type"] = 5 } };
				run.Do("click Pet Book", "click Tab (Sell)", "click PetBookPanel_NGUI(Clone)/Panel (UI)/Pet List/UIGrid/1",
					"click PetBookPanel_NGUI(Clone)/Panel (UI)/Pet List/UIGrid/1/Btn Transform/Button (OK)", "click Button (OK)");
				Assert.Equal(2, run.Get(() => MyPlayerInfo.pet.Count));
				Assert.Equal(500, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Contains("This pet is busy and cannot be sold.", run.Screen());
			}
		}

		[Fact]
		public void ACompleteCollectionPaysItsRewardOnce()
		{
			using (GameRun run = MainScreen())
			{
				int player = run.Get(() => MyPlayerInfo.playerID);
				// The server reports 30000, 30002 and 30003 as collected. Together with the
				// player's own puppy 30001, the collection is complete.
				run.Server.PetsCollected[player] = new HashSet<int> { 30000, 30002, 30003 };
				run.Do("click Pet Book", "click Tab (Collection)");
				Assert.Contains("Golden Puppy | Puppy | Kitten | Unicorn", run.Screen());

				run.Do("click PetBookPanel_NGUI(Clone)/Panel (UI)/Collection List/UIGrid/0");
				// The first claim adds 100 coins and is recorded on the server. The second claim
				// pays nothing.
				Assert.Equal(600, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Contains(30001, run.Server.CollectionsRewarded[player]);
				run.Do("click PetBookPanel_NGUI(Clone)/Panel (UI)/Collection List/UIGrid/0");
				Assert.Equal(600, run.Get(() => MyPlayerInfo.playerInfo.coin));
			}
		}

		[Fact]
		public void WorkingBoardShowsThePetInAFriendsRaidAndVisitsThem()
		{
			using (GameRun run = MainScreen())
			{
				int player = run.Get(() => MyPlayerInfo.playerID);
				// Puts the first pet into friend 18's raid, so the board shows the friend's level
				// and name next to the pet.
				run.Server.WorkingPets[player] = new List<JObject> { new JObject { ["WORK_CD"] = 10001, ["WORK_type"] = 3, ["WORK_stat"] = 3,
					["ownerID"] = 18, ["ownerNM"] = "Anna", ["ownerlvl"] = 12, ["petseq"] = FirstPet(run, "seq"), ["petCD"] = 30001 } };
				run.Do("click Button (Work Board)");
				Assert.Contains("Big Crow | Lv.12 Anna", run.Screen());
				Assert.Contains("Lv.1 Puppy", run.Screen());

				// the friend's row is the second of two rows of one name
				run.Do("click WorkingBoardRaidListItemContainer_NGUI(Clone)#1", "wait 1");
				Assert.Contains("Visit Lv.12 Anna?", run.Screen());
				run.Do("click Button (OK)", "wait 5");
				// Accepting the visit loads friend 18's farm and closes the board.
				Assert.Equal(18, run.Get(() => FriendPlayerInfo.playerID));
				Assert.DoesNotContain("WorkingBoardPanel_NGUI", run.Screen());
			}
		}

		[Fact]
		public void PromotionFeedsItemsToAPetForCoins()
		{
			using (GameRun run = MainScreen())
			{
				// the magic bag's PROMOTE row opens the panel
				WorldTests.Place(run, () => WorldTests.StartPlacing("18000"));
				run.Do("click Build_Magicbag_Prefab0(Clone)", "click MagicBagPanel_NGUI(Clone)/Panel/Drag Panel/Grid/1", "wait 1", "click Button (Compose)");
				Assert.Contains("Choose a pet first.", run.Screen());

				run.Do("click Button (OK)", "click Button (Pet)", "click PetListPanel_NGUI(Clone)/List/Grid/0", "click PetListPanel_NGUI(Clone)/List/Grid/0/Btn Transform/Button (OK)");
				// At level 1 the pet needs 10 EXP, and promotion costs 100 coins.
				Assert.Contains("Lv.1 | Puppy | EXP needed | 10 | EXP gained | 0 | Price | 100", run.Screen());
				// the item picker hands the chosen material to the panel
				run.Do("click Button (Material)", "click Grid (Item List)/0", "click Grid (Item List)/0/Button (Item Btn)", "click ItemBuySellPanel_NGUI(Clone)/Button (OK)");
				// The first item in the list gives 20 EXP.
				Assert.Contains("EXP gained | 20", run.Screen());

				run.Do("click Button (Compose)", "wait 10");
				// 20 EXP covers the 10 needed, so the pet rises to level 2. Coins drop from 500 to
				// 400, and 1 of the 2 snacks 88102 is used.
				Assert.Contains("Promotion done! | EXP gained : 20Exp | Level 2Lv", run.Screen());
				Assert.Equal(400, run.Get(() => MyPlayerInfo.playerInfo.coin));
				Assert.Equal(1, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "88102")));
				run.Do("click Button (Confirm)");
				Assert.Equal(2, run.Get(() => MyPlayerInfo.pet.Values.First().petlvl));
			}
		}
	}
}

using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Spending premium cash and buying it; ads and the rating prompt (HONGKONG build, Muneris).
	public class BillingTests
	{
		// A new player past the intro, on the main screen.
		static void Start(GameRun run)
		{
			BootTests.PastTheIntro(run, 2);
		}

		static int ServerCash(GameRun run)
		{
			return run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Cash;
		}

		[Fact]
		public void CashIsSpentFromTheServerBalance()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Cash = 10;
				run.Get(() => { MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.MT_CASHMONEY, -3, 0); return 0; });
				run.Do("wait 2");

				Assert.Equal(7, ServerCash(run));
				Assert.Equal(7, run.Get(() => MyPlayerInfo.playerInfo.cash_money));
				Assert.Equal("7", run.Get(() => MainUIScript_NGUI.instance.cashmoneyText.text));
			}
		}

		[Fact]
		public void TheServerBalanceDecidesAndOfflineSpendingIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				// The device believes it holds 100; the server holds 2.
				run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Cash = 2;
				run.Get(() => MyPlayerInfo.playerInfo.cash_money = 100);
				run.Get(() => { MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.MT_CASHMONEY, -5, 0); return 0; });
				run.Do("wait 2");
				Assert.Equal(2, ServerCash(run));

				// Two spends of 5 from 7 at once: both see 7, the server refuses the second with its code.
				run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Cash = 7;
				run.Get(() => { MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.MT_CASHMONEY, -5, 0); MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.MT_CASHMONEY, -5, 0); return 0; });
				run.Do("wait 2");
				Assert.Equal(2, ServerCash(run));
				Assert.Contains("Server error | Request failed. Code: 1500", run.Screen());
				run.Do("click Button (OK)");

				run.Get(() => { NetworkManager.instance.setOnline(false); MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.MT_CASHMONEY, -1, 0); return 0; });
				Assert.Contains("You are offline. Connect to use gems.", run.Screen());
				Assert.Equal(2, ServerCash(run));

				// The server no longer knows the session: the device's alert.
				run.Get(() => { NetworkManager.instance.setOnline(true); return 0; });
				run.Do("wait 2");
				run.Server.Accounts.Remove(run.Get(() => MyPlayerInfo.playerID));
				run.Get(() => { MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.MT_CASHMONEY, -1, 0); return 0; });
				Assert.Contains("Your session has ended.\nThe game will restart.", run.Do("wait 2"));
			}
		}

		[Fact]
		public void APendingPurchaseIsValidatedAfterLoginAndPaidOnce()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				int player = run.Get(() => MyPlayerInfo.playerID);
				Assert.Equal(0, ServerCash(run));

				// A purchase the server already paid, whose answer never reached the device: pending on the device.
				run.Server.Accounts[player].PaidTids.Add(player + "_lost");
				run.Server.Accounts[player].Cash = 50;
				run.Get(() => { PlayerPrefs.SetString(SAVEKEY.IAP_TID, MyPlayerInfo.playerID + "_lost"); PlayerPrefs.SetInt("intro", 1); return 0; });
				run.Restart();
				run.Do("click Button (Start)", "wait 10");

				Assert.Equal("NONE", run.Get(() => PlayerPrefs.GetString(SAVEKEY.IAP_TID)));
				Assert.Equal(50, ServerCash(run));
				Assert.Equal(50, run.Get(() => MyPlayerInfo.playerInfo.cash_money));
			}
		}

		[Fact]
		public void TheTitleBannerGoesAwayInTheGame()
		{
			using (GameRun run = new GameRun())
			{
				Assert.Contains("[Muneris] event banner", run.Do("click Button (OK Btn)"));
				string game = run.Do("click Button (Guest)", "wait 10");
				Assert.Contains("banner ad 'banner' hidden", game);
				Assert.Contains("banner ad 'banner' removed", game);
				Assert.Contains("[Muneris] event BUTTON_GUEST_LOGIN", game);
				Assert.Contains("[Muneris] event featured", run.Do("click Button (Skip)", "click Button (OK)", "wait 2"));
			}
		}

		// The offer wall's reward arrives as the SDK's product message (sent here by the test, standing for the SDK).
		[Fact]
		public void AnOfferWallRewardAddsCashWithItsMessage()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				run.Get(() =>
				{
					new AlraroCallbackProductMessage().OnProductMessageReceive(new Muneris.VirtualStore.ProductMessage { Source = "tapjoy",
						ProductPackageBundles = new[] { new Muneris.VirtualStore.ProductPackageBundle { Product = new Muneris.VirtualStore.Product { Name = "gems" }, Quantity = 5 } } });
					return 0;
				});
				run.Do("wait 2");

				Assert.Equal(5, ServerCash(run));
				Assert.Equal(5, run.Get(() => MyPlayerInfo.playerInfo.cash_money));
				Assert.Contains("Free gems | You got 5 gems.", run.Screen());
			}
		}

		[Fact]
		public void LevelTenAsksForARatingOnce()
		{
			using (GameRun run = new GameRun())
			{
				Start(run);
				run.Get(() => { MyPlayerInfo.LevelUp(10); return 0; });
				Assert.Contains("[Muneris] event PLAYER", run.Do("wait 1", "click LevelupPanel_NGUI(Clone)/Panel (UI)/Contents/Button (OK)"));
				Assert.Contains("Enjoying the game?", run.Screen());
				Assert.Contains("[Muneris] event rateapp", run.Do("click Button (Yes)"));
				Assert.Equal(1, run.Get(() => PlayerPrefs.GetInt(SAVEKEY.NOTHANKS)));

				run.Get(() => { MyPlayerInfo.LevelUp(20); return 0; });
				run.Do("wait 1", "click LevelupPanel_NGUI(Clone)/Panel (UI)/Contents/Button (OK)");
				Assert.DoesNotContain("Enjoying the game?", run.Screen());
			}
		}
	}
}

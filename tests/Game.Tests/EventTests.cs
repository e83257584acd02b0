/*
 * Checks what the game shows after login: attendance, server events of several types, the mailbox
 * notice, and the option panel's settings, help links, credits, account deletion and quitting.
 * Events and attendance rewards are put on the fake server before the player starts. Each popup is
 * then stepped through with OK and checked on the screen text, in the inventory or in
 * EventManager's state. Start and OpenOptions reuse BootTests.PastTheIntro, so the event sequence
 * begins once the intro is skipped. Server-side account fields such as Gifts, EventDates and the
 * inventory table are read directly to see what the game sent.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The events after the start; options, help, credits, deleting the account, quitting.
	public class EventTests
	{
		/// <summary>
		/// A notice body with content text and one reward of three of item 80001; AddEvent stores
		/// it as a string inside the event, so it is JSON carried inside JSON.
		/// </summary>
		const string Wheat = "{\"content\":\"Three wheat for you.\",\"reward\":[{\"CD_type\":2,\"CD\":\"80001\",\"cnt\":3}]}";

		static void AddEvent(GameRun run, int id, int type, string name, string json)
		{
			// eventType sets how the event is shown: in these tests 4 shows once, 2 on every
			// start, 3 daily, 5 as an update notice, and 6 grants a skill.
			run.Server.Events.Add(new JObject { ["eventID"] = id, ["eventType"] = type, ["eventNM"] = name, ["eventJson"] = json });
		}

		// A new player logs in and skips the intro: the session's events start.
		static void Start(GameRun run)
		{
			BootTests.PastTheIntro(run, 2);
		}

		static int Count(GameRun run, int item)
		{
			// Item 80001 is read directly; any other value reads 80002, and a missing 80002 counts
			// as 0, so a player with no carrots yet gives 0.
			return item == 80001 ? run.Get(() => MyPlayerInfo.GetInventoryItem(OBJECT_KIND.ITEM, 80001).cnt)
				: run.Get(() => MyPlayerInfo.GetInventoryItem(OBJECT_KIND.ITEM, 80002) == null ? 0 : MyPlayerInfo.GetInventoryItem(OBJECT_KIND.ITEM, 80002).cnt);
		}

		static void OpenOptions(GameRun run)
		{
			Start(run);
			// Option opens the panel from the main screen that Start reached.
			run.Do("click Option");
			Assert.Contains("OptionPanel_NGUI(Clone)", run.Screen());
		}

		[Fact]
		public void EventsAfterTheStartEndWithTheMailboxCount()
		{
			using (GameRun run = new GameRun())
			{
				// One attendance reward is added, so after the notices the mailbox counts exactly
				// 1 gift.
				run.Server.AttendanceRewards.Add(new[] { 2, 80002, 5 });
				AddEvent(run, 1, 4, "Welcome", Wheat);
				Start(run);
				Assert.Contains("AttendancePanel(Clone)", run.Screen());
				run.Do("click Button (OK)");
				Assert.Contains("EventNoticePanel(Clone): Welcome", run.Screen());
				run.Do("click Button (OK)");
				Assert.Contains("Notice | You have 1 gifts in your mailbox.", run.Screen());
				run.Do("click Button (OK)");

				// EVENTSTATE.NONE after the last OK shows that the event sequence has ended.
				Assert.Equal(EVENTSTATE.NONE, run.Get(() => EventManager.Instance.eEventState));
				Assert.DoesNotContain("PopupPanel(Clone): Notice", run.Screen());
			}
		}

		[Fact]
		public void AttendanceShowsTheLoginDayAndItsRewards()
		{
			using (GameRun run = new GameRun())
			{
				// These six numbers hold two rewards, which show on screen as x 2 and x 3 and
				// reach the server as two gifts.
				run.Server.AttendanceRewards.Add(new[] { 2, 80001, 2, 2, 80002, 3 });
				Start(run);

				string screen = run.Screen();
				Assert.Contains("Attendance: Day 1 login reward", screen);
				Assert.Contains("x 2 | x 3", screen);
				Assert.Contains("Login day 1. You got Carrot today!", screen);
				Assert.Equal(2, run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].Gifts.Count);
				run.Do("click Button (OK)", "click Button (OK)");
				Assert.DoesNotContain("AttendancePanel", run.Screen());
			}
		}

		[Fact]
		public void NoticesBuffsAndUpdateNoticesGrantTheirRewards()
		{
			using (GameRun run = new GameRun())
			{
				AddEvent(run, 1, 4, "Welcome", Wheat);
				AddEvent(run, 2, 6, "Fast week", "{\"content\":\"Faster this week.\",\"skillCD\":\"1\"}");
				AddEvent(run, 3, 5, "Update", "{\"content\":\"New pets.\",\"reward\":[{\"CD_type\":2,\"CD\":\"80002\",\"cnt\":2}]}");
				// Login and its wait come before Skip, so the counts below are taken before any
				// event grants its reward.
				run.Do("click Button (OK Btn)", "click Button (Guest)", "wait 10");
				int wheat = Count(run, 80001), carrots = Count(run, 80002);
				run.Do("click Button (Skip)", "click Button (OK)", "wait 2");

				Assert.Contains("EventNoticePanel(Clone): Welcome | Three wheat for you. | x 3", run.Screen());
				Assert.Equal(wheat + 3, Count(run, 80001));
				run.Do("click Button (OK)");
				Assert.Contains("EventNoticePanel(Clone): Fast week", run.Screen());
				Assert.True(run.Get(() => MyPlayerInfo.skill.ContainsKey("1")));
				run.Do("click Button (OK)");
				Assert.Contains("EventUpdateNoticePanel(Clone): Update | New pets. | x 2", run.Screen());
				Assert.Equal(carrots + 2, Count(run, 80002));
				run.Do("click Button (OK)");

				Assert.DoesNotContain("EventUpdateNoticePanel", run.Screen());
				Assert.Equal(EVENTSTATE.NONE, run.Get(() => EventManager.Instance.eEventState));
				// EventDates gets one entry for each event shown, three here.
				Assert.Equal(3, run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)].EventDates.Count);
			}
		}

		// Once-only notices and the day's attendance are not shown again; every-start notices are, and
		// daily ones again on a new day.
		[Fact]
		public void SeenEventsShowAgainOnlyAsTheirTypeSays()
		{
			using (GameRun run = new GameRun())
			{
				run.Server.AttendanceRewards.Add(new[] { 2, 80002, 5 });
				AddEvent(run, 1, 4, "Once", Wheat);
				AddEvent(run, 2, 2, "Every start", "{\"content\":\"Hello.\"}");
				AddEvent(run, 3, 3, "Daily", "{\"content\":\"Good day.\"}");
				Start(run);
				// The five OKs close the attendance panel, the three notices and the mailbox
				// notice.
				run.Do("click Button (OK)", "click Button (OK)", "click Button (OK)", "click Button (OK)", "click Button (OK)");
				Assert.Equal(EVENTSTATE.NONE, run.Get(() => EventManager.Instance.eEventState));
				GameServer.Account account = run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)];
				// Moving event 3's date back by 86400 seconds, one day, makes the daily notice
				// count as seen yesterday.
				account.EventDates[3] -= 86400;

				run.Restart();
				run.Do("click Button (Start)", "wait 10");
				Assert.DoesNotContain("AttendancePanel", run.Screen());
				Assert.Contains("EventNoticePanel(Clone): Every start", run.Screen());
				run.Do("click Button (OK)");
				Assert.Contains("EventNoticePanel(Clone): Daily", run.Screen());
				run.Do("click Button (OK)");
				Assert.Contains("You have 1 gifts in your mailbox.", run.Screen());
				// One gift only shows that the day's attendance was not granted again.
				Assert.Single(account.Gifts);
			}
		}

		// The server no longer knows the session (result 1): the event list ends in the session message.
		[Fact]
		public void AnEndedSessionStopsTheEventsWithTheMessage()
		{
			using (GameRun run = new GameRun())
			{
				AddEvent(run, 1, 4, "Welcome", Wheat);
				run.Do("click Button (OK Btn)", "click Button (Guest)", "wait 10");
				// The account is removed between login and Skip, so the event request finds no
				// session.
				run.Server.Accounts.Remove(run.Get(() => MyPlayerInfo.playerID));
				string device = run.Do("click Button (Skip)", "click Button (OK)", "wait 2");

				Assert.Contains("Your session has ended.", device);
				Assert.DoesNotContain("EventNoticePanel", run.Screen());
				Assert.Equal(EVENTSTATE.NONE, run.Get(() => EventManager.Instance.eEventState));
			}
		}

		[Fact]
		public void OptionsKeepSoundMusicNotificationsTooltipsAndLanguage()
		{
			using (GameRun run = new GameRun())
			{
				OpenOptions(run);
				run.Do("click Sound", "click Music", "click Notification", "click ToolTip");
				// Each setting is 0 or 1 and takes its own decimal digit, so 1111 means all four
				// read 1 after one click each.
				Assert.Equal(1111, run.Get(() => PlayerPrefs.GetInt(SAVEKEY.SOUND) + PlayerPrefs.GetInt(SAVEKEY.MUSIC) * 10
					+ PlayerPrefs.GetInt(SAVEKEY.NOTIFICATION) * 100 + PlayerPrefs.GetInt(SAVEKEY.TOOLTIP) * 1000));
				Assert.Equal(1111, run.Get(() => GameManager.instance.sound + GameManager.instance.music * 10 + GameManager.instance.notification * 100 + GameManager.instance.tooltip * 1000));
				run.Do("click Music");
				// A second click on Music sets its stored value back to 0.
				Assert.Equal(0, run.Get(() => PlayerPrefs.GetInt(SAVEKEY.MUSIC)));

				Assert.True(run.Get(() => GameObject.Find("English").GetComponent<UIToggle>().value));
				run.Do("click Korean");
				Assert.Equal(LANGUAGE.KOREAN, run.Get(() => GameManager.currentLanguage));
				// Korean is stored as language type 1, and the English toggle is cleared.
				Assert.Equal(1, run.Get(() => PlayerPrefs.GetInt(SAVEKEY.LANGUAGE_TYPE)));
				Assert.False(run.Get(() => GameObject.Find("English").GetComponent<UIToggle>().value));

				run.Do("click OptionContents/Button (Close)");
				Assert.DoesNotContain("OptionPanel_NGUI", run.Screen());
			}
		}

		[Fact]
		public void HelpFaqSupportAndMoreGamesOpenOutsideTheGame()
		{
			using (GameRun run = new GameRun())
			{
				OpenOptions(run);
				run.Do("click Button (Help)");
				Assert.Contains("Coming soon", run.Screen());
				// Type0's OK closes the coming-soon popup before the next page of options opens.
				run.Do("click PopupPanel(Clone)/Type0/Button (OK)", "click OptionContents/Button (OK)");
				Assert.Contains("Game info | FAQ | Use coupon | Delete account", run.Screen());
				// All three buttons report to the device output, so one combined output is checked
				// for each action.
				string device = run.Do("click Button (FAQ)", "click Button (Support)", "click Button (More Games)");

				Assert.Contains("OpenURL: ", device);
				Assert.Contains("type=faq", device);
				Assert.Contains("[Muneris] event customersupport", device);
				Assert.Contains("[Muneris] event moreapps", device);
			}
		}

		[Fact]
		public void CreditsScrollUntilClosed()
		{
			using (GameRun run = new GameRun())
			{
				OpenOptions(run);
				run.Do("click Button (Credits)");
				Assert.Contains("CreditPanel_NGUI(Clone): Made by the game team.", run.Screen());
				float start = run.Get(() => GameObject.Find("Scroll").transform.localPosition.y);
				run.Do("wait 2");
				// Over 2 seconds the scroll's y must rise above its starting value.
				Assert.True(run.Get(() => GameObject.Find("Scroll").transform.localPosition.y) > start);
				run.Do("click CreditPanel_NGUI(Clone)/Button (Close)");
				Assert.DoesNotContain("CreditPanel_NGUI", run.Screen());
			}
		}

		[Fact]
		public void DeletingTheAccountRemovesItOnTheServerAndTheDeviceAndQuits()
		{
			using (GameRun run = new GameRun())
			{
				OpenOptions(run);
				int player = run.Get(() => MyPlayerInfo.playerID);
				run.Do("click OptionContents/Button (OK)", "click Button (Delete)");
				Assert.Contains("Delete your account? This cannot be undone.", run.Screen());
				run.Do("click Button (Cancel)");
				Assert.True(run.Server.Accounts.ContainsKey(player));

				// Cancel keeps the account; the Type1 OK confirms, removing it from the server and
				// the login keys from PlayerPrefs.
				run.Do("click Button (Delete)", "click PopupPanel(Clone)/Type1/Button (OK)", "wait 1");
				Assert.False(run.Server.Accounts.ContainsKey(player));
				Assert.False(run.Get(() => PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID) || PlayerPrefs.HasKey(SAVEKEY.PASSWORD)));
				Assert.Contains("Your account has been deleted.", run.Screen());
				run.Do("click PopupPanel(Clone)/Type0/Button (OK)", "wait 2");
				Assert.True(run.Get(() => Engine.QuitRequested));
			}
		}

		[Fact]
		public void QuittingSendsTheUnsyncedRowsFirst()
		{
			using (GameRun run = new GameRun())
			{
				AddEvent(run, 1, 4, "Welcome", Wheat);
				Start(run);
				run.Do("click Button (OK)");
				int wheat = Count(run, 80001);
				GameServer.Account account = run.Server.Accounts[run.Get(() => MyPlayerInfo.playerID)];
				// Before quitting, the server's "80001/2" row still differs from the device's
				// wheat count, so the notice's reward has not been sent yet.
				Assert.NotEqual(wheat, (int?)account.Table(SYNCDATA_DATATYPE.DT_INVEN)["80001/2"]["cnt"]);
				run.Do("click Option", "click Button (Quit)", "wait 2");

				Assert.True(run.Get(() => Engine.QuitRequested));
				// After Quit the server row matches the device, so the unsent rows went out before
				// the quit.
				Assert.Equal(wheat, (int)account.Table(SYNCDATA_DATATYPE.DT_INVEN)["80001/2"]["cnt"]);
			}
		}
	}
}

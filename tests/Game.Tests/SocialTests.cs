/*
 * Tests of the friend, mailbox, guest book, profile, coupon, gift and account screens, each
 * starting from a fresh guest player made by Start. Player and Befriend write straight into the
 * fake server's account records, so a test calls them before the UI command that makes the game
 * fetch that data. Each test then sends typed commands through run.Do, and checks three things:
 * the returned screen text, game state read with run.Get, and what the server recorded in
 * accounts, invites, mail, guest books, files and coupons. The using blocks dispose each GameRun
 * when its test ends.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Friends, visits, mail, guest book, coupons, profile and account.
	public class SocialTests
	{
		// A new player on the main screen.
		static GameRun Start()
		{
			// The OK button, the guest login and a wait of 10 bring a new run to the main screen;
			// every test here starts from that state.
			GameRun run = new GameRun();
			run.Do("click Button (OK Btn)", "click Button (Guest)", "wait 10");
			return run;
		}

		// Another player on the server, with a name and a level.
		static GameServer.Account Player(GameRun run, int id, string name, int lvl)
		{
			// Only the fields these tests read are set; LandmarkLvl 1 is what appears as
			// "(Landmark Lv1)" in the friend lists.
			GameServer.Account account = new GameServer.Account { PlayerID = id, LoginID = "login" + id, Initialized = true };
			account.Player["PlayerNM"] = name;
			account.Player["lvl"] = lvl;
			account.Player["LandmarkLvl"] = 1;
			// Stored under its id, so the game finds it by that PlayerID in friend, invite and
			// search replies.
			run.Server.Accounts[id] = account;
			// Returned so a caller can change fields afterwards, as the tests that give an account
			// an email LoginID do.
			return account;
		}

		/// <summary>
		/// Friendship is written on both accounts, and the delete tests check that both sides are
		/// removed.
		/// </summary>
		static void Befriend(GameRun run, int a, int b)
		{
			run.Server.Accounts[a].Friends.Add(b);
			run.Server.Accounts[b].Friends.Add(a);
		}

		[Fact]
		public void FriendListShowsSortsAndDeletesFriends()
		{
			using (GameRun run = Start())
			{
				// The guest's id is given by the server at login, so it is read back from the game
				// instead of being fixed.
				int me = run.Get(() => MyPlayerInfo.playerID);
				Player(run, 2001, "Zed", 7);
				Befriend(run, me, 18);
				Befriend(run, me, 2001);
				// Three friends are counted: Zed, the Witch (account 18) and the game master.
				string screen = run.Do("click Button (Friends)");
				// The game master (player 11) is every player's friend.
				Assert.Contains("(3/100)", screen);
				// The default order is by level, highest first: 7, 5, 1.
				Assert.Matches("LV.7 Zed .*LV.5 Witch .*LV.1 GM", screen);
				// After three presses of Sort the list is ordered by name, which puts GM before
				// Witch before Zed.
				run.Do("click Button (Sort)", "click Button (Sort)", "click Button (Sort)");
				Assert.Matches("Name.*LV.1 GM .*LV.5 Witch .*LV.7 Zed", run.Screen());

				// In delete mode, row 3 is Zed under the name order.
				run.Do("click Button (Friend Delete)", "click 3/Button");
				Assert.Contains("Remove Lv 7 Zed from your friends?", run.Screen());
				Assert.Contains("(2/100)", run.Do("click Type1/Button (OK)"));
				Assert.DoesNotContain(2001, run.Server.Accounts[me].Friends);
				Assert.DoesNotContain(me, run.Server.Accounts[2001].Friends);
			}
		}

		[Fact]
		public void FriendDeleteSparesTheGameMasterAndShowsServerErrors()
		{
			using (GameRun run = Start())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				Befriend(run, me, 18);
				run.Do("click Button (Friends)", "click Button (Friend Delete)");
				Assert.Contains("Delete this friend? | LV.5 Witch | (Landmark Lv1) | Delete | LV.1 GM | (Landmark Lv1) [", run.Screen());
				// The game master's row has no delete button, so there is nothing at row 2 to
				// press.
				Assert.Contains("no such object: 2/Button", run.Do("click 2/Button"));

				// The server no longer lists the Witch, so the deletion request fails with code
				// 1200, and the client's count stays at 2.
				run.Server.Accounts[me].Friends.Remove(18);
				run.Do("click 1/Button");
				Assert.Contains("Code: 1200", run.Do("click Type1/Button (OK)"));
				Assert.Contains("(2/100)", run.Screen());
			}
		}

		[Fact]
		public void FindFriendByNicknameSendsARequest()
		{
			using (GameRun run = Start())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				Player(run, 2001, "Anna", 7);
				// Button0 opens the nickname search, where the partial name "Ann" is enough to
				// find Anna.
				run.Do("click Button (Friends)", "click Button (Friend Invite)", "click Button0", "type Nickname/Contents/Input Ann");
				Assert.Contains("1 / 1 | Anna | Invite", run.Do("click Nickname/Contents/Button (OK)"));
				Assert.Contains("Anna was sent a friend request.", run.Do("click 0_Friend", "click Nickname List/Contents/Button (OK)"));
				// Exactly one invite waits for Anna, and it is from this player.
				Assert.Equal(new[] { me }, run.Server.Invites[2001]);
			}
		}

		[Fact]
		public void FindFriendsAtRandomAndByEmail()
		{
			using (GameRun run = Start())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				Player(run, 2001, "Anna", 7).LoginID = "anna@farm.net";
				Player(run, 2002, "Bert", 3);
				// The random-request counter starts at 0 of 10.
				Assert.Contains("Random friends | (0/10)", run.Do("click Button (Friends)", "click Button (Friend Invite)"));
				Assert.Contains("Bert | Anna | Witch | Send", run.Do("click Button1"));
				// The first two rows, Bert and Anna, are picked, so the counter becomes 2.
				run.Do("click Random/Contents/0_Friend", "click Random/Contents/1_Friend", "click Random/Contents/Button (OK)");
				Assert.Contains("Bert and 1 more were sent friend requests.", run.Screen());
				Assert.Contains(me, run.Server.Invites[2002]);
				Assert.Contains(me, run.Server.Invites[2001]);
				Assert.Equal(2, run.Get(() => MainUIScript_NGUI.instance.iRandomFriendRequestLimitCnt));

				// Button3 searches by email, which is matched against the account's LoginID.
				run.Do("click Type0/Button (OK)", "click Button3", "type Email/Contents/Input anna@farm.net", "click Email/Contents/Button (OK)");
				Assert.Contains("Friend request sent.", run.Screen());
				// A second request to Anna leaves her with a single invite from this player.
				Assert.Single(run.Server.Invites[2001]);
				// An email that no account has is answered with code 1200.
				Assert.Contains("Code: 1200", run.Do("click Type0/Button (OK)", "type Email/Contents/Input nobody@farm.net", "click Email/Contents/Button (OK)"));
				// Searching with the player's own LoginID ends in a failed request.
				Assert.Contains("Friend request failed.", run.Do("click Type0/Button (OK)", "type Email/Contents/Input " + run.Server.Accounts[me].LoginID, "click Email/Contents/Button (OK)"));

				// With the counter forced to 5, opening the random list again is refused with the
				// daily limit message.
				run.Get(() => MainUIScript_NGUI.instance.iRandomFriendRequestLimitCnt = 5);
				Assert.Contains("Up to 5 requests a day.", run.Do("click Type0/Button (OK)", "click Email/Button (Close)", "click Button1"));
			}
		}

		[Fact]
		public void MailboxAnswersFriendRequestsAndTakesMail()
		{
			using (GameRun run = Start())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				Player(run, 2001, "Anna", 7);
				Player(run, 2002, "Bert", 3);
				// Two gifts from Anna, which the mailbox shows as x3 and x2.
				run.Server.SendMail(me, 2001, 2, 2, 80001, 3);
				run.Server.SendMail(me, 2001, 2, 2, 81001, 2);
				run.Server.Invites[me] = new List<int> { 2001, 2002 };
				string screen = run.Do("click Button (Friends)", "click Button (Mail Box)");
				Assert.Matches("Anna wants to be your friend.*Bert wants to be your friend.*x3 \\| Friend gift \\| Anna sent you a gift.*x2 \\|", screen);

				// Accepting Anna's request makes her a friend on both accounts and drops the
				// mailbox count from 4 to 3.
				Assert.Contains("(3)", run.Do("click 0/Invite/Visit"));
				Assert.Contains(2001, run.Server.Accounts[me].Friends);
				Assert.Contains(me, run.Server.Accounts[2001].Friends);
				// Declining Bert's request clears the invite list without adding him as a friend.
				Assert.Contains("(2)", run.Do("click 0/Invite/Delete"));
				Assert.Empty(run.Server.Invites[me]);
				Assert.DoesNotContain(2002, run.Server.Accounts[me].Friends);
				// Setting the equipment capacity to the current count makes that pocket full.
				run.Get(() => MyPlayerInfo.playerInfo.InvenMax[INVENTORY_TYPE.EQUIP] = MyPlayerInfo.GetInventoryItemCount(INVENTORY_TYPE.EQUIP));
				// The second gift is refused and stays on the server, so both gifts are still
				// listed there.
				Assert.Contains("Warning | Inventory is full.", run.Do("click 1/Gift/Recive"));
				Assert.Equal(2, run.Server.Accounts[me].Gifts.Count);
				Assert.Contains("(1)", run.Do("click Type0/Button (OK)", "click 0/Gift/Recive"));
				// Six wheat results from three already held plus the three in the accepted gift;
				// only the refused gift remains on the server.
				Assert.Equal(6, run.Get(() => MyPlayerInfo.GetInventoryItemCnt(OBJECT_KIND.ITEM, "80001")));
				Assert.Equal(81001, (int)run.Server.Accounts[me].Gifts.Single()["CD"]);
				// Closing the mailbox shows the friend count of 2: Anna and the game master.
				Assert.Contains("(2/100)", run.Do("click Button (Close)"));
			}
		}

		[Fact]
		public void GuestBookWritesNoticeAndEntriesAndRemovesThem()
		{
			using (GameRun run = Start())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				// The notice is written from row 0 and saved on the server as typed.
				run.Do("click Button (Friends)", "click Button (Guest Book)", "type 0/NoticeBook/Input Welcome all", "click 0/NoticeBook/Button (OK)");
				Assert.Equal("Welcome all", run.Server.Notices[me]);
				run.Do("type 1/GuestBook/Input Hello there", "click 1/GuestBook/Button01", "type 1/GuestBook/Input Second", "click 1/GuestBook/Button01");
				// Entries are listed newest first, each with its own Delete button.
				Assert.Matches("Second \\| Delete .*Hello there \\| Delete", run.Screen());
				Assert.Equal(2, run.Server.GuestBooks[me].Count);

				// Row 2 is the newest entry, "Second"; deleting it leaves only "Hello there" on
				// the server.
				run.Do("click 2/GuestBook/Button01");
				Assert.Equal("Hello there", (string)run.Server.GuestBooks[me].Single()["content"]);
				Assert.DoesNotContain("Second", run.Screen());
				Assert.Contains("All messages were deleted.", run.Do("click Button (Remove All)", "click Type1/Button (OK)"));
				Assert.Empty(run.Server.GuestBooks[me]);
				Assert.DoesNotContain("Hello there", run.Screen());

				// With 100 entries seeded, posting one more is refused with code 1301 and the
				// count stays at 100.
				for (int i = 0; i < 100; i++)
					run.Server.GuestBooks[me].Add(new JObject { ["seqno"] = 1000 + i, ["WriterID"] = 18, ["content"] = "hi" });
				Assert.Contains("Code: 1301", run.Do("click Type0/Button (OK)", "type 1/GuestBook/Input One more", "click 1/GuestBook/Button01"));
				Assert.Equal(100, run.Server.GuestBooks[me].Count);
			}
		}

		[Fact]
		public void ProfileChangesTheNicknameAndPicture()
		{
			using (GameRun run = Start())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				run.Do("click Profile", "type Nickname Mina");
				Assert.Equal("Mina", run.Get(() => MyPlayerInfo.playerInfo.PlayerNM));
				Assert.Contains("MainUIPanel_NGUI(Clone): Mina |", run.Screen());
				// A nickname made of two heart symbols is not taken, so the name stays Mina.
				run.Do("type Nickname \u2764\u2764");
				Assert.Equal("Mina", run.Get(() => MyPlayerInfo.playerInfo.PlayerNM));

				// The player picks a picture in the gallery; the device keeps it at the profile picture's path.
				string picture = run.Picture(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 255 });
				Assert.Contains("[device] picked " + picture, run.Do("click Picture", "click Button (SelectGallery)", "pick " + picture));
				run.Do("wait 1", "click Popup/Contents/Button (OK)");
				// The uploaded bytes are stored unchanged under the player's id as 100000.png.
				Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 255 }, run.Server.Files["/ucc/" + me + "/100000.png"]);
				// The profile URL is the server base URL plus the same path without its leading
				// slash.
				Assert.Equal(run.Server.BaseUrl + "ucc/" + me + "/100000.png", (string)run.Server.Accounts[me].Player["PicURL"]);
			}
		}

		[Fact]
		public void VisitAFriendsFarmAndGoHome()
		{
			using (GameRun run = Start())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				Befriend(run, me, 18);
				// Row 1 is the Witch; pressing it loads her farm, which needs the wait of 10.
				run.Do("click Button (Friends)", "click 1/Button", "wait 10");
				Assert.Equal(SCENE_STATUS.FRIEND_SCENE, run.Get(() => SceneManager.instance.sceneStatus));
				Assert.Equal("Witch", run.Get(() => FriendPlayerInfo.playerInfo.PlayerNM));
				Assert.Contains("MainUIPanel_NGUI(Clone): Witch | 5 |", run.Screen());
				Assert.Contains("Pet_Puppy_Prefab(Clone)", run.Screen());
				// A guest book entry written on a friend's farm goes into that friend's book on
				// the server, signed with this player's id.
				run.Do("click GuestBook", "type 1/GuestBook/Input Nice farm", "click 1/GuestBook/Button01");
				Assert.Equal(me, (int)run.Server.GuestBooks[18].Single()["WriterID"]);
				Assert.Contains("Nice farm | Delete", run.Screen());

				run.Do("click Main/Title/Button", "click Home", "wait 10");
				Assert.Equal(SCENE_STATUS.MY_SCENE, run.Get(() => SceneManager.instance.sceneStatus));
				Assert.Contains("MainUIPanel_NGUI(Clone): PET_", run.Screen());
				// Back home, the player's own info is shown again, at level 1, not the Witch's
				// level 5.
				Assert.Equal(1, run.Get(() => MyPlayerInfo.playerInfo.lvl));
			}
		}

		[Fact]
		public void VisitAGuestFromTheGuestBookAndAskThemToBeFriends()
		{
			using (GameRun run = Start())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				// The seeded entry has no time field, and the list shows it dated 1970.01.01.
				run.Server.GuestBooks[me] = new List<JObject> {
					new JObject { ["seqno"] = 1, ["WriterID"] = 18, ["PlayerNM"] = "Witch", ["lvl"] = 5, ["content"] = "Come and see my farm" } };
				Assert.Contains("Witch | (1970.01.01) | Come and see my farm | Delete | Visit", run.Do("click Button (Friends)", "click Button (Guest Book)"));
				// Button02 is the entry's Visit button, which opens the writer's farm.
				run.Do("click 2/GuestBook/Button02", "wait 10");
				Assert.Equal(18, run.Get(() => FriendPlayerInfo.playerID));
				Assert.Contains("Add this player as a friend?", run.Do("click FriendInvite"));
				Assert.Contains("Friend request sent.", run.Do("click Type1/Button (OK)"));
				Assert.Contains(me, run.Server.Invites[18]);
			}
		}

		[Fact]
		public void CouponRewardArrivesAsMail()
		{
			using (GameRun run = Start())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				// Options, its game info page, and the coupon button there.
				run.Do("click Option", "click OptionContents/Button (OK)", "click GameInfoForMuneris/Button (Coupon)", "wait 1");
				// The code is typed with a dash, while the server holds the coupon as WELCOME1.
				Assert.Contains("The coupon was used. Check your mailbox.", run.Do("type Code WELC-OME1", "click Button (Coupon Use)"));
				Assert.Equal(80001, (int)run.Server.Accounts[me].Gifts.Single()["CD"]);
				Assert.Contains(me, run.Server.Coupons["WELCOME1"].UsedBy);

				run.Do("click Type0/Button (OK)", "click GameInfoForMuneris/Button (Coupon)", "wait 1");
				// Using the same coupon again gives code 1601.
				Assert.Contains("Code: 1601", run.Do("type Code WELCOME1", "click Button (Coupon Use)"));
				// FIRSTONE is marked as used by another player, which gives code 1602.
				run.Server.Coupons["FIRSTONE"].UsedBy.Add(18);
				Assert.Contains("Code: 1602", run.Do("click Type0/Button (OK)", "type Code FIRSTONE", "click Button (Coupon Use)"));
				// An unknown code gives 1301, and none of these failures adds a second gift.
				Assert.Contains("Code: 1301", run.Do("click Type0/Button (OK)", "type Code ABC", "click Button (Coupon Use)"));
				Assert.Single(run.Server.Accounts[me].Gifts);
			}
		}

		[Fact]
		public void PaidGiftEndsUnpaidAtTheStore()
		{
			using (GameRun run = Start())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				Befriend(run, me, 18);
				run.Do("click Button (Friends)", "click Button (Friend Gift)", "click 1/Button");
				Assert.Contains("Gem pack | 5 | Gems for a friend.", run.Screen());
				run.Do("click GiftPanel_NGUI(Clone)/Drag Panel/Grid/0", "click Button (Item Buy Btn)");
				Assert.Contains("Send Flower bouquet to Lv 5 Witch?", run.Screen());

				// The Hong Kong build sets up no Google Play store (AndroidManager.InAppInit runs for USA only): nothing is bought.
				run.Do("click Type1/Button (OK)", "wait 2");
				// No purchase id was saved, no gems reached the friend and no paid transaction was
				// recorded.
				Assert.False(run.Get(() => PlayerPrefs.HasKey(SAVEKEY.IAP_TID)));
				Assert.Equal(0, run.Server.Accounts[18].Cash);
				Assert.Empty(run.Server.Accounts[me].PaidTids);
			}
		}

		[Fact]
		public void RegisterAnAccountID()
		{
			using (GameRun run = Start())
			{
				int me = run.Get(() => MyPlayerInfo.playerID);
				Player(run, 2001, "Anna", 7).LoginID = "anna@farm.net";
				run.Do("click Button (Friends)", "click Button (Friend Invite)", "click Button (My Info)");
				// An ID without an email form is rejected before the server is asked.
				Assert.Contains("Please enter an ID.", run.Do("type LoginID mina", "click Button (Check ID)"));
				// An ID already held by Anna is refused.
				Assert.Contains("Could not change your info.", run.Do("click Type0/Button (OK)", "type LoginID anna@farm.net", "click Button (Check ID)"));
				Assert.Contains("This ID can be used.", run.Do("click Type0/Button (OK)", "type LoginID mina@farm.net", "click Button (Check ID)"));
				// The passwords differ only in the case of one letter, and that alone fails the
				// check.
				Assert.Contains("Passwords do not match.", run.Do("click Type0/Button (OK)", "type Password secret", "type Password2 secreT", "click Button (Change)"));

				// The recommender's ID is kept on the device under FRIEND_ID.
				run.Do("click Type0/Button (OK)", "type Password2 secret", "type Recommender anna@farm.net", "click Button (Change)");
				Assert.Contains("Your info was saved. Your info was changed.", run.Screen());
				Assert.Equal("anna@farm.net", run.Get(() => PlayerPrefs.GetString(SAVEKEY.FRIEND_ID)));
				Assert.Equal("mina@farm.net", run.Server.Accounts[me].LoginID);
				// After a restart, the Start button logs in with the new ID and reaches the same
				// player.
				run.Restart();
				run.Do("click Button (Start)", "wait 10");
				Assert.Equal(me, run.Get(() => MyPlayerInfo.playerID));
			}
		}

		[Fact]
		public void InviteThroughFacebookPostsTheFeed()
		{
			using (GameRun run = Start())
			{
				// Console output is sent to a StringWriter kept in AppDomain data under "device",
				// so the device log lines can be read back later.
				run.Get(() => { System.IO.StringWriter w = new System.IO.StringWriter(); System.AppDomain.CurrentDomain.SetData("device", w); System.Console.SetOut(w); return 0; });
				Assert.Contains("Invite friends from your contacts.", run.Do("click Button (Friends)", "click Button (Viral)"));
				run.Do("click Type0/Button (OK)");
				// The player is not signed in, and the invite only logs a sign-out.
				Assert.Contains("[Muneris] Facebook sign-out", run.Get(() => System.AppDomain.CurrentDomain.GetData("device").ToString()));

				// Once signed in, the invite opens the feed dialog, and the text it posts ends
				// with the player's login ID.
				run.Get(() => { AndroidNative.SignIn(); return 0; });
				run.Do("click Button (Viral)", "click Type0/Button (OK)");
				string device = run.Get(() => System.AppDomain.CurrentDomain.GetData("device").ToString());
				Assert.Contains("Facebook feed dialog: name=Cinderella Farm: Fairy Tale Story description=We invite you to a storybook land.("
					+ run.Get(() => PlayerPrefs.GetString(SAVEKEY.LOGIN_ID)) + ")", device);
			}
		}
	}
}

// Stand-in for the game server, social part: friends, friend requests, mail (gifts), guest books, coupons, profile.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	// A coupon the server hands out: its reward arrives as mail; a one-off coupon serves one player only.
	public class Coupon
	{
		public int CD_type, CD, Count;
		public bool OneOff;
		public HashSet<int> UsedBy = new HashSet<int>();
	}

	public partial class Server
	{
		// Mail kind (MailBoxScript_NGUI.GIFT_TYPE) of a coupon's reward.
		public const int CouponMail = 4;
		// Result code: no such player (or not a friend).
		const int NoSuchPlayer = 1200;
		const int GuestBookRows = 10, GuestBookMax = 100;

		// Per player: friend requests waiting (the senders), guest book and notice. Mail waits in Account.Gifts (GIFT_INFO rows).
		public readonly Dictionary<int, List<int>> Invites = new Dictionary<int, List<int>>();
		public readonly Dictionary<int, List<JObject>> GuestBooks = new Dictionary<int, List<JObject>>();
		public readonly Dictionary<int, string> Notices = new Dictionary<int, string>();
		public readonly Dictionary<string, Coupon> Coupons = LoadCoupons();
		// Uploaded pictures by path (/ucc/<player>/<seqno>.png).
		public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
		int nextSeq = 1;

		static Dictionary<string, Coupon> LoadCoupons()
		{
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Coupons.json");
			return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)).ToObject<Dictionary<string, Coupon>>() : new Dictionary<string, Coupon>();
		}

		static List<T> Of<T>(Dictionary<int, List<T>> lists, int playerID)
		{
			List<T> list;
			if (!lists.TryGetValue(playerID, out list))
				lists[playerID] = list = new List<T>();
			return list;
		}

		// Mail to a player: a reward from another player or (from 0) from the game.
		public void SendMail(int to, int from, int giftType, int cdType, int cd, int count)
		{
			Account sender;
			Accounts.TryGetValue(from, out sender);
			List<JObject> gifts = Accounts[to].Gifts;
			gifts.Add(new JObject { ["seq"] = gifts.Select(g => (int)g["seq"]).DefaultIfEmpty(0).Max() + 1, ["fromID"] = from, ["playerNM"] = sender == null ? "" : (string)sender.Player["PlayerNM"] ?? "",
				["picURL"] = sender == null ? "" : (string)sender.Player["PicURL"] ?? "", ["CD"] = cd, ["CD_type"] = cdType, ["Gift_Count"] = count,
				["gift_type"] = giftType, ["issue_DT"] = Now() });
		}

		JArray InviteRows(Account account)
		{
			JArray rows = new JArray();
			foreach (int id in Of(Invites, account.PlayerID))
			{
				Account from;
				if (Accounts.TryGetValue(id, out from))
					rows.Add(new JObject { ["PlayerID"] = id, ["PlayerNM"] = (string)from.Player["PlayerNM"] ?? "", ["PicURL"] = (string)from.Player["PicURL"] ?? "",
						["lvl"] = (int?)from.Player["lvl"] ?? 1, ["issue_DT"] = Now() });
			}
			return rows;
		}

		[Route("friend/getlist")]
		JObject FriendList(Account account, JToken req, HttpListenerContext context)
		{
			JArray friends = new JArray();
			foreach (int id in account.Friends)
			{
				Account friend;
				if (!Accounts.TryGetValue(id, out friend))
					continue;
				JObject info = Pick(friend.Player, "PlayerNM", "lvl", "LandmarkLvl", "PicURL", "COOP_CD");
				info.Merge(new JObject { ["FriendID"] = id, ["snsID"] = friend.SnsID, ["visitCount"] = 0, ["VillainStatus"] = VillainStatus(account, id),
					["COOP_stat"] = friend.Player["COOP_Stat"] ?? 0, ["raid_stat"] = 0, ["raid_remainSec"] = 0 });
				friends.Add(info);
			}
			JObject me = Pick(account.Player, "lvl", "PlayerNM", "LandmarkLvl");
			me["snsID"] = account.SnsID;
			return Ok("FRIEND_INFO", friends, "GIFT_INFO", new JArray(account.Gifts), "INVITE_INFO", InviteRows(account), "PLAYER_INFO", new JArray(me));
		}

		[Route("gift/getlist")]
		JObject GiftList(Account account, JToken req, HttpListenerContext context)
		{
			return Ok("GIFT_INFO", new JArray(account.Gifts), "INVITE_INFO", InviteRows(account));
		}

		[Route("friend/getcooplist")]
		JObject FriendCoopList(Account account, JToken req, HttpListenerContext context)
		{
			return Ok("FRIEND_COOP_INFO", new JArray(account.Friends.Where(Accounts.ContainsKey).Select(id => new JObject {
				["FriendID"] = id, ["COOP_CD"] = Accounts[id].Player["COOP_CD"] ?? 0, ["COOP_stat"] = Accounts[id].Player["COOP_Stat"] ?? 0 })));
		}

		[Route("friend/delete")]
		JObject FriendDelete(Account account, JToken req, HttpListenerContext context)
		{
			int id = (int?)req["playerID"] ?? 0;
			if (!account.Friends.Remove(id))
				return new JObject { ["result"] = NoSuchPlayer };
			Account friend;
			if (Accounts.TryGetValue(id, out friend))
				friend.Friends.Remove(account.PlayerID);
			return Ok();
		}

		// A friend request to the players named (snsType 11: player IDs, 12: e-mail, the login ID, 101: Facebook IDs).
		[Route("friend/invite")]
		JObject FriendInvite(Account account, JToken req, HttpListenerContext context)
		{
			int snsType = (int?)req["snsType"] ?? 0;
			JArray results = new JArray();
			foreach (string snsID in (req["snsIDs"] as JArray ?? new JArray()).Select(t => (string)t))
			{
				Account to = Accounts.Values.FirstOrDefault(a => snsType == 11 ? a.PlayerID.ToString() == snsID
					: snsType == 12 ? a.LoginID == snsID : a.SnsID == snsID);
				int result;
				if (to == null)
					result = NoSuchPlayer;
				else if (to == account)
					result = 1201;
				else if (account.Friends.Contains(to.PlayerID) || Of(Invites, to.PlayerID).Contains(account.PlayerID))
					result = 1202;
				else
				{
					Of(Invites, to.PlayerID).Add(account.PlayerID);
					result = 0;
				}
				results.Add(new JObject { ["result"] = result });
			}
			return Ok("RESULT_INVITE", results);
		}

		// Answer to a friend request: 1 accepts (both become friends), 0 declines.
		[Route("friend/accept")]
		JObject FriendAccept(Account account, JToken req, HttpListenerContext context)
		{
			int id = (int?)req["playerID"] ?? 0;
			Account from;
			if (!Of(Invites, account.PlayerID).Remove(id) || !Accounts.TryGetValue(id, out from))
				return new JObject { ["result"] = 1 };
			if ((int?)req["answer"] == 1 && !account.Friends.Contains(id))
			{
				account.Friends.Add(id);
				from.Friends.Add(account.PlayerID);
			}
			return Ok();
		}

		static JObject Candidate(Account a)
		{
			return new JObject { ["PlayerID"] = a.PlayerID, ["PlayerNM"] = (string)a.Player["PlayerNM"] ?? "", ["PicURL"] = (string)a.Player["PicURL"] ?? "" };
		}

		[Route("friend/searchnick")]
		JObject SearchNick(Account account, JToken req, HttpListenerContext context)
		{
			string nick = (string)req["searchnick"] ?? "";
			return Ok("searchResults", new JArray(Accounts.Values.Where(a => a != account && nick.Length > 0
				&& ((string)a.Player["PlayerNM"] ?? "").IndexOf(nick, StringComparison.OrdinalIgnoreCase) >= 0).Select(Candidate)));
		}

		// Players who are not friends yet, the most recent first.
		[Route("friend/getrandomlist")]
		JObject RandomList(Account account, JToken req, HttpListenerContext context)
		{
			return Ok("RANDOM_FRIEND_INFO", new JArray(Accounts.Values.Where(a => a != account && a.Initialized && !account.Friends.Contains(a.PlayerID))
				.OrderByDescending(a => a.PlayerID).Take(10).Select(Candidate)));
		}

		// Taking (answer 1) or throwing away a mail; a mail that is gone fails.
		[Route("gift/accept")]
		JObject GiftAccept(Account account, JToken req, HttpListenerContext context)
		{
			JObject gift = account.Gifts.FirstOrDefault(g => (int)g["seq"] == ((int?)req["seq"] ?? 0));
			if (gift == null)
				return new JObject { ["result"] = 1 };
			account.Gifts.Remove(gift);
			return Ok();
		}

		[Route("gift/coupon")]
		JObject GiftCoupon(Account account, JToken req, HttpListenerContext context)
		{
			Coupon coupon;
			if (!Coupons.TryGetValue(((string)req["coupon"] ?? "").ToUpperInvariant(), out coupon))
				return new JObject { ["result"] = 1301 };
			if (coupon.UsedBy.Contains(account.PlayerID))
				return new JObject { ["result"] = 1601 };
			if (coupon.OneOff && coupon.UsedBy.Count > 0)
				return new JObject { ["result"] = 1602 };
			coupon.UsedBy.Add(account.PlayerID);
			SendMail(account.PlayerID, 0, CouponMail, coupon.CD_type, coupon.CD, coupon.Count);
			return Ok();
		}

		// A page of a player's guest book, newest first; the notice comes with every page (a write answers page 1).
		[Route("guestbook/getlist")]
		JObject GuestBookList(Account account, JToken req, HttpListenerContext context)
		{
			int owner = (int?)req["playerID"] ?? account.PlayerID;
			return Accounts.ContainsKey(owner) ? GuestBookPage(owner, Math.Max(1, (int?)req["pageno"] ?? 1)) : new JObject { ["result"] = 1302 };
		}

		JObject GuestBookPage(int owner, int page)
		{
			List<JObject> book = Of(GuestBooks, owner);
			page = Math.Min(page, Math.Max(1, (book.Count + GuestBookRows - 1) / GuestBookRows));
			string notice;
			Notices.TryGetValue(owner, out notice);
			return Ok("pageno", page, "notice", notice ?? "",
				"GUESTBOOK_INFO", new JArray(book.AsEnumerable().Reverse().Skip((page - 1) * GuestBookRows).Take(GuestBookRows)));
		}

		[Route("guestbook/write")]
		JObject GuestBookWrite(Account account, JToken req, HttpListenerContext context)
		{
			int owner = (int?)req["playerID"] ?? 0;
			if (!Accounts.ContainsKey(owner))
				return new JObject { ["result"] = 1302 };
			List<JObject> book = Of(GuestBooks, owner);
			if (book.Count >= GuestBookMax)
				return new JObject { ["result"] = 1301 };
			book.Add(new JObject { ["seqno"] = nextSeq++, ["WriterID"] = account.PlayerID, ["PlayerNM"] = (string)account.Player["PlayerNM"] ?? "",
				["PicURL"] = (string)account.Player["PicURL"] ?? "", ["lvl"] = (int?)account.Player["lvl"] ?? 1,
				["content"] = (string)req["content"] ?? "", ["issue_DT"] = Now() });
			return GuestBookPage(owner, 1);
		}

		[Route("guestbook/writenotice")]
		JObject GuestBookNotice(Account account, JToken req, HttpListenerContext context)
		{
			Notices[account.PlayerID] = (string)req["notice"] ?? "";
			return Ok();
		}

		// Removes an entry its writer or the book's owner names; seqno -1 empties the player's own book.
		[Route("guestbook/remove")]
		JObject GuestBookRemove(Account account, JToken req, HttpListenerContext context)
		{
			int seqno = (int?)req["seqno"] ?? 0;
			if (seqno == -1)
			{
				Of(GuestBooks, account.PlayerID).Clear();
				return Ok();
			}
			foreach (KeyValuePair<int, List<JObject>> book in GuestBooks)
			{
				JObject entry = book.Value.FirstOrDefault(e => (int)e["seqno"] == seqno);
				if (entry != null && (book.Key == account.PlayerID || (int)entry["WriterID"] == account.PlayerID))
				{
					book.Value.Remove(entry);
					return Ok();
				}
			}
			return new JObject { ["result"] = 1302 };
		}

		// playerID 0: the login ID is free.
		[Route("checkid")]
		JObject CheckID(Account account, JToken req, HttpListenerContext context)
		{
			string loginID = (string)req["loginID"] ?? "";
			Account owner = Accounts.Values.FirstOrDefault(a => a.LoginID == loginID);
			return Ok("playerID", owner == null ? 0 : owner.PlayerID);
		}

		// New login ID (an e-mail) and password, or the recommender's login ID.
		[Route("updateprofile")]
		JObject UpdateProfile(Account account, JToken req, HttpListenerContext context)
		{
			string newID = (string)req["newID"] ?? "", newpwd = (string)req["newpwd"] ?? "", recommendID = (string)req["recommendID"] ?? "";
			if (newID.Length > 0 && Accounts.Values.Any(a => a != account && a.LoginID == newID))
				return new JObject { ["result"] = 1203 };
			Account recommender = Accounts.Values.FirstOrDefault(a => a.LoginID == recommendID);
			if (recommendID.Length > 0 && (recommender == null || recommender == account))
				return new JObject { ["result"] = 1009 };
			if (newID.Length > 0)
			{
				account.LoginID = newID;
				account.Pwd = newpwd;
			}
			return Ok("newID", newID, "newpwd", newpwd, "phoneno", req["phoneno"] ?? "", "recommendID", recommendID);
		}

		// The fields of a multipart form; a file field holds its bytes in base64.
		static JObject Form(string contentType, byte[] raw)
		{
			Encoding bytes = Encoding.GetEncoding(28591);
			string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + "boundary=".Length).Trim('"');
			JObject form = new JObject();
			foreach (string part in bytes.GetString(raw).Split(new[] { boundary }, StringSplitOptions.None))
			{
				int end = part.IndexOf("\r\n\r\n"), name = part.IndexOf("name=\"");
				if (end < 0 || name < 0 || name > end)
					continue;
				string field = part.Substring(name + 6, part.IndexOf('"', name + 6) - name - 6);
				string value = part.Substring(end + 4, Math.Max(0, part.Length - end - 6));
				form[field] = part.Substring(0, end).Contains("filename=") ? Convert.ToBase64String(bytes.GetBytes(value)) : value;
			}
			return form;
		}

		// A picture the player uploads: the profile picture (UCCType -1) becomes the player's PicURL.
		[Route("uploaduccfile")]
		JObject UploadUcc(Account account, JToken req, HttpListenerContext context)
		{
			string file = (string)req["uploaduccfile"];
			if (req["dbUpload"] != null)
			{
				// The save file the login asked for (extra 2).
				Files["/db/" + account.PlayerID] = Convert.FromBase64String((string)req["dbUpload"]);
				return Ok();
			}
			if (file == null)
				return new JObject { ["result"] = 1 };
			string path = "/ucc/" + account.PlayerID + "/" + (string)req["seqno"] + ".png";
			Files[path] = Convert.FromBase64String(file);
			if ((string)req["UCCType"] == "-1")
				account.Player["PicURL"] = BaseUrl + path.Substring(1);
			return Ok();
		}

		// The picture leaves the frame: the uploaded file is gone; a removed profile picture leaves no URL.
		[Route("removeucc")]
		JObject RemoveUcc(Account account, JToken req, HttpListenerContext context)
		{
			string path = "/ucc/" + account.PlayerID + "/" + (string)req["seqno"] + ".png";
			if (!Files.Remove(path))
				return new JObject { ["result"] = 2 };
			if ((string)req["UCCType"] == "-1")
				account.Player["PicURL"] = "";
			return Ok();
		}

		byte[] UploadedFile(string path)
		{
			byte[] file;
			lock (gate)
				return Files.TryGetValue(path, out file) ? file : null;
		}
	}
}

// Stand-in for the game server's combat endpoints: villains a player raises and hunts on a friend's farm, co-op, raids.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	// The villains one hunter raised on one friend's farm, by seqno, and when they were raised.
	public class Hunt
	{
		public int IssueDT;
		public Dictionary<int, int> Villains = new Dictionary<int, int>();
	}

	// A player's raid (RAID_INFO): stat 2 running, 3 won, 4 lost; the joins by player.
	public class Raid
	{
		public int CD, Stat, StartDT, EndDT, TargetScore, CurrentScore;
		public Dictionary<int, JObject> Joins = new Dictionary<int, JObject>();
		public HashSet<int> Invited = new HashSet<int>();
	}

	// A player's co-operative production (COOP_INFO): stat 2 running, 3 done, 4 failed, 0 done and closed until its end (given up: gone); the joins by player and pet.
	public class Coop
	{
		public int CD, Stat, StartDT, EndDT, TargetScore, CurrentScore;
		public string Title = "";
		public Dictionary<string, JObject> Joins = new Dictionary<string, JObject>();
		public HashSet<int> Invited = new HashSet<int>();
	}

	public partial class Server
	{
		public readonly Dictionary<int, Coop> Coops = new Dictionary<int, Coop>();
		public readonly Dictionary<string, Hunt> Hunts = new Dictionary<string, Hunt>();
		public readonly Dictionary<int, Raid> Raids = new Dictionary<int, Raid>();

		static string HuntKey(Account hunter, int friendID)
		{
			return hunter.PlayerID + "/" + friendID;
		}

		// VillainCreateState: 0 none raised yet, 1 villains standing, 2 all hunted.
		public int VillainStatus(Account hunter, int friendID)
		{
			Hunt hunt;
			if (!Hunts.TryGetValue(HuntKey(hunter, friendID), out hunt))
				return 0;
			return hunt.Villains.Count > 0 ? 1 : 2;
		}

		[Route("visit/genvillain")]
		JObject GenVillain(Account account, JToken req, HttpListenerContext context)
		{
			string key = HuntKey(account, (int?)req["friendID"] ?? 0);
			Hunt hunt;
			if (Hunts.TryGetValue(key, out hunt))
				return new JObject { ["result"] = 1202, ["issue_DT"] = hunt.IssueDT };
			hunt = new Hunt { IssueDT = Now() };
			foreach (JToken villain in req["GEN_VILLAIN_INFO"] as JArray ?? new JArray())
				hunt.Villains[(int)villain["seqno"]] = (int)villain["VillainCD"];
			Hunts[key] = hunt;
			return Ok("issue_DT", hunt.IssueDT);
		}

		[Route("visit/getvillain")]
		JObject GetVillain(Account account, JToken req, HttpListenerContext context)
		{
			Hunt hunt;
			Hunts.TryGetValue(HuntKey(account, (int?)req["friendID"] ?? 0), out hunt);
			hunt = hunt ?? new Hunt();
			JArray villains = new JArray(hunt.Villains.Select(v => new JObject { ["seqno"] = v.Key, ["VillainCD"] = v.Value }));
			return Ok("FRIENDVILLAIN_INFO", new JArray(new JObject {
				["issue_DT"] = hunt.IssueDT, ["json"] = villains.ToString(Newtonsoft.Json.Formatting.None) }));
		}

		// A villain of the raising that the request names is gone; a stale raising is refused.
		[Route("visit/hunt")]
		JObject VillainHunt(Account account, JToken req, HttpListenerContext context)
		{
			int friendID = (int?)req["friendID"] ?? 0;
			Hunt hunt;
			if (!Hunts.TryGetValue(HuntKey(account, friendID), out hunt) || hunt.IssueDT != ((int?)req["issue_DT"] ?? 0)
				|| !hunt.Villains.Remove((int?)req["seqno"] ?? 0))
				return new JObject { ["result"] = 1203 };
			return Ok("VillainStatus", VillainStatus(account, friendID));
		}
	
		// A row of a data table by its key, split into columns.
		string[] TableRow(string table, int key)
		{
			return File.ReadAllLines(Path.Combine(documents, table + ".txt")).Select(l => l.Trim().Split(','))
				.FirstOrDefault(c => c[0] == key.ToString());
		}

		[Route("raid/manage")]
		JObject RaidManage(Account account, JToken req, HttpListenerContext context)
		{
			string action = (string)req["action"];
			int ownerID = (int?)req["ownerID"] ?? 0;
			if (ownerID == 0)
				ownerID = account.PlayerID;
			Raid raid;
			Raids.TryGetValue(ownerID, out raid);
			if (raid != null && raid.Stat == 2 && Now() >= raid.EndDT)
				raid.Stat = 4;
			switch (action)
			{
			case "info":
				break;
			case "open":
				string[] row = TableRow("T_Raid", (int?)req["raid_CD"] ?? 0);
				if (row == null)
					return new JObject { ["result"] = 1301 };
				if (raid != null)
					return new JObject { ["result"] = 1302 };
				string[] villain = TableRow("T_VillainPet", int.Parse(row[3]));
				raid = Raids[ownerID] = new Raid { CD = int.Parse(row[0]), Stat = 2, StartDT = Now(), EndDT = Now() + int.Parse(row[4]),
					TargetScore = int.Parse(row[5]) * int.Parse(villain[10]) };
				break;
			case "join":
				if (raid == null || raid.Stat != 2)
					return new JObject { ["result"] = 1301 };
				JObject join = Pick((JObject)req, "playerNM", "playerlvl", "ownerNM", "petseq", "petCD", "petNM", "petlvl", "energy");
				join.Merge(new JObject { ["friendID"] = account.PlayerID, ["picURL"] = (string)account.Player["PicURL"] ?? "",
					["score"] = 0, ["combo"] = 0, ["energy_DT"] = Now() });
				raid.Joins[account.PlayerID] = join;
				break;
			case "attackresult":
				JObject mine;
				if (raid == null || raid.Stat != 2 || !raid.Joins.TryGetValue(account.PlayerID, out mine))
					return new JObject { ["result"] = 1303 };
				int score = (int?)req["score"] ?? 0;
				mine["score"] = (int)mine["score"] + score;
				mine["combo"] = System.Math.Max((int)mine["combo"], (int?)req["combo"] ?? 0);
				mine["energy"] = req["energy"];
				mine["energy_DT"] = Now();
				raid.CurrentScore += score;
				if (raid.CurrentScore >= raid.TargetScore)
					raid.Stat = 3;
				break;
			case "reward":
			case "rewardsolo":
				if (raid == null || raid.CD != ((int?)req["raid_CD"] ?? 0))
					return new JObject { ["result"] = 1303 };
				Raids.Remove(ownerID);
				break;
			case "invite":
				if (raid == null || raid.Stat != 2)
					return new JObject { ["result"] = 1301 };
				raid.Invited.UnionWith((req["playerIDs"] as JArray ?? new JArray()).Select(id => (int)id));
				break;
			default:
				return new JObject { ["result"] = 2 };
			}
			return Ok("data", RaidInfo(ownerID, raid));
		}

		JObject RaidInfo(int ownerID, Raid raid)
		{
			if (raid == null)
				return new JObject { ["raid_CD"] = 0, ["stat"] = 0, ["playerID"] = ownerID, ["current_DT"] = Now(), ["joinlist"] = new JArray() };
			int rank = 0;
			return new JObject { ["raid_CD"] = raid.CD, ["stat"] = raid.Stat, ["start_DT"] = raid.StartDT, ["end_DT"] = raid.EndDT,
				["current_DT"] = Now(), ["current_score"] = raid.CurrentScore, ["target_score"] = raid.TargetScore, ["playerID"] = ownerID,
				["joinlist"] = new JArray(raid.Joins.Values.OrderByDescending(j => (int)j["score"]).Select(j => { JObject r = (JObject)j.DeepClone(); r["rank"] = ++rank; return r; })) };
		}
	
		// Cash the co-op charges (price type 2), from the balance the server keeps.
		static bool PayCash(Account account, int priceType, int price)
		{
			if (priceType != 2)
				return true;
			if (price > account.Cash)
				return false;
			account.Cash -= price;
			return true;
		}

		[Route("coop/manage")]
		JObject CoopManage(Account account, JToken req, HttpListenerContext context)
		{
			string action = (string)req["action"];
			if (action == "workingpetlistnew")
				return Ok("workingpetlist", PetsAtWork(account));
			int ownerID = (int?)req["coopOwnerID"] ?? 0;
			if (ownerID == 0)
				ownerID = account.PlayerID;
			Coop coop;
			Coops.TryGetValue(ownerID, out coop);
			if (coop != null && coop.Stat == 2 && Now() >= coop.EndDT)
				coop.Stat = 4;
			string[] row = coop == null ? null : TableRow("T_Cooperation", coop.CD);
			switch (action)
			{
			case "availablelist":
				JArray cds = new JArray(File.ReadAllLines(Path.Combine(documents, "T_Cooperation.txt")).Where(l => l.Trim().Length > 0).Select(l => int.Parse(l.Split(',')[0])));
				return Ok("COOP_CDs", cds, "data", CoopInfo(null));
			case "list":
				break;
			case "open":
				if (coop != null && (coop.Stat != 0 || Now() < coop.EndDT))
					return new JObject { ["result"] = 1101 };
				row = TableRow("T_Cooperation", (int?)req["COOP_CD"] ?? 0);
				if (row == null)
					return new JObject { ["result"] = 1100 };
				if (!PayCash(account, int.Parse(row[3]), int.Parse(row[4])))
					return new JObject { ["result"] = 1500 };
				coop = Coops[ownerID] = new Coop { CD = int.Parse(row[0]), Stat = 2, StartDT = Now(), EndDT = Now() + int.Parse(row[7]) * 60,
					TargetScore = int.Parse(row[2]) };
				break;
			case "title":
			case "cment":
			case "join":
			case "invite":
				if (coop == null || coop.Stat != 2)
					return new JObject { ["result"] = 1102 };
				if (action == "title")
					coop.Title = (string)req["title"] ?? "";
				else if (action == "cment")
					foreach (JObject mine in coop.Joins.Values.Where(j => (int)j["friendID"] == account.PlayerID))
						mine["cment"] = req["cment"];
				else if (action == "invite")
					coop.Invited.UnionWith((req["playerIDs"] as JArray ?? new JArray()).Select(id => (int)id));
				else if (action == "join")
				{
					string key = account.PlayerID + "/" + req["petseq"];
					if (coop.Joins.ContainsKey(key))
						return new JObject { ["result"] = 1103 };
					JObject join = Pick((JObject)req, "playerNM", "playerlvl", "petseq", "petCD", "petNM", "petlvl", "score");
					join.Merge(new JObject { ["friendID"] = account.PlayerID, ["picURL"] = (string)account.Player["PicURL"] ?? "", ["cment"] = "" });
					coop.Joins[key] = join;
					coop.CurrentScore += (int?)req["score"] ?? 0;
					if (coop.CurrentScore >= coop.TargetScore)
						coop.Stat = 3;
				}
				break;
			case "done":
				if (coop == null || coop.Stat != 3)
					return new JObject { ["result"] = 1104 };
				if ((int?)req["addgift"] == 1 && !PayCash(account, int.Parse(row[16]), int.Parse(row[17])))
					return new JObject { ["result"] = 1500 };
				coop.Stat = 0;
				break;
			case "fail":
				if (coop == null || coop.Stat == 3 || coop.Stat == 0)
					return new JObject { ["result"] = 1104 };
				if ((int?)req["method"] == 1)
				{
					if (!PayCash(account, 2, int.Parse(row[18])))
						return new JObject { ["result"] = 1500 };
					coop.Stat = 3;
				}
				else
				{
					Coops.Remove(ownerID);
					coop = null;
				}
				break;
			default:
				return new JObject { ["result"] = 2 };
			}
			return Ok("data", CoopInfo(coop));
		}

		// The caller's pets at work in a running co-op or raid, with whose it is.
		JArray PetsAtWork(Account account)
		{
			JArray pets = new JArray();
			IEnumerable<KeyValuePair<int, JObject>> joins = Coops.Where(c => c.Value.Stat == 2).SelectMany(c => c.Value.Joins.Values.Select(j => new KeyValuePair<int, JObject>(c.Key, j)))
				.Concat(Raids.Where(r => r.Value.Stat == 2).SelectMany(r => r.Value.Joins.Values.Select(j => new KeyValuePair<int, JObject>(r.Key, j))));
			foreach (KeyValuePair<int, JObject> join in joins.Where(j => (int)j.Value["friendID"] == account.PlayerID))
				pets.Add(new JObject { ["petseq"] = join.Value["petseq"], ["ownerID"] = join.Key,
					["ownerNM"] = Accounts.ContainsKey(join.Key) ? (string)Accounts[join.Key].Player["PlayerNM"] : "" });
			return pets;
		}

		static JObject CoopInfo(Coop coop)
		{
			if (coop == null)
				return new JObject { ["COOP_CD"] = 0, ["stat"] = 0, ["current_DT"] = Now(), ["joinlist"] = new JArray() };
			return new JObject { ["COOP_CD"] = coop.CD, ["stat"] = coop.Stat, ["start_DT"] = coop.StartDT, ["end_DT"] = coop.EndDT,
				["current_DT"] = Now(), ["current_score"] = coop.CurrentScore, ["target_score"] = coop.TargetScore, ["title"] = coop.Title,
				["joinlist"] = new JArray(coop.Joins.Values.Select(j => j.DeepClone())) };
		}

		// A player's co-op and raid as the farm's data and the event list carry them.
		public JObject CombatState(int playerID)
		{
			Coop coop;
			Raid raid;
			Coops.TryGetValue(playerID, out coop);
			Raids.TryGetValue(playerID, out raid);
			if (coop != null && coop.Stat == 2 && Now() >= coop.EndDT)
				coop.Stat = 4;
			return new JObject { ["COOP_CD"] = coop == null ? 0 : coop.CD, ["COOP_stat"] = coop == null ? 0 : coop.Stat,
				["COOP_start_DT"] = coop == null ? 0 : coop.StartDT, ["COOP_end_DT"] = coop == null ? 0 : coop.EndDT, ["COOP_now_DT"] = Now(),
				["raid_CD"] = raid == null ? 0 : raid.CD, ["raid_stat"] = raid == null ? 0 : raid.Stat };
		}
	}
}

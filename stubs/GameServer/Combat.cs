// Stand-in for the game server's combat endpoints: villains a player raises and hunts on a friend's farm.
using System.Collections.Generic;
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

	public partial class Server
	{
		public readonly Dictionary<string, Hunt> Hunts = new Dictionary<string, Hunt>();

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
	}
}

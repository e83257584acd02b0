// Stand-in for the game server: the pet endpoints (pet status, the pet collection and its rewards, the working board).
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		// Per player: the pet kinds ever synced (petCD), the collection rows rewarded, and the pets lent out to
		// friends' raids and co-ops (WORKING_PET_INFO rows, which those areas add).
		public readonly Dictionary<int, HashSet<int>> PetsCollected = new Dictionary<int, HashSet<int>>();
		public readonly Dictionary<int, HashSet<int>> CollectionsRewarded = new Dictionary<int, HashSet<int>>();
		public readonly Dictionary<int, List<JObject>> WorkingPets = new Dictionary<int, List<JObject>>();

		static HashSet<int> Of(Dictionary<int, HashSet<int>> sets, int playerID)
		{
			HashSet<int> set;
			if (!sets.TryGetValue(playerID, out set))
				sets[playerID] = set = new HashSet<int>();
			return set;
		}

		List<JObject> Working(int playerID)
		{
			List<JObject> list;
			return WorkingPets.TryGetValue(playerID, out list) ? list : new List<JObject>();
		}

		HashSet<int> Collected(Account account)
		{
			HashSet<int> collected = Of(PetsCollected, account.PlayerID);
			foreach (JObject pet in account.Table(4).Values)
				collected.Add((int?)pet["petCD"] ?? 0);
			return collected;
		}

		// A pet is in use while it works for a friend (its WORK_type, 0 = idle).
		[Route("game/getpetstatus")]
		JObject PetStatus(Account account, JToken req, HttpListenerContext context)
		{
			int petseq = (int?)req["petseq"] ?? 0;
			if (!account.Table(4).ContainsKey(petseq.ToString()))
				return new JObject { ["result"] = 2 };
			JObject work = Working(account.PlayerID).FirstOrDefault(w => (int?)w["petseq"] == petseq);
			return Ok("WORK_type", work == null ? 0 : (int)work["WORK_type"]);
		}

		[Route("getpetcollectioninfo")]
		JObject PetCollectionInfo(Account account, JToken req, HttpListenerContext context)
		{
			HashSet<int> rewarded = Of(CollectionsRewarded, account.PlayerID);
			return Ok("PET_COLLECTION_INFO", new JArray(Collected(account).OrderBy(cd => cd)
				.Select(cd => new JObject { ["petCD"] = cd, ["reward"] = rewarded.Contains(cd) ? 1 : 0 })));
		}

		// A collection row (its first pet's code) pays once, when the player has had its four pets (codes ending 0-3).
		[Route("game/petcollectionreward")]
		JObject PetCollectionReward(Account account, JToken req, HttpListenerContext context)
		{
			int petCD = (int?)req["petCD"] ?? 0;
			HashSet<int> collected = Collected(account), rewarded = Of(CollectionsRewarded, account.PlayerID);
			if (rewarded.Contains(petCD) || Enumerable.Range(0, 4).Any(i => !collected.Contains(petCD / 10 * 10 + i)))
				return new JObject { ["result"] = 2 };
			rewarded.Add(petCD);
			return Ok();
		}

		[Route("game/getworkboard")]
		JObject WorkBoard(Account account, JToken req, HttpListenerContext context)
		{
			// The player's own raid and co-op as none open (the raid and co-op areas keep those).
			return Ok("workingpetlist", new JArray(Working(account.PlayerID).Select(w => w.DeepClone())),
				"mycoopinfo", new JObject { ["COOP_CD"] = 0, ["stat"] = 0, ["joinlist"] = new JArray() },
				"myraidinfo", new JObject { ["raid_CD"] = 0, ["stat"] = 0, ["playerID"] = account.PlayerID, ["joinlist"] = new JArray() });
		}
	}
}

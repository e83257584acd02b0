// Stand-in for the game server: the events it runs (event/getlist, event/engage), the daily attendance it gives at login, account removal.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		// The server starts with the events and attendance rewards of Events.json beside it, if there is one:
		// {"events": [{eventID, eventType (1-7), eventNM, eventJson (a JSON text)}], "attendance": [[kind, id, count, ...] for day 1, ...]}
		// (kind 1 object, 2 item, 3 pet). No attendance rewards: no attendance runs.
		public readonly List<JObject> Events = StartWith("events").Cast<JObject>().ToList();
		public readonly List<int[]> AttendanceRewards = StartWith("attendance").Select(day => day.ToObject<int[]>()).ToList();

		static JArray StartWith(string name)
		{
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Events.json");
			return File.Exists(file) ? (JArray)JObject.Parse(File.ReadAllText(file))[name] ?? new JArray() : new JArray();
		}

		static int Today()
		{
			return Now() / 86400;
		}

		// At the first login of a day: the day of the login streak (its reward goes to the mailbox); else 0.
		int Attend(Account account)
		{
			if (AttendanceRewards.Count == 0 || account.LastAttendDay == Today())
				return 0;
			account.AttendDays = account.LastAttendDay == Today() - 1 ? account.AttendDays + 1 : 1;
			account.LastAttendDay = Today();
			int[] reward = AttendanceReward(account.AttendDays).ToObject<int[]>();
			for (int i = 0; i + 2 < reward.Length; i += 3)
				SendMail(account.PlayerID, 0, 0, reward[i], reward[i + 1], reward[i + 2]);
			return account.AttendDays;
		}

		JArray AttendanceReward(int day)
		{
			return day == 0 ? new JArray() : new JArray(AttendanceRewards[(day - 1) % AttendanceRewards.Count]);
		}

		static JObject EventInfo(int eventID, int lastDate)
		{
			return new JObject { ["eventID"] = eventID, ["eventJson"] = new JObject { ["lastDate"] = lastDate }.ToString(Newtonsoft.Json.Formatting.None) };
		}

		// The running events, and when this player last took part in each.
		[Route("event/getlist")]
		JObject EventList(Account account, JToken req, HttpListenerContext context)
		{
			JArray taken = new JArray(Events.Where(e => account.EventDates.ContainsKey((int)e["eventID"]))
				.Select(e => EventInfo((int)e["eventID"], account.EventDates[(int)e["eventID"]])));
			JObject answer = Ok("serverTime", Now(), "postBoxCnt", account.Gifts.Count,
				"EVENT_BASE_INFO", new JArray(Events.Select(e => e.DeepClone())), "EVENT_INFO", taken);
			answer.Merge(CombatState(account.PlayerID));
			return answer;
		}

		// The player takes part in an event now. The cash the client counts (addCash) is not taken on its word.
		[Route("event/engage")]
		JObject EventEngage(Account account, JToken req, HttpListenerContext context)
		{
			int eventID = (int?)req["eventID"] ?? 0;
			if (!Events.Any(e => (int)e["eventID"] == eventID))
				return new JObject { ["result"] = 2 };
			account.EventDates[eventID] = Now();
			return Ok("EVENT_INFO", new JArray(EventInfo(eventID, Now())));
		}

		[Route("removeaccount")]
		JObject RemoveAccount(Account account, JToken req, HttpListenerContext context)
		{
			Accounts.Remove(account.PlayerID);
			return Ok();
		}
	}
}

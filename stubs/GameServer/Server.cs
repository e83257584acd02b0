// Stand-in for the game server and the patch server: HTTP on 127.0.0.1, answering from the player state it keeps.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	// One player's state on the server: the rows the client syncs, keyed by datatype and row key.
	public class Account
	{
		public int PlayerID;
		public string LoginID, Pwd, DeviceID, SnsID = "", PushID;
		public int Cash;
		// What the next login asks of the device, once (the operator sets it): 1 renew its tables, 2 upload its save file.
		public int Extra;
		public bool Initialized;
		public JObject Player = new JObject();
		public Dictionary<int, Dictionary<string, JObject>> Rows = new Dictionary<int, Dictionary<string, JObject>>();
		public List<int> Friends = new List<int>();
		public int[] CoolTime = new int[2];
		public JArray AbuseInfo = new JArray();
		public HashSet<string> PaidTids = new HashSet<string>();
		public int AttendDays, LastAttendDay;
		public Dictionary<int, int> EventDates = new Dictionary<int, int>();
		public List<JObject> Gifts = new List<JObject>();

		public Dictionary<string, JObject> Table(int datatype)
		{
			Dictionary<string, JObject> rows;
			if (!Rows.TryGetValue(datatype, out rows))
				Rows[datatype] = rows = new Dictionary<string, JObject>();
			return rows;
		}
	}

	// Marks a handler of an endpoint, in this file or in another part of the class (one file an area).
	[AttributeUsage(AttributeTargets.Method)]
	public class RouteAttribute : Attribute
	{
		public readonly string Path;
		public RouteAttribute(string path) { Path = path; }
	}

	public partial class Server
	{
		// Versions this server publishes: the app version it runs, and the data version for it (parts 0,1,3 match).
		public const string LiveVersion = "1.0.1.18.0", LiveDataVersion = "1.0.1.18.1";
		// The app version the store has and every device must run: the setting GAME_STABLE_VERSION, else LiveVersion.
		readonly string stableVersion = Environment.GetEnvironmentVariable("GAME_STABLE_VERSION") ?? LiveVersion;
		// SYNC_INFO datatype -> the array that carries its rows
		static readonly Dictionary<int, string> SyncArrays = new Dictionary<int, string> {
			{ 1, "PLAYER_INFO" }, { 2, "INVEN_INFO" }, { 3, "DEPLOY_INFO" }, { 4, "PET_INFO" },
			{ 5, "WORLD_INFO" }, { 6, "SHOPOPEN_INFO" }, { 7, "QUEST_INFO" }, { 9, "SKILL_INFO" } };

		public const int GameMaster = 11;
		public readonly Dictionary<int, Account> Accounts = new Dictionary<int, Account>();
		public string BaseUrl { get; private set; }
		readonly Dictionary<string, int> sessions = new Dictionary<string, int>();
		readonly Dictionary<string, Func<Account, JToken, HttpListenerContext, JObject>> routes;
		readonly string documents;
		readonly object gate = new object();
		HttpListener listener;
		Thread thread;
		int nextPlayerID = 1001;
		byte[] bundle;

		public Server(string documentsFolder)
		{
			documents = documentsFolder;
			LoadPlayers(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Players.json"));
			routes = new Dictionary<string, Func<Account, JToken, HttpListenerContext, JObject>> {
				{ "login", Login },
				{ "getallinfo", GetAllInfo },
				{ "getinveninfo", (a, b, c) => Rows(a, 2) },
				{ "getshopopeninfo", (a, b, c) => Rows(a, 6) },
				{ "getquestinfo", (a, b, c) => Rows(a, 7) },
				{ "getskillinfo", (a, b, c) => Rows(a, 9) },
				{ "initialized", (a, b, c) => { a.Initialized = true; return Ok(); } },
				{ "gm/clear_player_data", (a, b, c) => { a.Rows.Clear(); a.Player = new JObject(); a.Initialized = false; return Ok(); } },
				{ "syncdata", SyncData },
				{ "syncdata/HK", SyncData },
				{ "syncCoin", SyncCoin },
				{ "cash/get", (a, b, c) => Ok("cash", a.Cash) },
				{ "cash/update", CashUpdate },
				{ "cash/billingvalidation_enc", BillingValidation },
				{ "game/getallcooltime", (a, b, c) => Ok("cooltime", new JArray(a.CoolTime)) },
				{ "game/updatecooltime", UpdateCoolTime },
				{ "game/abusingtime", (a, b, c) => { a.AbuseInfo.Add(b["ABUSE_INFO"]); return Ok(); } },
				{ "updatesnsdata", UpdateSnsData },
			};
			foreach (System.Reflection.MethodInfo method in GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
				foreach (RouteAttribute route in method.GetCustomAttributes(typeof(RouteAttribute), false))
					routes[route.Path] = (Func<Account, JToken, HttpListenerContext, JObject>)Delegate.CreateDelegate(typeof(Func<Account, JToken, HttpListenerContext, JObject>), this, method);
		}

		// The players the server starts with (the intro shows player 18's farm; player 11 is the game master).
		void LoadPlayers(string file)
		{
			foreach (JObject player in JArray.Parse(File.ReadAllText(file)))
			{
				Account account = new Account { PlayerID = (int)player["PlayerID"], LoginID = (string)player["LoginID"], Initialized = true,
					Player = (JObject)player["PLAYER_INFO"] };
				foreach (KeyValuePair<int, string> array in SyncArrays)
					foreach (JObject row in player[array.Value] as JArray ?? new JArray())
						account.Table(array.Key)[RowKey(array.Key, row)] = row;
				Accounts[account.PlayerID] = account;
				nextPlayerID = Math.Max(nextPlayerID, account.PlayerID + 1);
			}
		}

		public void Start(int port)
		{
			listener = new HttpListener();
			BaseUrl = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(BaseUrl);
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true };
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				try { Handle(context); }
				catch (Exception e)
				{
					Console.Error.WriteLine("game server stand-in: " + e);
					Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
				}
			}
		}

		void Handle(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath;
			if (path.StartsWith("/patch/") || path.StartsWith("/ucc/"))
			{
				byte[] file = path.StartsWith("/ucc/") ? UploadedFile(path) : PatchFile(path.Substring("/patch/".Length));
				Reply(context, file == null ? 404 : 200, "application/octet-stream", file ?? new byte[0]);
				return;
			}
			MemoryStream raw = new MemoryStream();
			context.Request.InputStream.CopyTo(raw);
			string body = Encoding.UTF8.GetString(raw.ToArray());
			string endpoint = Endpoint(path);
			JObject answer;
			lock (gate)
			{
				if (endpoint == "version")
					answer = Ok("patchServerURL", "http://" + context.Request.Url.Authority + "/patch/", "ServerTime", Now());
				else if (endpoint == "ping")
					answer = Ok();
				else if (endpoint == "baseinfo/disallowpackage")
					answer = Ok("data", JArray.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DisallowPackages.json"))));
				else if (endpoint == null)
					answer = null;
				else
				{
					JToken request = (context.Request.ContentType ?? "").StartsWith("multipart/form-data") ? Form(context.Request.ContentType, raw.ToArray())
						: body.Trim().Length == 0 ? new JObject() : JToken.Parse(body);
					Account account = null;
					if (endpoint != "login" && !SessionAccount(context.Request, (string)(request as JObject)?["Cookie"], out account))
						answer = new JObject { ["result"] = 1 };
					else
						answer = routes[endpoint](account, request, context);
				}
			}
			if (Environment.GetEnvironmentVariable("GAME_SERVER_LOG") != null)
				Console.Error.WriteLine("[server] " + path + " " + body + " -> " + (answer == null ? "404" : answer.ToString(Newtonsoft.Json.Formatting.None)));
			if (answer == null)
				Reply(context, 404, "text/plain", new byte[0]);
			else
				Reply(context, 200, "application/json", Encoding.UTF8.GetBytes(answer.ToString(Newtonsoft.Json.Formatting.None)));
		}

		// The game's base URL ends in a path of its own: the endpoint is the longest known name the path ends with.
		string Endpoint(string path)
		{
			foreach (string name in routes.Keys.Concat(new[] { "version", "ping", "baseinfo/disallowpackage" }).OrderByDescending(n => n.Length))
				if (path.EndsWith("/" + name))
					return name;
			return null;
		}

		// The session cookie of the request, or (a form upload) of its Cookie field.
		bool SessionAccount(HttpListenerRequest request, string formCookie, out Account account)
		{
			account = null;
			string cookie = request.Headers["Cookie"] ?? formCookie;
			int playerID;
			return cookie != null && sessions.TryGetValue(cookie.Trim(), out playerID) && Accounts.TryGetValue(playerID, out account);
		}

		JObject Login(Account unused, JToken req, HttpListenerContext context)
		{
			string loginID = (string)req["loginID"], pwd = (string)req["pwd"], deviceID = (string)req["deviceID"];
			if (string.IsNullOrEmpty(loginID))
				return new JObject { ["result"] = 1002 };
			Account account = Accounts.Values.FirstOrDefault(a => a.LoginID == loginID);
			int isNewAccount;
			if (account == null)
			{
				// The game master (player 11) is every account's friend.
				account = new Account { PlayerID = nextPlayerID++, LoginID = loginID, Pwd = pwd, DeviceID = deviceID, Friends = { GameMaster } };
				Accounts[account.PlayerID] = account;
				Accounts[GameMaster].Friends.Add(account.PlayerID);
				isNewAccount = 1;
			}
			else if (account.Pwd != pwd)
				return new JObject { ["result"] = 1002 };
			else if (!account.Initialized)
				isNewAccount = 1;
			else
				isNewAccount = account.DeviceID == deviceID ? 0 : 3;
			account.DeviceID = deviceID;

			int loginday = Attend(account);
			string session = "SID=" + Guid.NewGuid().ToString("N");
			sessions[session] = account.PlayerID;
			context.Response.AddHeader("Set-Cookie", session + "; path=/");
			return Ok("playerID", account.PlayerID, "isNewAccount", isNewAccount, "cash", account.Cash, "extra", Take(ref account.Extra),
				"loginday", loginday, "loginreward", AttendanceReward(loginday),
				"coin", (int?)account.Player["coin"] ?? 0, "Exp", (int?)account.Player["Exp"] ?? 0, "frindPoint", (int?)account.Player["frindlyPoint"] ?? 0);
		}

		static int Take(ref int value)
		{
			int taken = value;
			value = 0;
			return taken;
		}

		JObject GetAllInfo(Account me, JToken req, HttpListenerContext context)
		{
			Account account;
			if (!Accounts.TryGetValue((int?)req["playerID"] ?? me.PlayerID, out account))
				return new JObject { ["result"] = 2 };
			int lastseq = account.Table(3).Values.Concat(account.Table(4).Values).Select(r => (int?)r["seqno"] ?? 0).DefaultIfEmpty(0).Max();
			JObject answer = Ok("lastseq", lastseq, "PLAYER_INFO", new JArray(PlayerRow(account)),
				"WORLD_INFO", Array(account, 5), "DEPLOY_INFO", Array(account, 3), "PET_INFO", Array(account, 4), "UCC_INFO", new JArray());
			answer.Merge(CombatState(account.PlayerID));
			return answer;
		}

		JObject PlayerRow(Account account)
		{
			JObject player = (JObject)account.Player.DeepClone();
			player["cash_money"] = account.Cash;
			player["snsID"] = account.SnsID;
			return player;
		}

		JObject Rows(Account account, int datatype)
		{
			return Ok(SyncArrays[datatype], Array(account, datatype));
		}

		static JArray Array(Account account, int datatype)
		{
			return new JArray(account.Table(datatype).Values.Select(r => r.DeepClone()));
		}

		// Row key per datatype, as the client matches its sync results.
		static string RowKey(int datatype, JToken row)
		{
			switch (datatype)
			{
			case 2: case 6: return row["CD"] + "/" + row["CD_type"];
			case 3: case 4: return (string)row["seqno"];
			case 5: return (string)row["sectorCD"];
			case 7: return (string)row["questCD"];
			case 9: return (string)row["skillCD"];
			default: return "";
			}
		}

		JObject SyncData(Account account, JToken req, HttpListenerContext context)
		{
			JArray answers = new JArray();
			foreach (JToken info in (JArray)req["SYNC_INFO"] ?? new JArray())
			{
				int datatype = (int)info["datatype"], actiontype = (int)info["actiontype"];
				string arrayName;
				if (!SyncArrays.TryGetValue(datatype, out arrayName))
					continue;
				JArray results = new JArray();
				foreach (JToken row in info[arrayName] as JArray ?? new JArray())
				{
					if (datatype == 1)
					{
						// The picture's address is the server's (uploaduccfile/removeucc), not the client's copy.
						JToken picture = account.Player["PicURL"];
						account.Player = (JObject)row.DeepClone();
						account.Player["PicURL"] = picture ?? "";
					}
					else if (actiontype == 3)
						account.Table(datatype).Remove(RowKey(datatype, row));
					else
						account.Table(datatype)[RowKey(datatype, row)] = (JObject)row.DeepClone();
					results.Add(new JObject {
						["result"] = 0, ["PlayerID"] = account.PlayerID.ToString(),
						["CD"] = row["CD"] ?? 0, ["CD_type"] = row["CD_type"] ?? 0, ["seqno"] = row["seqno"] ?? 0,
						["sectorCD"] = row["sectorCD"] ?? 0, ["questCD"] = row["questCD"] ?? 0, ["skillCD"] = row["skillCD"] ?? 0 });
				}
				answers.Add(new JObject { ["datatype"] = datatype, ["actiontype"] = actiontype, ["results"] = results });
			}
			return Ok("SYNC_RES", answers);
		}

		JObject SyncCoin(Account account, JToken req, HttpListenerContext context)
		{
			account.Player["coin"] = req["coin"];
			account.Player["Exp"] = req["Exp"];
			account.Player["frindlyPoint"] = req["frindlyPoint"];
			return Ok();
		}

		// Cash the game spends, or awards as a game reward; spending more than the account holds fails.
		JObject CashUpdate(Account account, JToken req, HttpListenerContext context)
		{
			int value = (int?)req["value"] ?? 0;
			if ((int?)req["isAdd"] == 1)
				account.Cash += value;
			else if (value > account.Cash)
				return new JObject { ["result"] = 1500, ["cash"] = account.Cash };
			else
				account.Cash -= value;
			return Ok("cash", account.Cash, "checkNum", req["checkNum"] ?? 0);
		}

		// Cash for a purchase only with the store's receipt of a paid order for that product, once per order.
		JObject BillingValidation(Account account, JToken req, HttpListenerContext context)
		{
			JObject receipt = null;
			try { receipt = JObject.Parse((string)req["billReceipt"] ?? ""); } catch (Exception) { }
			string order = receipt == null ? null : (string)receipt["orderId"];
			int cash = receipt == null ? 0 : (int?)receipt["cash"] ?? 0;
			if (order == null || (string)receipt["productId"] != (string)req["pid"] || (int?)receipt["purchaseState"] != 0 || cash <= 0 || account.PaidTids.Contains(order))
				return new JObject { ["result"] = 1510, ["cash"] = account.Cash };
			account.PaidTids.Add(order);
			Account to;
			if (!Accounts.TryGetValue((int?)req["toPlayerID"] ?? account.PlayerID, out to))
				to = account;
			to.Cash += cash;
			return Ok("cash", account.Cash);
		}

		// snsType 23/24: the device's push registration id (Android/iOS); else the SNS account id.
		JObject UpdateSnsData(Account account, JToken req, HttpListenerContext context)
		{
			int type = (int?)req["snsType"] ?? 0;
			if (type == 23 || type == 24)
				account.PushID = (string)req["snsID"];
			else
				account.SnsID = (string)req["snsID"] ?? account.SnsID;
			return Ok();
		}

		JObject UpdateCoolTime(Account account, JToken req, HttpListenerContext context)
		{
			int type = (int?)req["cooltimeType"] ?? 0;
			for (int i = 0; i < account.CoolTime.Length; i++)
				if (type == 0 || type == i + 1)
					account.CoolTime[i] = Now();
			return Ok("serverTime", Now());
		}

		// Patch host: the version file, the patch list, and the Documents bundle (a zip of the tables) with its MD5.
		byte[] PatchFile(string name)
		{
			string folder = "android/" + LiveDataVersion + "/";
			if (name.StartsWith("ver01_") && name.EndsWith(".ini"))
				return Encoding.UTF8.GetBytes("live=" + stableVersion + "\nlivedata=" + LiveDataVersion + "\nstable=" + stableVersion + "\n");
			if (name == folder + "PatchInfo.txt")
				return Encoding.UTF8.GetBytes(LiveDataVersion + "\nDocuments,\n");
			if (name == folder + "Documents.unity3d")
				return Bundle();
			if (name == folder + "Documents.txt")
			{
				using (MD5 md5 = MD5.Create())
					return Encoding.UTF8.GetBytes(string.Concat(md5.ComputeHash(Bundle()).Select(b => b.ToString("X2"))) + "\n");
			}
			return null;
		}

		byte[] Bundle()
		{
			if (bundle != null)
				return bundle;
			MemoryStream stream = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
			{
				foreach (string file in Directory.GetFiles(documents).OrderBy(f => f))
				{
					using (Stream entry = zip.CreateEntry(Path.GetFileName(file)).Open())
					{
						byte[] bytes = File.ReadAllBytes(file);
						entry.Write(bytes, 0, bytes.Length);
					}
				}
			}
			return bundle = stream.ToArray();
		}

		static int Now()
		{
			return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		// The fields of a row that it holds (a player not synced yet holds none).
		static JObject Pick(JObject row, params string[] names)
		{
			JObject picked = new JObject();
			foreach (string name in names)
				if (row[name] != null)
					picked[name] = row[name].DeepClone();
			return picked;
		}

		static JObject Ok(params object[] fields)
		{
			JObject answer = new JObject { ["result"] = 0 };
			for (int i = 0; i < fields.Length; i += 2)
				answer[(string)fields[i]] = fields[i + 1] == null ? JValue.CreateNull() : JToken.FromObject(fields[i + 1]);
			return answer;
		}

		static void Reply(HttpListenerContext context, int status, string type, byte[] body)
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = type;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}

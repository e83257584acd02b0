// Stand-in for the Unity engine: PlayerPrefs kept in a JSON file in the data folder, so they last from run to run.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JToken> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, JToken> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, JToken>()
						: new Dictionary<string, JToken>();
				return prefs;
			}
		}

		internal static void Reload() { prefs = null; }

		/// <summary>
		/// Writes the whole file on every change, while Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		static void Set(string key, JToken value) { Prefs[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue, JTokenType type)
		{
			JToken v;
			return Prefs.TryGetValue(key, out v) && v.Type == type ? v.ToObject<T>() : defaultValue;
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented)); }

		public static void SetInt(string key, int value) { Set(key, new JValue(value)); }
		public static void SetFloat(string key, float value) { Set(key, new JValue((double)value)); }
		public static void SetString(string key, string value) { Set(key, new JValue(value)); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue, JTokenType.Integer); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue, JTokenType.Float); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue, JTokenType.String); }
	}
}

// Stand-in for the Unity engine: Application (an Android device), Screen, SystemInfo, Debug, StackTraceUtility.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WP8Player = 20 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		static string BaseDir { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string dataPath { get { return BaseDir; } }
		/// <summary>The setting GAME_DATA, else the folder "data" beside the exe; made if missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(BaseDir, "data"));
				Directory.CreateDirectory(dir);
				return dir.TrimEnd('/', '\\');
			}
		}
		public static int targetFrameRate { get; set; }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// <summary>Level names the host may list, so that loadedLevel gives an index.</summary>
		public static string[] levelNames = new string[0];
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get { return Array.IndexOf(levelNames, loadedLevelName); } }
		/// <summary>At the end of the frame: destroys what is not DontDestroyOnLoad, then Engine.SceneBuilder builds the level.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.Quit(); }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Screen
	{
		static int Size(int i, int fallback)
		{
			string[] s = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "").Split('x');
			int v;
			return s.Length == 2 && int.TryParse(s[i], out v) ? v : fallback;
		}
		/// <summary>800x480 unless the setting GAME_SCREEN gives WIDTHxHEIGHT.</summary>
		public static int width { get { return Size(0, 800); } }
		public static int height { get { return Size(1, 480); } }
	}

	public static class SystemInfo
	{
		/// <summary>Fixed per device: a hash of its data folder.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (var md5 = MD5.Create())
					return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(Application.persistentDataPath)).Select(b => b.ToString("x2")));
			}
		}
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static string deviceModel { get { return "Generic Android Device"; } }
		public static string deviceName { get { return "android"; } }
	}

	public static class Debug
	{
		/// <summary>Where logs go; null means standard output at the time of the call.</summary>
		public static TextWriter writer;
		static void Write(string kind, object message) { (writer ?? Console.Out).WriteLine(kind + (message == null ? "Null" : message.ToString())); }
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void Break() { }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return Environment.StackTrace; }
	}
}

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Game.Tests
{
	// One run of the game from its start on a fresh device, with the server stand-in on a free loopback port.
	// The game runs in an application domain of its own, as in a process of its own: its statics start fresh.
	public sealed class GameRun : IDisposable
	{
		public readonly GameServer.Server Server;
		// What the screen printed while the game last started (the device's dialogs at the title come here).
		public string Started;
		readonly string data;
		AppDomain domain;
		Game game;

		// device: prepares the fresh device's folder before the game starts, where a test needs files on it.
		public GameRun(Action<string> device = null)
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "Game.csproj")))
				root = Path.GetDirectoryName(root.TrimEnd('/'));
			data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(data);
			string folder = AssetBundleManager.GetDirectorySystem();
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			if (device != null)
			{
				Directory.CreateDirectory(folder);
				device(folder);
			}

			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Server = new GameServer.Server(Path.Combine(root, "Documents"));
			Server.Start(port);

			Environment.SetEnvironmentVariable("GAME_SERVER", Server.BaseUrl);
			Environment.SetEnvironmentVariable("GAME_DATA", data);
			Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.Combine(root, "Resources"));
			Environment.SetEnvironmentVariable("GAME_SEED", "1");
			Start();
		}

		void Start()
		{
			domain = AppDomain.CreateDomain("game", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
			game = (Game)domain.CreateInstanceAndUnwrap(typeof(Game).Assembly.FullName, typeof(Game).FullName);
			Started = game.Boot();
		}

		// The player quits and starts the game again on the same device.
		public void Restart()
		{
			game.Do(new[] { "quit" });
			AppDomain.Unload(domain);
			Start();
		}

		// Runs the commands; gives what the screen printed for them.
		public string Do(params string[] commands)
		{
			return game.Do(commands);
		}

		public string Screen()
		{
			return game.Screen();
		}

		// Reads a value of the game's (a lambda that captures nothing, run in the game's domain).
		public T Get<T>(Func<T> read)
		{
			return game.Get(read);
		}

		// A picture file of the test's own (it goes with the run), for the device's picker.
		public string Picture(byte[] png)
		{
			string file = Path.Combine(data, "picture.png");
			File.WriteAllBytes(file, png);
			return file;
		}

		public void Dispose()
		{
			AppDomain.Unload(domain);
			Server.Stop();
			Directory.Delete(data, true);
		}

		public class Game : MarshalByRefObject
		{
			readonly StringWriter output = new StringWriter();
			Host host;

			public string Boot()
			{
				host = new Host(output);
				host.Boot();
				return output.ToString();
			}

			public string Do(string[] commands)
			{
				output.GetStringBuilder().Clear();
				foreach (string command in commands)
					host.Execute(command);
				return output.ToString();
			}

			public string Screen()
			{
				return string.Join("\n", host.Screen());
			}

			public T Get<T>(Func<T> read)
			{
				return read();
			}

			public override object InitializeLifetimeService()
			{
				return null;
			}
		}
	}
}

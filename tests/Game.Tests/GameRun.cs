using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Game.Tests
{
	// One run of the game from its start on a fresh device, with the server stand-in on a free loopback port.
	public sealed class GameRun : IDisposable
	{
		public readonly GameServer.Server Server;
		public readonly Host Host;
		readonly StringWriter output = new StringWriter();
		readonly string data;

		public GameRun()
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "Game.csproj")))
				root = Path.GetDirectoryName(root.TrimEnd('/'));
			data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(data);
			string device = AssetBundleManager.GetDirectorySystem();
			if (Directory.Exists(device))
				Directory.Delete(device, true);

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
			Host = new Host(output);
			Host.Boot();
		}

		// Runs the commands; gives what the screen printed for them.
		public string Do(params string[] commands)
		{
			output.GetStringBuilder().Clear();
			foreach (string command in commands)
				Host.Execute(command);
			return output.ToString();
		}

		public string Screen()
		{
			return string.Join("\n", Host.Screen());
		}

		public void Dispose()
		{
			Server.Stop();
			Directory.Delete(data, true);
		}
	}
}

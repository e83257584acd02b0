// Stand-in for the game server and the patch server: starts the server on 127.0.0.1 until standard input closes.
using System;

namespace GameServer
{
	public static class Program
	{
		// GameServer.exe [port] [Documents folder]
		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
			string documents = args.Length > 1 ? args[1] : "Documents";
			Server server = new Server(documents);
			server.Start(port);
			Console.WriteLine("game server stand-in on " + server.BaseUrl);
			while (Console.In.ReadLine() != null) { }
			server.Stop();
			return 0;
		}
	}
}

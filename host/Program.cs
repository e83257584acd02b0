// The start: the host's part of the game. It builds the scenes' objects, runs
// the engine's frames and reads typed commands that stand for the player's touches.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Host host = new Host(Console.Out);
		host.Boot();
		string line;
		while ((line = Console.ReadLine()) != null && host.Execute(line))
		{
		}
		return 0;
	}
}

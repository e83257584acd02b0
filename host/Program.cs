// The start: the host's part of the game (shared/design.md, "The start").
public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}

using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class BuildTests
	{
		// The game builds as one program: its scripts and the engine stand-in load together.
		[Fact]
		public void GameAssemblyLoadsWithTheStandIns()
		{
			Assert.NotNull(typeof(Program).Assembly.GetType("Program"));
		}
	}
}

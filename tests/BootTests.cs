using Xunit;
using static UnityGame.Tests.Harness;

namespace UnityGame.Tests
{
	public class BootTests
	{
		[Fact]
		public void FirstBootGoesToTheFirstStageAndLaterBootsShowTheTitle()
		{
			var save = Boot();
			Run("frames 60");
			Assert.Equal(new[] { "Stage1" }, Scenes());
			Boot(save);
			Run("frames 60");
			Assert.Equal(new[] { "Top" }, Scenes());
			Run("click Start", "frames 60");
			Assert.Equal(new[] { "Select" }, Scenes());
		}
	}
}

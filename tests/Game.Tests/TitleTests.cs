using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	public class TitleTests
	{
		[Fact]
		public void TitleComesUpAndPlayStartsAGuest()
		{
			using (GameRun run = new GameRun())
			{
				Assert.True(run.WaitFor(() => run.Active(Title + "guide_balloon")));
				run.Do("click " + Title + "guide_balloon");
				Assert.True(run.Active(Title + "btn_play"));
				Assert.Empty(run.Exceptions());
				run.Do("click " + Title + "btn_play");
				Assert.True(run.WaitFor(() => run.Server.Service.Users.Count == 1));
			}
		}
	}
}

using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	public class TitleTests
	{
		// A new guest: the balloon, the Play button it reveals and the fade's loading label read as what they do.
		[Fact]
		public void TitleComesUpAndPlayStartsAGuest()
		{
			using (GameRun run = new GameRun())
			{
				Assert.True(run.WaitFor(() => run.Active(Title + "guide_balloon")));
				Assert.Equal("Play as Guest", run.Text(Title + "guide_balloon/btn"));
				Assert.Contains("Facebook", run.Text(Title + "guide_balloon/Label"));
				run.Do("click " + Title + "guide_balloon");
				Assert.True(run.Active(Title + "btn_play"));
				Assert.Equal("Play", run.Text(Title + "btn_play/Label"));
				Assert.Empty(run.Exceptions());
				run.Do("click " + Title + "btn_play", "wait 1");
				Assert.Equal("Loading...", run.Text("fade_cam/SceneFadeInOut/loading/Label"));
				Assert.True(run.WaitFor(() => run.Server.Service.Users.Count == 1));
			}
		}
	}
}

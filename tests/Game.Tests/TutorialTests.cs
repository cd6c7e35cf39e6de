using Puzzle;
using Puzzle.Global;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// J28 tutorials from the shipped Tutorial.bytes: stage 1-25's first potion.
	public class TutorialTests
	{
		const string Items = "NewMatch3UI/popup_item1/";

		// The potion button is lit and moves wait; opening the potions shows only the orange one, and taking it fills
		// the orange hero's gauge without spending crystals and ends the tutorial.
		[Fact]
		public void FirstPotionTutorialGivesTheOrangePotion()
		{
			using (GameRun run = StartStage(25))
			{
				Assert.True(NewTutorialManager.Self.IsCustom(NewTutorialManager.FlickCustomType.kFirstItemOpen));
				Assert.False(NewTutorialManager.Self.IsMovingStartSlot(0));
				int crystals = NewUserData.Crystal;
				NewSkillGauge gauge = NewHeroes.Self.GetHero(eHeroType.kOrange).SkillGauge;
				int before = gauge.SkillPoint;
				run.Do("click NewMatch3UI/btn_item", "wait 3");
				Assert.True(run.Active(Items + "orange"));
				Assert.False(run.Active(Items + "red"));
				run.Do("click " + Items + "orange", "wait 1");
				Assert.True(gauge.SkillPoint > before);
				Assert.Equal(crystals, NewUserData.Crystal);
				Assert.False(NewTutorialManager.Self.IsCustom(NewTutorialManager.FlickCustomType.kFirstItemOpen));
				Assert.True(NewTutorialManager.Self.IsMovingStartSlot(0));
				run.NoExceptions();
			}
		}
	}
}

/*
 * Lists a stage's three states, numbered kClose 0, kOpen 1, kClear 2.
 */
namespace Puzzle.Global
{
	public enum eStageState
	{
		kClose		= 0,
		kOpen		= 1,
		kClear		= 2,
	}
}

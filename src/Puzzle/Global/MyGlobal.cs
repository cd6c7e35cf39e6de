/*
 * Holds game-wide constants, such as the 86,400 seconds in one day.
 */
namespace Puzzle.Global
{
    public class MyGlobal
    {
        #region constant
        public const int kSecondForDay = 24 * 60 * 60;
        #endregion constant
    }
}

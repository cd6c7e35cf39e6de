/*
 * Lists a gate's four states, kClose to kOpened, numbered 0 to 3.
 */
namespace Puzzle.Global{

    public enum eGateState
    {
        kClose    = 0,
        kLock     = 1,
        kOpen     = 2,
        kOpened   = 3,
    }
}

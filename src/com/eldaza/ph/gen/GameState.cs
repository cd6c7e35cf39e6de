/*
 * Game lifecycle stages numbered 1 to 3, so default zero matches no member.
 */
namespace com.eldaza.ph.gen
{
    public enum GameState
    {
        START_GAME= 1, 
        ING_GAME = 2,
        END_GAME = 3, // 게임끝났갔냐냐
    }

}

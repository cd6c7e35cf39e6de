/*
 * Six hero colours with fixed values one through six, in spectrum order.
 */
namespace com.eldaza.ph.gen
{
    public enum HeroType
    {
        RED = 1,
        ORANGE = 2,
        YELLOW = 3,
        GREEN = 4,
        BLUE = 5,
        VIOLET = 6
    }
}

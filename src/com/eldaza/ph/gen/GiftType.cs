/*
 * Gift direction, send or receive, with explicit values starting at one.
 */
namespace com.eldaza.ph.gen
{
    public enum GiftType
    {
        SEND = 1,
        RECEIVE = 2
    }
}

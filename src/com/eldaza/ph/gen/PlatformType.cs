/*
 * Client platforms with explicit values one to three; zero is unnamed.
 */
namespace com.eldaza.ph.gen
{
    public enum PlatformType
    {
        WEB = 1,
        IOS = 2,
        ANDROID = 3
    }
}

/*
 * Origin of a user id, system or Facebook, numbered from one.
 */
namespace com.eldaza.ph.gen
{
    public enum UserIdType
    {
        SYSTEM = 1,
        FACEBOOK = 2
    }
}

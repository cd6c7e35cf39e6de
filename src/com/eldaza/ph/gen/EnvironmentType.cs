/*
 * Deployment environments; values are implicit, counting from zero in declared order.
 */
namespace com.eldaza.ph.gen
{
    public enum EnvironmentType
    {
        LOCAL,
        DEV,
        TEST,
        CBT,
        LIVE,
        QA
    }
}

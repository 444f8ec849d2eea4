/*
 * Defines log categories; Overall, with value zero, is the only one.
 */
namespace Casino.Common
{
    public enum LogType
    {
        Overall=0

    }
}

/*
 * Extension methods on ResultCodeF396 where only OK counts as success; IsError negates IsOK, so
 * every other code counts as an error.
 */
namespace Selnetix.F396.Protocol
{
    public static class ResultCodeHelper
    {
        public const int OK_FIX = 0;
        public const int ERROR_FIX = 0;

        public static bool IsOK(this ResultCodeF396 pwResultCode)
        {
            return pwResultCode == ResultCodeF396.OK;
        }

        public static bool IsError(this ResultCodeF396 pwResultCode)
        {
            return !pwResultCode.IsOK();
        }
    }
}

/*
 * Extension methods classify a YKTResultCode by testing whether its 65536 bit is set; IsOK is the
 * negation of IsError.
 */
namespace Selnetix.YKT.Comm
{
    public static class YKTResultCodeHelper
    {
        public const int ERROR_FIX = 65536;
        public const int OK_FIX = 0;
        public static bool IsOK(this YKTResultCode pwResultCode)
        {
            return (!pwResultCode.IsError());
        }
        public static bool IsError(this YKTResultCode pwResultCode)
        {
            return ((pwResultCode & ((YKTResultCode)ERROR_FIX)) == ((YKTResultCode)ERROR_FIX));
        }
    }
}

/*
 * Extension checks on ResultCode_S7: IsOK is true only for OK, and IsError is its negation, so
 * Timeout (-1) also counts as an error.
 */
namespace Selnetix.S7.Protocol
{
    public static class SUResultCodeHelper
    {
        public const int OK_FIX = 0;
        public const int ERROR_FIX = 0;

        public static bool IsOK(this ResultCode_S7 pwResultCode)
        {
            return pwResultCode == ResultCode_S7.OK;
        }

        public static bool IsError(this ResultCode_S7 pwResultCode)
        {
            return !pwResultCode.IsOK();
        }
    }
}

namespace Selnetix.Mellatro.Protocol
{
    public static class SUResultCodeHelper
    {
        #region Success Code
        /// <summary>
        /// 错误码类型：通过
        /// </summary>
        public const int OK_FIX = 0x00;
        /// <summary>
        /// 错误码类型：错误
        /// </summary>
        public const int ERROR_FIX = 0x00;
        /// <summary>
        /// 是否合法
        /// </summary>
        /// <param name="pwResultCode"></param>
        /// <returns></returns>
        public static bool IsOK(this ResultCodeDK401 pwResultCode)
        {
            return pwResultCode == ResultCodeDK401.OK;
        }
        /// <summary>
        /// 不合法
        /// </summary>
        /// <param name="pwResultCode"></param>
        /// <returns></returns>
        public static bool IsError(this ResultCodeDK401 pwResultCode)
        {
            // Every value other than OK counts as an error, including Timeout.
            return !(pwResultCode.IsOK());
        }
        #endregion
    }
}

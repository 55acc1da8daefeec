/*
 * Extension methods that judge an FC8800 result code: only 一切正确 (0) counts as success, and IsError
 * is its exact negation.
 */
namespace Selnetix.FC8800.Protocol
{
    /// <summary>
    /// FC8800(含BM)结果码判断
    /// </summary>
    public static class SUResultCodeHelper
    {
        /// <summary>
        /// 只有"一切正确"表示成功
        /// </summary>
        public static bool IsOK(this ResultCodeFC8800 pwResultCode)
        {
            return pwResultCode == ResultCodeFC8800.一切正确;
        }

        /// <summary>
        /// 除"一切正确"以外的结果码(含无应答)都表示失败
        /// </summary>
        public static bool IsError(this ResultCodeFC8800 pwResultCode)
        {
            return !pwResultCode.IsOK();
        }
    }
}

/*
 * Computes an additive checksum over any number of byte arrays, summing every byte into a 32-bit
 * unsigned total.
 */
namespace Selnetix.Communication.CheckCodeAlgorithm
{
    /// <summary>
    /// 校验码算法
    /// </summary>
    public static class CheckCodeAlgorithmHelper
    {
        /// <summary>
        /// 累加和校验: 依次累加各字节数组(如消息头, 消息体)的每个字节, 取低32位
        /// </summary>
        /// <param name="byteArrays">参与校验的字节数组, 为null的数组跳过</param>
        /// <returns>字节累加和的低32位</returns>
        public static uint Sum(params byte[][] byteArrays)
        {
            uint sum = 0;
            if (byteArrays != null)
            {
                foreach (var bytes in byteArrays)
                {
                    // A null array adds nothing, and a null params array gives 0.
                    if (bytes == null) continue;
                    foreach (var b in bytes)
                    {
                        // unchecked lets the sum wrap instead of throwing in a checked build. For
                        // example, 0xFFFFFFFF plus 2 gives 1.
                        unchecked { sum += b; }
                    }
                }
            }
            return sum;
        }
    }
}

/*
 * Computes one-byte checksums over a byte array, either an XOR of all bytes or a negated sum. Null
 * or empty input yields 0.
 */
using System;

namespace Selnetix.Comm.Helper
{
    /// <summary>
    /// 校验代码Helper
    /// </summary>
    public static class CheckCodeHelper
    {
        /// <summary>
        /// 异或运算
        /// </summary>
        /// <param name="bytes">原始字节数</param>
        /// <returns></returns>
        public static byte XOR(byte[] bytes)
        {
            byte result = 0;
            if (bytes!=null&&bytes.Length>0)
            {
                // XORs all the bytes together, so {0x01, 0x02, 0x04} gives 0x07. XOR of bytes
                // never exceeds 0xFF, so Convert.ToByte cannot overflow.
                int sum = bytes[0];
                for (int i = 1; i < bytes.Length; i++)
                {
                    sum = sum ^ bytes[i];
                }
                result = Convert.ToByte(sum);
            }
            return result;
        }

        /// <summary>
        /// 求和校验码算法
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static byte SUM(byte[] bytes)
        {
            byte result = 0;
            if (bytes!=null&&bytes.Length>0)
            {
                int sum = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    sum = Convert.ToInt32(bytes[i]) + sum;
                }
                // Returns the two's complement of the sum's low byte, so adding it to the byte sum
                // gives 0 modulo 256. {0x10, 0x20} sums to 0x30 and yields 0xD0. For sums above
                // 0x100 the difference goes negative, and the mask still leaves the right byte:
                // 0x130 also gives 0xD0.
                int ms = ((0x100-sum)&0xff);
                result = Convert.ToByte(ms);
            }
            return result;
        }
    }
}

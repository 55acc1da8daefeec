/*
 * Splits a byte into its high nibble as a number and its low four bits as a string of '0' and '1'
 * characters, least significant bit first; for example 0x3B gives 3 and "1101".
 */
namespace Selnetix.Comm {
    using System;

    /// <summary>
    /// 解析通用类
    /// </summary>
    public static class ParseUtilityEx {
        public static Tuple<byte, string> SplitToTuple(this byte byteValue) {
            byte byte1 = (byte)(byteValue >> 4);
            char[] charBits = Convert.ToString(byteValue, 2).PadLeft(8, '0').Substring(4).ToCharArray();
            Array.Reverse(charBits, 0, charBits.Length);
            return new Tuple<byte, string>(byte1, new String(charBits));
        }
    }
}

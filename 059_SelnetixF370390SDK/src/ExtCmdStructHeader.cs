/*
 * Fixed-layout header that goes in front of each extended command passed to native code. It holds
 * a 56-byte command name that always ends in a zero byte, a structure version, and the byte count
 * of the data after the header.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// 扩展命令结构体头
    /// </summary>
    public struct ExtCmdStructHeader
    {
        /// <summary>
        /// 命令名称
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 56)]
        public byte[] bytCmdCode;

        /// <summary>
        /// 扩展命令结构体版本
        /// </summary>
        public int StructVer;

        /// <summary>
        /// 扩展命令结构体大小(不包括本结构体header大小)
        /// </summary>
        public int StructSize;

        /// <summary>
        /// Fills the name with the UTF-8 bytes of asCmdCode, cut to 55 so the last byte stays 0.
        /// For example, a 60-byte name keeps only its first 55 bytes, which can split a multibyte
        /// character.
        /// </summary>
        public void Init(string asCmdCode, int aStructVer, int aStructSize)
        {
            bytCmdCode = new byte[56];

            Array.Clear(bytCmdCode, 0, bytCmdCode.Length);

            byte[] CODE_SZ = Encoding.GetEncoding("utf-8").GetBytes(asCmdCode);
            int tempLen = CODE_SZ.Length;
            //预留结尾 '\0'
            if (tempLen > (bytCmdCode.Length - 1))
            {
                tempLen = bytCmdCode.Length - 1;
            }

            Array.Copy(CODE_SZ, bytCmdCode, tempLen);

            StructVer = aStructVer;

            StructSize = aStructSize;
        }
    }
}

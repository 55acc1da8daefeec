/*
 * Packs an ordered list of on/off flags into ten bytes (80 bits) and unpacks them again, using a
 * string of '0' and '1' characters as the intermediate form. Entry 0 of the list ends up as the
 * lowest bit of the tenth byte. Read always produces 80 entries, regardless of how many were
 * written.
 */
using Selnetix.Comm;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 语音开关信息
    /// </summary>
    public class SpeechSoundSwitchInfo : IStructSerializable
    {
        /// <summary>
        /// 按顺序表示那条语音是否启用
        /// </summary>
        public List<bool> SoundsSwitchList { get; set; }

        /// <summary>
        /// 序列化对应对应的字节数组
        /// </summary>
        /// <returns>
        /// </returns>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            // A null or empty list writes zero bytes, while Read always consumes ten.
            if (SoundsSwitchList != null && SoundsSwitchList.Count > 0)
            {
                string allFlagStrs = string.Empty;
                //组合成二进制字符串
                foreach (var item in SoundsSwitchList)
                {
                    allFlagStrs += item ? "1" : "0";
                }

                // After reversing, later entries come first. For example, [true, false, false]
                // gives "001", which is padded to 80 characters, so the tenth byte is 0b00000001 =
                // 1.
                var arr = allFlagStrs.ToCharArray();
                Array.Reverse(arr);
                // A list longer than 80 entries is not padded, and only its first 80 characters
                // are packed, which correspond to the last 80 entries of the list.
                allFlagStrs = new string(arr).PadLeft(80, '0');

                for (int i = 0; i < 10; i++)
                {
                    // Each 8-character slice is parsed as base 2, so "00000101" becomes 5.
                    var newByte = Convert.ToByte(allFlagStrs.Substring(i * 8, 8), 2);
                    ms.WriteByte(newByte);
                }

            }
            return ms.ToArray();
        }

        /// <summary>
        /// 把字节数组反序列化为对应的结构体对象，不足的字节数据要报错
        /// </summary>
        /// <param name="buffer">需要反序列化的数据</param><param name="offSet">开始进行反序列化的偏移量</param>
        /// <returns>
        /// 反序列化后对应的对象
        /// </returns>
        public void Read(byte[] buffer, ref int offSet)
        {
            string allFlagStrs = string.Empty;
            SoundsSwitchList = new List<bool>();
            // Reads the ten bytes and writes each as 8 binary digits, most significant bit first,
            // so byte 5 becomes "00000101".
            var bytes = BaseParseUtility.ReadByteArray(buffer, ref offSet, 10);
            foreach (var item in bytes)
            {
                allFlagStrs += Convert.ToString(item, 2).PadLeft(8, '0');
            }

            // Walking the 80-character string from the end puts the lowest bit of the tenth byte
            // at index 0. This mirrors the reversal in Write.
            for (int i = allFlagStrs.Length - 1; i >= 0; i--)
            {
                SoundsSwitchList.Add((allFlagStrs[i] == '1'));
            }
        }
    }
}

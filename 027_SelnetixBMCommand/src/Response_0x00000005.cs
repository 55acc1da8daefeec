/*
 * Decodes the reply with ID 0x1005 into a version string of the form "major.minor" built from four
 * body bytes, and adds it to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 键盘版本查询
    /// </summary>
    class Response_0x00000005 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1005;
            }
        }

        public Comm.MsgType MsgType
        {
            get
            {
                return Comm.MsgType.Response;
            }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            int major, minor;
            string keyboardVersion = string.Empty;
            // The test is on the whole array's length, not on offSet. Any other length leaves the
            // version as an empty string, which is still added. offSet is never moved here.
            if (bodyByteArray.Length == 4)
            {
                // Each byte contributes only its last decimal digit. Bytes 1 and 2 give "12" and
                // major 12, while bytes 10 and 5 give "05" and major 5. With minor 34 the result
                // is "12.34".
                major = int.Parse(string.Format("{0}{1}", bodyByteArray[0]%10, bodyByteArray[1]%10));
                minor = int.Parse(string.Format("{0}{1}", bodyByteArray[2] % 10, bodyByteArray[3] % 10));
                keyboardVersion = string.Format("{0}.{1}",major,minor);
            }
            paramDatas.Add(keyboardVersion);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}

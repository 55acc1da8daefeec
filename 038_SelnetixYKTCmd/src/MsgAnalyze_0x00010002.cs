/*
 * Carries a single string as the body of message 0x00010002, written by ToBytes and read back by
 * ToBody.
 */
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 验证通讯密码
    /// </summary>
    public class MsgAnalyze_0x00010002 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00010002;
            }
        }


        /// <summary>
        /// 数据包类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // A non-string item throws InvalidCastException; a null passes the cast.
            string commPassword = (string)msgDataList[0];
            stream.WriteObject(commPassword);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string commPassword = bytes.ReadString(ref offSet);
            // The string is appended rather than stored at index 0, so the list should start empty
            // for it to sit where ToBytes expects it.
            msgDataList.Add(commPassword);
        }
    }
}

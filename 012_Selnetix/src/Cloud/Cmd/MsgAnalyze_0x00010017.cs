/*
 * Defines a body-less response. ToBytes writes no bytes, and ToBody leaves offSet and msgDataList
 * untouched, so the message is identified only by its MsgID and MsgType.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 预购电转发通知(终端有电量信息)
    /// </summary>
    public class MsgAnalyze_0x00010017 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00010017; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }

    }
}

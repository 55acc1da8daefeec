/*
 * Declares a response message whose body is empty. ToBytes writes nothing, and ToBody neither
 * reads bytes, moves offSet nor adds to the data list, so the class contributes nothing beyond its
 * MsgID and MsgType.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 登录通知(终端主动发起)
    /// </summary>
    public class MsgAnalyze_0x00010004 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00010004; }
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

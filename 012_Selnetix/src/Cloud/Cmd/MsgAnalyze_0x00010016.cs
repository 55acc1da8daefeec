/*
 * Declares a response message with an empty body. Both ToBytes and ToBody are no-ops that touch
 * neither the stream, the offset nor the data list.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 订阅更新通知(源数据服务器主动发起)
    /// </summary>
    public class MsgAnalyze_0x00010016 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00010016; }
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

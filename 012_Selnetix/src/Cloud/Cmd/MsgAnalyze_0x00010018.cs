/*
 * Represents a response that carries no payload. ToBytes emits nothing, and ToBody consumes
 * nothing, leaving offSet where the caller set it and adding no data-list entries.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 电小二呼叫拨打电话(从电小二服务器转发到运营商服务器，再从运营商服务器转发到终端)
    /// </summary>
    public class MsgAnalyze_0x00010018 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00010018; }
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

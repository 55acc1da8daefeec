/*
 * Handles request message 0x00398010, whose body is a taskId string followed by a Keepalive
 * object. ToBytes takes them from msgDataList slots 0 and 1 and writes them in that order. ToBody
 * reads them back in the same order and appends them, so the slot layout and the wire order stay
 * aligned.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.F398.Struct;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取状态(心跳)解析
    /// </summary>
    public class MsgAnalyze_0x00398010 : IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00398010; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string taskId = string.Empty;
            Keepalive keepAlive = null;
            taskId = (string)msgDataList[0];
            // Slot 1 is converted with as, so a value of another type becomes null here instead of
            // raising an exception.
            keepAlive = msgDataList[1] as Keepalive;

            BaseParseUtility.WriteObject(stream, taskId);
            // The true flag given here is the same one passed to ReadClass in ToBody.
            BaseParseUtility.WriteClass(stream, keepAlive, true);

        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string taskId = string.Empty;
            Keepalive keepAlive = null;
            taskId = BaseParseUtility.ReadString(bytes, ref offSet);
            keepAlive = BaseParseUtility.ReadClass<Keepalive>(bytes, ref offSet, true);

            msgDataList.Add(taskId);
            msgDataList.Add(keepAlive);

        }
    }
}

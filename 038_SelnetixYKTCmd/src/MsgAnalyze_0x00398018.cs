/*
 * Handles request message 0x00398018, whose body is a taskId string followed by a SetNetInfo
 * object. ToBytes takes them from msgDataList slots 0 and 1 and writes them in that order. ToBody
 * reads them back in the same order and appends them.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.F398.Struct;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 设置本机网络参数
    /// </summary>
    public class MsgAnalyze_0x00398018 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00398018; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string taskId = string.Empty;
            SetNetInfo netInfo = null;
            taskId = (string)msgDataList[0];
            // With as, a slot 1 value that is not a SetNetInfo turns into null rather than
            // throwing.
            netInfo = msgDataList[1] as SetNetInfo;

            BaseParseUtility.WriteObject(stream, taskId);
            BaseParseUtility.WriteClass(stream, netInfo, true);

        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string taskId = string.Empty;
            SetNetInfo netInfo = null;
            taskId = BaseParseUtility.ReadString(bytes, ref offSet);
            netInfo = BaseParseUtility.ReadClass<SetNetInfo>(bytes, ref offSet, true);

            msgDataList.Add(taskId);
            msgDataList.Add(netInfo);

        }

    }
}

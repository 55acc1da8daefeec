/*
 * Handles request message 0x00398016, whose body is a taskId string followed by a VisitorConfig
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
    /// 请求开始预览及操作
    /// </summary>
    public class MsgAnalyze_0x00398016:IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00398016; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string taskId = string.Empty; 
            VisitorConfig visitorConfig = null;
            taskId = (string)msgDataList[0];
            // A direct cast is used here, so a non-null slot 1 of any other type throws
            // InvalidCastException.
            visitorConfig = (VisitorConfig)msgDataList[1];

            BaseParseUtility.WriteObject(stream, taskId);
            BaseParseUtility.WriteClass(stream, visitorConfig, true);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string taskId = string.Empty;
            VisitorConfig visitorConfig = null;
            taskId = BaseParseUtility.ReadString(bytes, ref offSet);
            // The true flag matches the one passed to WriteClass in ToBytes.
            visitorConfig = BaseParseUtility.ReadClass<VisitorConfig>(bytes, ref offSet, true);

            msgDataList.Add(taskId);
            msgDataList.Add(visitorConfig);

        }

    }
}

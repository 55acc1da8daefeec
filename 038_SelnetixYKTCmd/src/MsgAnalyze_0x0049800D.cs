/*
 * Handles response message 0x0049800D, whose body is a taskId string followed by two bools,
 * bIsSuccess and bIsNameEmpty. ToBytes takes them from msgDataList slots 0 to 2 and writes them in
 * that order. ToBody reads them at offSet in the same order and appends them.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 设置云台右上填充信息
    /// </summary>
    public class MsgAnalyze_0x0049800D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0049800D; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string taskId = (string)msgDataList[0];
            // Slots 1 and 2 are unboxed, so each must hold a boxed bool. A null in either slot
            // throws.
            bool bIsSuccess = (bool)msgDataList[1];
            bool bIsNameEmpty = (bool)msgDataList[2];
            BaseParseUtility.WriteObject(stream, taskId);
            BaseParseUtility.WriteObject(stream, bIsSuccess);
            BaseParseUtility.WriteObject(stream, bIsNameEmpty);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The two bools are read positionally, so bIsSuccess is always the one that follows
            // the string.
            string taskId = BaseParseUtility.ReadString(bytes, ref offSet);
            bool bIsSuccess = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool bIsNameEmpty = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            msgDataList.Add(taskId);
            msgDataList.Add(bIsSuccess);
            msgDataList.Add(bIsNameEmpty);
        }
    }
}

/*
 * Handles response message 0x0049801B, whose body is a bool bIsSuccess followed by an errCode
 * string. ToBytes takes them from msgDataList slots 0 and 1 and writes them in that order. ToBody
 * reads the bool and then the string at offSet and appends them.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 暂停/启动预览
    /// </summary>
    public class MsgAnalyze_0x0049801B : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0049801B; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Slot 0 is unboxed, so it must hold a boxed bool, while slot 1 may be null or a
            // string.
            bool bIsSuccess = (bool)msgDataList[0];
            string errCode = (string)msgDataList[1];
            BaseParseUtility.WriteObject(stream, bIsSuccess);
            BaseParseUtility.WriteObject(stream, errCode);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            bool bIsSuccess = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            string errCode = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(bIsSuccess);
            msgDataList.Add(errCode);
        }
    }
}

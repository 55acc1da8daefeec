/*
 * Handles response message 0x0049801D, whose body is a bool bIsSuccess followed by an errCode
 * string. ToBytes writes them from msgDataList slots 0 and 1 in that order. ToBody reads the bool
 * first and then the string, and appends them in the same order.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.F398.Struct;
using Selnetix.YKT.Comm;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 启动升级
    /// </summary>
    public class MsgAnalyze_0x0049801D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0049801D; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            bool bIsSuccess = (bool)msgDataList[0];
            string errCode = (string)msgDataList[1];
            BaseParseUtility.WriteObject(stream, bIsSuccess);
            BaseParseUtility.WriteObject(stream, errCode);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The bool comes before the string on the wire, so the two reads must stay in this
            // order.
            bool bIsSuccess = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            string errCode = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(bIsSuccess);
            msgDataList.Add(errCode);
        }
    }
}

/*
 * Converts request message 393745 between one S7CommInfo and bytes, writing the first list item
 * and appending the decoded object to the list.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 值机上传充值记录
    /// </summary>
    public class MsgAnalyze_0x000S7011 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393745; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // A null or mistyped first item is passed on as null, since as does not throw.
            S7CommInfo value = msgDataList[0] as S7CommInfo;
            BaseParseUtility.WriteClass(stream, value, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            S7CommInfo value = BaseParseUtility.ReadClass<S7CommInfo>(bytes, ref offSet); ;
            msgDataList.Add(value);
        }
    }
}

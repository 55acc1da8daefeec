/*
 * Serializes request message 393730 as one S7CommInfo; ToBytes takes it from index 0 of the list
 * and ToBody appends the decoded object to whatever the list already holds.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 平台回复值机充值记录
    /// </summary>
    public class MsgAnalyze_0x000S7002 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393730; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            S7CommInfo value = msgDataList[0] as S7CommInfo;
            BaseParseUtility.WriteClass(stream, value, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // offSet is passed by ref, so after this read it points just past the object, where
            // any following data starts.
            S7CommInfo value = BaseParseUtility.ReadClass<S7CommInfo>(bytes, ref offSet); ;
            msgDataList.Add(value);
        }
    }
}

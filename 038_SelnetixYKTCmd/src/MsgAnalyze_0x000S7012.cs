/*
 * Serializes request message 393746 as one S7CommInfo through WriteClass with true, and decodes it
 * through ReadClass, appending the result.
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
    public class MsgAnalyze_0x000S7012 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393746; }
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
            // The read begins at offSet and leaves it after the object, so any data after the body
            // stays available to the caller.
            S7CommInfo value = BaseParseUtility.ReadClass<S7CommInfo>(bytes, ref offSet); ;
            msgDataList.Add(value);
        }
    }
}

/*
 * Handles request message 393747, whose body is one S7SysInfo taken from index 0 of the list when
 * writing and appended to the list when reading.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 企业发起消费，平台下发限值信息给值机
    /// </summary>
    public class MsgAnalyze_0x000S7013 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393747; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Any item that is not an S7SysInfo, including an S7CommInfo, becomes null here.
            S7SysInfo ticketInfo = msgDataList[0] as S7SysInfo;
            BaseParseUtility.WriteClass(stream, ticketInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            S7SysInfo ticketInfo = BaseParseUtility.ReadClass<S7SysInfo>(bytes, ref offSet); ;
            msgDataList.Add(ticketInfo);
        }
    }
}

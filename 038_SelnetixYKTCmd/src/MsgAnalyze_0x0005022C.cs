using System.IO;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 设置设备时间 回应 (0x4022C 的回应): one DK402CommInfo, as 0x00050203;
    /// the device clock after the set, read by YKTCmdHelper.Cmd0x402000C (StartTime).
    /// </summary>
    public class MsgAnalyze_0x0005022C : IMsgAnalyze
    {
        public int MsgID { get { return 0x0005022C; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402CommInfo info = msgDataList[0] as DK402CommInfo;
            BaseParseUtility.WriteClass(stream, info, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402CommInfo info = BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);
            msgDataList.Add(info);
        }
    }
}

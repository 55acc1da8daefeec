using System.IO;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 设置模式时段 回应 (0x40211 的回应): one DK402CommInfo, as 0x00050203;
    /// the period the device took back; YKTCmdHelper.Cmd0x4020005 reads only the result code.
    /// </summary>
    public class MsgAnalyze_0x00050211 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050211; } }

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

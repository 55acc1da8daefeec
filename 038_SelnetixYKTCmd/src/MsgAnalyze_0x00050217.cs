using System.IO;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 查询主卡管理时段 回应 (0x40217 的回应): a list of DK402CommInfo, as 0x00050206;
    /// the door's manager-card periods, read by YKTCmdHelper.Cmd0x4020002 (Group, StartTime, EndTime).
    /// </summary>
    public class MsgAnalyze_0x00050217 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050217; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<DK402CommInfo> dk402Infos = msgDataList[0] as List<DK402CommInfo>;
            BaseParseUtility.WriteClassList<List<DK402CommInfo>, DK402CommInfo>(stream, dk402Infos);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<DK402CommInfo> dk402Infos = BaseParseUtility.ReadClassList<List<DK402CommInfo>, DK402CommInfo>(bytes, ref offSet);
            msgDataList.Add(dk402Infos);
        }
    }
}

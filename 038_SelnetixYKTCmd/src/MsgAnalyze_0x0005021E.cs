using System.IO;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 查询节假日 回应 (0x4021E 的回应): a list of DK402CommInfo, as 0x00050206;
    /// the door's holidays, read by YKTCmdHelper.Cmd0x4020008 (StartTime).
    /// </summary>
    public class MsgAnalyze_0x0005021E : IMsgAnalyze
    {
        public int MsgID { get { return 0x0005021E; } }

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

using System.IO;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 设置周假日 回应 (0x4021F 的回应): one DK402CommInfo, as 0x00050203;
    /// the device's answer; YKTCmdHelper.Cmd0x4020012 reads only the result code.
    /// </summary>
    public class MsgAnalyze_0x0005021F : IMsgAnalyze
    {
        public int MsgID { get { return 0x0005021F; } }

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

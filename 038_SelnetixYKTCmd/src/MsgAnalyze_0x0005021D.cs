using System.IO;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 删除节假日 回应 (0x4021D 的回应): one DK402CommInfo, as 0x00050203;
    /// the device's answer; YKTCmdHelper.Cmd0x4020011 reads only the result code.
    /// </summary>
    public class MsgAnalyze_0x0005021D : IMsgAnalyze
    {
        public int MsgID { get { return 0x0005021D; } }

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

using System.IO;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 修改公共开门密码 回应 (0x40225 的回应): one DK402SysInfo, as 0x00050203;
    /// the device's answer; YKTCmdHelper.Cmd0x4020001 reads only the result code.
    /// </summary>
    public class MsgAnalyze_0x00050225 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050225; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402SysInfo info = msgDataList[0] as DK402SysInfo;
            BaseParseUtility.WriteClass(stream, info, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402SysInfo info = BaseParseUtility.ReadClass<DK402SysInfo>(bytes, ref offSet, true);
            msgDataList.Add(info);
        }
    }
}

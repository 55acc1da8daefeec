/*
 * Handles response message 0x00498003, whose body is a single DeviceInfo object with no taskId in
 * front. ToBytes writes slot 0 of msgDataList through WriteClass, and ToBody reads it with
 * ReadClass, passing the same true flag, and appends it.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取前端完整信息
    /// </summary>
    public class MsgAnalyze_0x00498003 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00498003; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DeviceInfo desDeviceInfo = msgDataList[0] as DeviceInfo;
            BaseParseUtility.WriteClass<DeviceInfo>(stream, desDeviceInfo, true);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DeviceInfo desDeviceInfo = BaseParseUtility.ReadClass<DeviceInfo>(bytes, ref offSet, true);
            msgDataList.Add(desDeviceInfo);
        }
    }
}

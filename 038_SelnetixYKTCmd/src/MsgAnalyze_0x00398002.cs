/*
 * Encodes and decodes the body of request 0x00398002, which is a string followed by a DeviceInfo
 * object. ToBytes takes these from positions 0 and 1 of msgDataList and writes them to the stream
 * in that order. ToBody reads them back from the byte array in the same order, advancing offSet,
 * and appends them so the list keeps that layout.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.F396.Struct;
using Selnetix.F370_390.SDK;
using Selnetix.F398.Struct;
using Selnetix.YKT.Cmd;
using Selnetix.YKT.Comm;
using Selnetix.Search;
using Selnetix.DataStructure;
using Selnetix.Config;


namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00398002 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x00398002; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;
            DeviceInfo deviceInfo = null;
            devCommNo = (string)msgDataList[0];
            deviceInfo = (DeviceInfo)msgDataList[1];

            BaseParseUtility.WriteObject(stream, devCommNo);

            // ToBody passes the same true flag to ReadClass, so change the flag on both sides
            // together or the object will not read back.
            BaseParseUtility.WriteClass(stream, deviceInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;
            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

            DeviceInfo device = BaseParseUtility.ReadClass<DeviceInfo>(bytes, ref offSet, true);

            msgDataList.Add(devCommNo);
            msgDataList.Add(device);
        }
        #endregion
    }
}

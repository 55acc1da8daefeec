/*
 * Builds request 71 (0x47) from an SDID, an open-door mode, a group index and a start and an end
 * TimeSpan. The mode and the group share one byte. The body therefore runs SDID, the packed
 * mode/group byte, and then the two times converted with DateTimeType.HM.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000047 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 71; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            SDIDType sdid = (SDIDType)paramDatas[0];
            OpenDoorMode odm = (OpenDoorMode)paramDatas[1];
            GroupIndex gi = (GroupIndex)paramDatas[2];
            byte[] timeSpanStart = FormatConvertHelper.ConvertToByteArray((TimeSpan)paramDatas[3], DateTimeType.HM);
            byte[] timeSpanEnd = FormatConvertHelper.ConvertToByteArray((TimeSpan)paramDatas[4], DateTimeType.HM);

            //高4位为开门模式，低4位为组号
            string strMode = Convert.ToString((byte)odm, 2).PadLeft(4, '0');
            string strGroup = Convert.ToString((byte)gi, 2).PadLeft(4, '0');
            // Each value becomes a four-digit binary string, so mode 2 and group 5 give "0010" +
            // "0101", which is 0x25 (37). Both values must be 0–15. A wider value lengthens its
            // string, which either shifts the other nibble or makes Convert.ToByte throw
            // OverflowException.
            byte modeGroup = Convert.ToByte(strMode + strGroup, 2);

            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteObject(stream, modeGroup);
            BaseParseUtility.WriteObject(stream, timeSpanStart);
            BaseParseUtility.WriteObject(stream, timeSpanEnd);
        }
    }
}

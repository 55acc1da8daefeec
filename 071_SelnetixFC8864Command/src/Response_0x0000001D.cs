/*
 * Decodes three fields from the body of response 0x101D: a flag byte, a four-byte BCD value turned
 * into a uint, and an AlarmMode byte. It appends them to paramDatas in that order.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000001D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x101D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Any non-zero byte gives true.
            bool result = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) != 0;
            // Takes four bytes from offSet, together with the "F" argument, and returns a uint.
            // offSet is shared, so the AlarmMode byte is read after these four.
            uint accountNum = FormatConvertHelper.BCDToPassword(bodyByteArray, ref offSet, 4, "F"); // 解压缩
            AlarmMode alarmMode = (AlarmMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // Callers pick values by position: 0 is the flag, 1 the uint, 2 the AlarmMode.
            paramDatas.Add(result);
            paramDatas.Add(accountNum);
            paramDatas.Add(alarmMode);
        }


        #endregion


        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}

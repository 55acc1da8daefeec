/*
 * Sends two ushort values, taken from slots 0 and 1, as the request body. ToBody reads two UInt16
 * values back in the same order and appends them in that order.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816046 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 设置命令参数 （传入：报警输入开启延时、报警持续时间）
        /// </summary>
        public int MsgID
        {
            get { return 0x006816046; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Unboxing requires the exact type: a boxed int such as 30 throws InvalidCastException
            // here. Callers must add the values as ushort, which limits each one to 0 through
            // 65535.
            ushort alarmTransmitEnableTimer = (ushort)msgDataList[0];
            ushort alarmTransmitKeepTime = (ushort)msgDataList[1];
            
            BaseParseUtility.WriteObject(stream, alarmTransmitEnableTimer);
            BaseParseUtility.WriteObject(stream, alarmTransmitKeepTime);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            ushort alarmTransmitEnableTimer = BaseParseUtility.ReadUInt16(bytes, ref offSet);
            ushort alarmTransmitKeepTime = BaseParseUtility.ReadUInt16(bytes, ref offSet);

            msgDataList.Add(alarmTransmitEnableTimer);
            msgDataList.Add(alarmTransmitKeepTime);
        }
        #endregion
    }
}

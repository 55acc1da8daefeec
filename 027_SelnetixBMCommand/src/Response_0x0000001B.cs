/*
 * Decodes the reply with ID 0x101B by reading one byte at offSet, casting it to SmogAlarmType and
 * adding it to paramDatas as the single entry. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 读烟感触发模式应答
    /// </summary>
    class Response_0x0000001B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x101b;
            }
        }

        public Comm.MsgType MsgType
        {
            get
            {
                return Comm.MsgType.Response;
            }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The enum cast is unchecked. A byte that matches no SmogAlarmType member is kept as a
            // raw numeric value, not rejected.
            SmogAlarmType mode = (SmogAlarmType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(mode);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}

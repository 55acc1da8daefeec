/*
 * Decodes the reply with ID 0x1033 by reading two consecutive bytes, a BFType then an AlarmType,
 * and adding both to paramDatas in that order. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 查询报警方式应答
    /// </summary>
    class Response_0x00000033 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1033;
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
            // The two reads share offSet by reference, so swapping them would swap which body byte
            // feeds which enum. Both casts are unchecked.
            BFType bfType = (BFType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            AlarmType alarmType = (AlarmType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // Consumers read index 0 as the BFType and index 1 as the AlarmType.
            paramDatas.Add(bfType);
            paramDatas.Add(alarmType);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}

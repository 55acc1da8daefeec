/*
 * Decodes the reply with ID 0x1046 by reading a DoorWorkModeInfo object from the body at offSet
 * and adding it to paramDatas as the only entry. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 读取门的工作模式应答
    /// </summary>
    class Response_0x00000046 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1046;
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
            // The object is read from the caller's by-reference offSet. No size check happens
            // here, so the body must hold the whole structure.
            DoorWorkModeInfo doorWorkModeInfo = BaseParseUtility.ReadClassV2<DoorWorkModeInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(doorWorkModeInfo);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}

/*
 * Decodes the reply with ID 0x104A by reading a device byte and then an unsigned 16-bit time
 * through ReadUInt16Rev, and adding both to paramDatas in that order. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 查询设防区激活时检查时间响应
    /// 
    /// 
    /// </summary>
    class Response_0x0000004A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x104a;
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
            // The device byte precedes the time in the body. Because offSet is shared by
            // reference, the ushort read starts one byte after it.
            byte deviceID = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            ushort time = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet);

            paramDatas.Add(deviceID);
            // The time is stored as a ushort (0 to 65535), and consumers must unbox it with that
            // type.
            paramDatas.Add(time);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}

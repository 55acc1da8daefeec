/*
 * Decodes the reply with ID 0x1009 by reading one byte at offSet, casting it to SaveRecordMode and
 * adding that value to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 读刷卡保存记录应答
    /// </summary>
    class Response_0x00000009 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1009;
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
            // The byte is cast straight to the enum. C# does not check the value, so a byte with
            // no matching member is kept as a plain numeric enum value.
            SaveRecordMode mode = (SaveRecordMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(mode);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}

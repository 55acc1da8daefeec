/*
 * Decodes the reply with ID 0x1017 by reading one byte at offSet, casting it to
 * ReadCardDataValidataMode and adding it to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 读刷卡数据区验证类型应答
    /// </summary>
    class Response_0x00000017 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1017;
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
            // The cast does not check the byte against the enum's members. Any value from 0 to 255
            // is accepted and passed on as-is.
            ReadCardDataValidataMode validataMode = (ReadCardDataValidataMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            
            paramDatas.Add(validataMode);

        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}

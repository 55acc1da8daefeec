/*
 * Encodes request 0x3F as one direction byte followed by the plaintext bytes from the second
 * parameter, written through BaseParseUtility.WriteByteArrayV2. ToBody is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x3F
    /// 功能描述     暗盘电机转向控制
    /// </summary>
    class Request_0x0000003F : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x0000003F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // The direction must be a boxed byte; a boxed int throws InvalidCastException on
            // unboxing.
            byte byte_YPMotor_Dir = (byte)paramDatas[0];
            List<byte> list_Content_Plaintext = paramDatas[1] as List<byte>;
            // The direction byte is written before the array, so the order of the two parameters
            // fixes the payload layout.
            stream.WriteByte(byte_YPMotor_Dir);
            BaseParseUtility.WriteByteArrayV2(stream, list_Content_Plaintext.ToArray());
        }
        #endregion
    }
}

/*
 * Serializes request 79 (0x4F) as the SDID followed by two count bytes taken from a List<int> in
 * paramDatas[1].
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x4F 搭乘优待次数设置
    /// </summary>
    class Request_0x0000004F : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 79; }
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
            // The as-cast yields null for anything that is not a List<int>. That null then falls
            // to the zero branch instead of throwing.
            List<int> selecedValues = paramDatas[1] as List<int>;

            BaseParseUtility.WriteObject(stream, (byte)sdid);
            // At least two items are needed, and only the first two are sent, each cut to a byte.
            // A null, empty or one-item list sends 0, 0 instead.
            if(selecedValues != null && selecedValues.Count > 1)
            {
                stream.WriteByte((byte)selecedValues[0]);
                stream.WriteByte((byte)selecedValues[1]);
            }
            else
            {
                stream.WriteByte(0);
                stream.WriteByte(0);
            }
        }
    }
}

/*
 * Decodes the reply with ID 0x1021 by reading one byte at offSet, casting it to FQHMode and adding
 * it to paramDatas as the single entry. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 读火警触发 模式
    /// </summary>
    class Response_0x00000021 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1021;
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
            //类型，如果火警报警 请调用中断询问

            FQHMode mode = (FQHMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // The FQHMode value comes from an unchecked cast. A byte with no matching enum member
            // is still added with its raw number.
            paramDatas.Add(mode);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}

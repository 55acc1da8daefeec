/*
 * Decodes the reply with ID 0x103A into a list of four ReadCardType values read from four
 * consecutive body bytes, and adds that list to paramDatas as a single entry. ToBytes writes
 * nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 读卡器输出方式应答
    /// </summary>
    class Response_0x0000003A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x103a;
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
            List<ReadCardType> types = new List<ReadCardType>();

            // The four reads advance the shared by-reference offSet in turn, so the list order
            // matches the byte order. Each cast is unchecked and keeps unknown values as raw
            // numbers.
            ReadCardType type1 = (ReadCardType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            ReadCardType type2 = (ReadCardType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            ReadCardType type3 = (ReadCardType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            ReadCardType type4 = (ReadCardType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            types.Add(type1);
            types.Add(type2);
            types.Add(type3);
            types.Add(type4);

            // The whole list is added as one entry, so paramDatas gains exactly one element here,
            // not four, and the caller must cast it back to List<ReadCardType>.
            paramDatas.Add(types);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
           
        }

        #endregion
    }
}

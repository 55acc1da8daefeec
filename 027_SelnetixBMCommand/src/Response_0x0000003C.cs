/*
 * Decodes the reply with ID 0x103C into a list of four RelayOutputType values taken from four
 * consecutive body bytes, and adds the list to paramDatas as one entry. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 查询继电器动作方式
    /// </summary>
    class Response_0x0000003C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x103c;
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
            List<RelayOutputType> r = new List<RelayOutputType>();
            // The four bytes are read in order through the shared by-reference offSet. List index
            // 0 gets the first byte and index 3 the fourth. The enum casts do not reject unknown
            // values.
            RelayOutputType relay1OutPutType = (RelayOutputType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            RelayOutputType relay2OutPutType = (RelayOutputType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            RelayOutputType relay3OutPutType = (RelayOutputType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            RelayOutputType relay4OutPutType = (RelayOutputType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            r.Add(relay1OutPutType);
            r.Add(relay2OutPutType);
            r.Add(relay3OutPutType);
            r.Add(relay4OutPutType);

            // paramDatas gains a single element holding the List<RelayOutputType>, not four
            // separate values, so consumers must cast the entry back to that list type.
            paramDatas.Add(r);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}

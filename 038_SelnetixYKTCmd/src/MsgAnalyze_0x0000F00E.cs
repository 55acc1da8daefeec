/*
 * Request 0x0000F00E carries a single unsigned 32-bit result value, written with WriteObject and
 * read back with ReadUInt32.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000F00E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0000F00E; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, System.Collections.Generic.List<object> pwMessageBagData)
        {
            // This is an unboxing cast, so slot 0 has to hold a boxed uint. A null slot makes the
            // cast throw instead of writing anything.
            uint result = (uint)pwMessageBagData[0];
            BaseParseUtility.WriteObject(stream, result);
        }

        public void ToBody(System.Collections.Generic.List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            //读取结果
            uint result = BaseParseUtility.ReadUInt32(bodyByteArray,ref offSet);
            // The result is appended as the only data entry, the slot ToBytes reads, and offSet
            // ends just past it.
            pwMessageBagData.Add(result);
        }
        #endregion
    }
}

/*
 * Encodes and decodes request 0x00490020, whose body is one int task value. The value is taken
 * from slot 0 of msgDataList when writing and appended to the list when reading.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// F390-Server<-Java, 全量基础参数ID(0x00490020)
    /// </summary>
    public class MsgAnalyze_0x04900020 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00490020;
            }
        }
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The unboxing cast throws if slot 0 is missing, null or not a boxed int.
            int task = (int)msgDataList[0];
            BaseParseUtility.WriteObject(stream, task);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadInt32 advances offSet past the value before it is appended.
            int task = BaseParseUtility.ReadInt32(bytes, ref offSet);
            msgDataList.Add(task);
        }
    }
}

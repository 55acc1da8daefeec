/*
 * Serializes request 70 (0x46), whose body holds only the SDIDType from paramDatas[0] narrowed to
 * a byte; any later list entries are ignored.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000046 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 70; }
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
            // Throws if the list is empty or if its first entry cannot be unboxed to SDIDType.
            SDIDType sdid = (SDIDType)paramDatas[0];

            BaseParseUtility.WriteObject(stream, (byte)sdid);
        }
    }
}

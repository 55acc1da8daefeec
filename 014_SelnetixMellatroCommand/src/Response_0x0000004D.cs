/*
 * Decodes response 0x4D, whose body is a single door index byte, into one SDIDType entry in
 * paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 删除门的所有公共节假日1.
    /// </summary>
    class Response_0x0000004D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x4D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Any bytes after the door index are left unread.
            SDIDType doorIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(doorIndex);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}

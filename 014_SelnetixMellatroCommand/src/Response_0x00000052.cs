/*
 * Decodes response 0x52 as a door index byte followed by six flags, each read with
 * ReadByteBoolean. The door index and the six booleans are appended in read order, so each
 * response adds seven entries to paramDatas.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 设置报警开关参数.
    /// </summary>
    class Response_0x00000052 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x52; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            SDIDType doorIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The flags are read in the same order they are added below. Reordering either list
            // changes which flag ends up at each position; for example, the third entry added is
            // always the forced-open flag.
            bool doorOpenClose = BaseParseUtility.ReadByteBoolean(bodyByteArray, ref offSet);
            bool forcedDoorOpen = BaseParseUtility.ReadByteBoolean(bodyByteArray, ref offSet);
            bool doorOpenTimeOut = BaseParseUtility.ReadByteBoolean(bodyByteArray, ref offSet);
            bool illegalInvade = BaseParseUtility.ReadByteBoolean(bodyByteArray, ref offSet);
            bool deviceSreince = BaseParseUtility.ReadByteBoolean(bodyByteArray, ref offSet);
            bool eventSave = BaseParseUtility.ReadByteBoolean(bodyByteArray, ref offSet);

            paramDatas.Add(doorIndex);
            paramDatas.Add(doorOpenClose);
            paramDatas.Add(forcedDoorOpen);
            paramDatas.Add(doorOpenTimeOut);
            paramDatas.Add(illegalInvade);
            paramDatas.Add(deviceSreince);
            paramDatas.Add(eventSave);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}

/*
 * Decodes the incoming event 0xF005. MsgID and MsgType identify it, and ToBytes is empty because
 * this message is only received.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// Alarm event: the body is one RecordAlarmFormatInfo, as the CU5816A handler reads it.
    /// </summary>
    internal class Response_0x0000F005 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0xF005; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // offSet is passed by ref, so the read moves it past the record, which becomes the
            // next item of paramDatas.
            RecordAlarmFormatInfo info = BaseParseUtility.ReadClassV2<RecordAlarmFormatInfo>(bodyByteArray, ref offSet);
            paramDatas.Add(info);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}

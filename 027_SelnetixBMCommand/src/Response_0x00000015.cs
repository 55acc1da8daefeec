/*
 * Decodes the reply with ID 0x1015 by reading a SpeechSoundSwitchInfo object from the body at
 * offSet and adding it to paramDatas as one entry. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 查询语音开关状态
    /// </summary>
    class Response_0x00000015 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1015;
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
            // The object is read from the caller's by-reference offSet. The body must contain all
            // of it, since no size check is made here.
            SpeechSoundSwitchInfo info = BaseParseUtility.ReadClassV2<SpeechSoundSwitchInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(info);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}

/*
 * Reads a fixed 65 bytes from the body of response 0x1033 and casts each to RelayOutputType. It
 * collects them in one list and appends that list to paramDatas as a single element. ToBytes
 * writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000033 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1033; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            List<RelayOutputType> relayOutputTypeList = new List<RelayOutputType>();
            // The count is fixed at 65 whatever the body length. Entry i comes from byte i after
            // the starting offSet.
            for (int i = 0; i < 65; i++)
            {
                // The enum cast does not validate, so unknown bytes stay as numbers.
                RelayOutputType relayOutputType = (RelayOutputType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
                relayOutputTypeList.Add(relayOutputType);
            }
            paramDatas.Add(relayOutputTypeList);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}

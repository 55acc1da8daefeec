/*
 * Reads 65 consecutive 16-bit values from the body of response 0x103F with ReadUInt16Rev. ToBytes
 * writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000003F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x103F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Each value is appended as a separate element, not wrapped in a list. paramDatas
            // therefore grows by 65 entries, and value i sits at index i past any earlier entries.
            for (int i = 0; i < 65; i++)
            {
                ushort passwordOpenDoor1 = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet);
                paramDatas.Add(passwordOpenDoor1);
            }
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}

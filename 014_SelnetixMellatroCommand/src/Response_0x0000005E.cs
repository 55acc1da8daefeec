/*
 * Parses response 0x5E, whose body is a single SDID byte, cast to SDIDType and appended to
 * paramDatas.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Response_0x0000005E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x5E; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) 
        {
            // Unlike in 0x5A, no card number follows; only one byte is consumed from bodyByteArray
            // at offSet.
            SDIDType sdid = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(sdid);
        }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas) { }
        #endregion
    }
}

/*
 * Decodes the body of the port status reply into one PortStatusInfo64 and appends it to the
 * caller's parameter list. The class only decodes, so ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// Decodes the port status reply to request 41: one PortStatusInfo64, as BM's 0x1032 gives its
    /// PortStatusInfo.
    /// </summary>
    internal class Response_0x00000029 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            // 0x29 is request 41.
            get { return 0x1029; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // ReadClassV2 takes offSet by ref and moves it past the structure, so any later read
            // continues after it.
            PortStatusInfo64 portStatusInfo = BaseParseUtility.ReadClassV2<PortStatusInfo64>(bodyByteArray, ref offSet);

            paramDatas.Add(portStatusInfo);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}

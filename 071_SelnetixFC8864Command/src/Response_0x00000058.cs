using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// Decodes the authorization capacity reply to request 88: one AuthorizeCapacityInfo, four
    /// reversed 32-bit values (sorted-area capacity and count, then unsorted-area capacity and
    /// count), as BM's 0x1078.
    /// </summary>
    internal class Response_0x00000058 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1058; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            AuthorizeCapacityInfo authorizeCapacityInfo = BaseParseUtility.ReadClassV2<AuthorizeCapacityInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(authorizeCapacityInfo);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}

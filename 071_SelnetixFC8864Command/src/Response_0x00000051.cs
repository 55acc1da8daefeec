/*
 * Reads a signed 32-bit count from the body of response 0x1051, then that many PwdInfo64 records.
 * Only the list is appended to paramDatas, and the count is dropped.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000051 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1051; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            int pwdNum;
            List<PwdInfo64> pwdList = new List<PwdInfo64>();
            {
                // The count must be read before the records, since it bounds the loop.
                pwdNum = BaseParseUtility.ReadInt32Rev(bodyByteArray, ref offSet);
                // A count of zero or a negative count skips the loop and leaves the list empty.
                for (int i = 0; i < pwdNum; i++)
                {
                    PwdInfo64 pwdInfo64 = BaseParseUtility.ReadClassV2<PwdInfo64>(bodyByteArray, ref offSet);
                    pwdList.Add(pwdInfo64);
                }
            }
            // Unlike response 0x104C, the count is not appended. Callers get only the list at its
            // single index and must use its Count.
            paramDatas.Add(pwdList);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}

/*
 * Encodes a request of four values in a fixed order: a bool flag, an IdentityGUID and two lists of
 * CardAuthorize. ToBytes takes them from slots 0 to 3 of the argument list and writes them in that
 * order. ToBody reads them in the same order and appends them, so the decoded list has the same
 * slot layout the sender used.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816037 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        ///  向读卡器发送授权卡权限（卡权限集合）
        /// </summary>
        public int MsgID
        {
            get { return 0x006816037; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // These are unboxing casts, so slot 0 must hold a bool and slot 1 an IdentityGUID, or
            // the cast throws. The two lists use as and become null on a type mismatch.
            bool isFormat = (bool)msgDataList[0];
            IdentityGUID cntrlID = (IdentityGUID)msgDataList[1];
            List<CardAuthorize> mode = msgDataList[2] as List<CardAuthorize>;
            List<CardAuthorize> mode1 = msgDataList[3] as List<CardAuthorize>;

            BaseParseUtility.WriteObject(stream, isFormat);
            BaseParseUtility.WriteObject(stream, cntrlID);
            BaseParseUtility.WriteClassList<List<CardAuthorize>, CardAuthorize>(stream, mode);
            BaseParseUtility.WriteClassList<List<CardAuthorize>, CardAuthorize>(stream, mode1);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Each read advances offSet past its value, so these four reads must keep the order
            // used by ToBytes.
            bool isFormat = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            IdentityGUID clntrId = BaseParseUtility.ReadObject<IdentityGUID>(bytes, ref offSet);
            List<CardAuthorize> mode = BaseParseUtility.ReadClassList<List<CardAuthorize>, CardAuthorize>(bytes, ref offSet);
            List<CardAuthorize> mode1 = BaseParseUtility.ReadClassList<List<CardAuthorize>, CardAuthorize>(bytes, ref offSet);

            msgDataList.Add(isFormat);
            msgDataList.Add(clntrId);
            msgDataList.Add(mode);
            msgDataList.Add(mode1);
        }
        #endregion
    }
}

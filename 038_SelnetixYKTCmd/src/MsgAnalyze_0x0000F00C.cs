/*
 * Request 0x0000F00C carries one FaceDetectionInfo object, written with WriteClass and read back
 * with ReadClass. Both calls pass the same true argument.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000F00C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0000F00C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, System.Collections.Generic.List<object> pwMessageBagData)
        {
            // If slot 0 holds a different type, `as` yields null, and that null is passed to
            // WriteClass instead of raising a cast exception.
            FaceDetectionInfo info = pwMessageBagData[0] as FaceDetectionInfo;
            BaseParseUtility.WriteClass(stream, info,true);
        }

        public void ToBody(System.Collections.Generic.List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            // The read mirrors the write, including the true argument. offSet ends after the
            // object, which is appended as the message's single entry, the index ToBytes uses.
            FaceDetectionInfo info = BaseParseUtility.ReadClass<FaceDetectionInfo>(bodyByteArray,ref offSet,true);
            pwMessageBagData.Add(info);
        }
        #endregion
    }
}

/*
 * Encodes and decodes request 0x0039800A, which is a string followed by an int. ToBytes writes
 * msgDataList[0] and msgDataList[1] in that order. ToBody reads a string and then an Int32 from
 * bytes, moving offSet past each, and appends them.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.F396.Struct;
using Selnetix.F370_390.SDK;
using Selnetix.F398.Struct;
using Selnetix.YKT.Cmd;
using Selnetix.YKT.Comm;
using Selnetix.Search;
using Selnetix.DataStructure;
using Selnetix.Config;


namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0039800A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x0039800A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;
            int timeSpan;

            devCommNo = (string)msgDataList[0];
            // Unboxing to int needs a boxed int at index 1; a boxed long or short throws
            // InvalidCastException.
            timeSpan = (int)msgDataList[1];

            BaseParseUtility.WriteObject(stream, devCommNo);
            BaseParseUtility.WriteObject(stream, timeSpan);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;
            int timeSpan;

            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

            // This ReadInt32 pairs with the int written by WriteObject in ToBytes.
            timeSpan = BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(devCommNo);
            msgDataList.Add(timeSpan);
        }
        #endregion
    }
}

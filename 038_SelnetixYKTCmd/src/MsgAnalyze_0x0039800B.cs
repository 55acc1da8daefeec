/*
 * Encodes and decodes request 0x0039800B, which is a string and then a DateTime. ToBytes writes
 * msgDataList[0] followed by msgDataList[1]. ToBody reads the same two values in the same order,
 * each read advancing offSet, and appends them to msgDataList.
 */
using System;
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
    public class MsgAnalyze_0x0039800B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x0039800B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;

            DateTime syncTime;

            devCommNo = (string)msgDataList[0];
            // Index 1 must hold a boxed DateTime; any other type throws before the stream is
            // touched.
            syncTime = (DateTime)msgDataList[1];

            BaseParseUtility.WriteObject(stream, devCommNo);

            BaseParseUtility.WriteObject(stream, syncTime);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;
            DateTime syncTime;

            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

            // This read must follow the string read, to match the write order in ToBytes.
            syncTime = BaseParseUtility.ReadDateTime(bytes, ref offSet);

            msgDataList.Add(devCommNo);
            msgDataList.Add(syncTime);
        }
        #endregion
    }
}

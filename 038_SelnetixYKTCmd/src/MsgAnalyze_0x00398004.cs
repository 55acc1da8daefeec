/*
 * Encodes and decodes request 0x00398004, which is a string followed by a DateTime. ToBytes writes
 * msgDataList[0] and then msgDataList[1]. ToBody reads a string and then a DateTime in that order
 * from bytes, advancing the shared offSet after each read, and appends both.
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
    public class MsgAnalyze_0x00398004 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x00398004; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;
            DateTime time;
            devCommNo = (string)msgDataList[0];
            // This is an unboxing cast, so index 1 must hold a DateTime; any other type throws
            // InvalidCastException before anything is written.
            time = (DateTime)msgDataList[1];

            BaseParseUtility.WriteObject(stream, devCommNo);
            BaseParseUtility.WriteObject(stream, time);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;
            DateTime time;

            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);
            time = BaseParseUtility.ReadDateTime(bytes, ref offSet);

            msgDataList.Add(devCommNo);
            msgDataList.Add(time);
        }
        #endregion
    }
}

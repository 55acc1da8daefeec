/*
 * Encodes and decodes request 0x0039801D: a string and a list of strings, with the list sent as
 * its count followed by each entry. ToBytes writes msgDataList[0], then Count, then the entries
 * from index 0 up. ToBody reads the string, the count and that many strings, so the rebuilt list
 * keeps the original order, and appends both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.F398.Struct;
using Selnetix.FC8800.Struct;
using Selnetix.F370_390.SDK;
using Selnetix.YKT.Cmd;
using Selnetix.YKT.Comm;
using Selnetix.Search;
using Selnetix.DataStructure;



namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0039801D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x0039801D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;
            List<string> doorsCommNo = null;

            devCommNo = (string)msgDataList[0];
            doorsCommNo = msgDataList[1] as List<string>;

            BaseParseUtility.WriteObject(stream, devCommNo);

            BaseParseUtility.WriteObject(stream, doorsCommNo.Count);

            for (int i = 0; i < doorsCommNo.Count; i++)
            {
                BaseParseUtility.WriteObject(stream, doorsCommNo[i]);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;
            List<string> doorsCommNo = new List<string>();

            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

            int cnt = BaseParseUtility.ReadInt32(bytes, ref offSet);

            // A count of 3 reads three strings; a count of 0 or less reads none and leaves the
            // list empty, with offSet just past the count.
            for (int i = 0; i < cnt; i++)
            {
                string doorRow = BaseParseUtility.ReadString(bytes, ref offSet);

                doorsCommNo.Add(doorRow);
            }

            msgDataList.Add(devCommNo);
            msgDataList.Add(doorsCommNo);
        }
        #endregion
    }
}

/*
 * Encodes and decodes request 0x0039801C: a string followed by a list of strings, sent as a count
 * and then each element. ToBytes writes msgDataList[0], the list's Count and every entry in index
 * order. ToBody reads the string and the count, reads that many strings into a new list in the
 * same order, and appends both.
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
    public class MsgAnalyze_0x0039801C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x0039801C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;
            List<string> alphaOutputCommNo = null;

            devCommNo = (string)msgDataList[0];
            alphaOutputCommNo = msgDataList[1] as List<string>;

            BaseParseUtility.WriteObject(stream, devCommNo);

            // The count tells ToBody when to stop; an empty list writes 0 and nothing after it.
            // Index 1 must hold a List<string>, since Count is read from it.
            BaseParseUtility.WriteObject(stream, alphaOutputCommNo.Count);

            for (int i = 0; i < alphaOutputCommNo.Count; i++)
            {
                BaseParseUtility.WriteObject(stream, alphaOutputCommNo[i]);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;
            List<string> alphaOutputCommNo = new List<string>();

            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

            int cnt = BaseParseUtility.ReadInt32(bytes, ref offSet);

            for (int i = 0; i < cnt; i++)
            {
                string alphaOutputRow = BaseParseUtility.ReadString(bytes, ref offSet);

                alphaOutputCommNo.Add(alphaOutputRow);
            }

            msgDataList.Add(devCommNo);
            msgDataList.Add(alphaOutputCommNo);
        }
        #endregion
    }
}

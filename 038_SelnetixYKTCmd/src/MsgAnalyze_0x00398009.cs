/*
 * Encodes and decodes request 0x00398009: a string, then a count, then that many int-to-string
 * pairs taken from a dictionary. ToBytes writes the string, the dictionary's Count, and then each
 * key followed by its value. ToBody reads the string and reads the count as an Int32. It then
 * rebuilds the dictionary by reading that many key-value pairs and appends the string and the
 * dictionary.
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
    public class MsgAnalyze_0x00398009 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x00398009; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;
            Dictionary<int, string> partitions = null;

            devCommNo = (string)msgDataList[0];
            partitions = msgDataList[1] as Dictionary<int, string>;

            BaseParseUtility.WriteObject(stream, devCommNo);
            // Count goes first so ToBody knows how many pairs follow; an empty dictionary writes 0
            // and no pairs. Index 1 must hold a Dictionary<int, string>, since Count is read from
            // it.
            BaseParseUtility.WriteObject(stream, partitions.Count);

            foreach (KeyValuePair<int, string> item in partitions)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteObject(stream, item.Value);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;
            Dictionary<int, string> partitions = new Dictionary<int, string>();

            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

            int cnt = BaseParseUtility.ReadInt32(bytes, ref offSet);

            // A count of 0 or below skips the loop and yields an empty dictionary; a count of 2
            // reads two key-value pairs.
            for (int i = 0; i < cnt; i++)
            {
                //分区号
                int partitionNo = BaseParseUtility.ReadInt32(bytes, ref offSet);

                string partitionCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

                // Add throws ArgumentException if the bytes repeat a key; a dictionary written by
                // ToBytes has unique keys.
                partitions.Add(partitionNo, partitionCommNo);
            }

            msgDataList.Add(devCommNo);
            msgDataList.Add(partitions);
        }
        #endregion
    }
}

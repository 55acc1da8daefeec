/*
 * Encodes and decodes request 0x0039801B: a string, then an int-to-string dictionary sent as a
 * count followed by that many key-value pairs. ToBytes writes the string, the Count, and then each
 * key followed by its value. ToBody reads the string and the count, then reads that many Int32
 * keys and string values into a new dictionary. It appends the string and the dictionary.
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
    public class MsgAnalyze_0x0039801B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x0039801B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;
            Dictionary<int, string> deviceRelay = null;

            devCommNo = (string)msgDataList[0];
            deviceRelay = msgDataList[1] as Dictionary<int, string>;

            BaseParseUtility.WriteObject(stream, devCommNo);

            // Index 1 must hold a Dictionary<int, string>, since its Count is read. The count
            // tells ToBody how many pairs to read, and 0 means none follow.
            BaseParseUtility.WriteObject(stream, deviceRelay.Count);

            foreach (KeyValuePair<int, string> item in deviceRelay)
            {
                BaseParseUtility.WriteObject(stream, item.Key);

                BaseParseUtility.WriteObject(stream, item.Value);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;
            Dictionary<int, string> deviceRelay = new Dictionary<int, string>();

            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

            int cnt = BaseParseUtility.ReadInt32(bytes, ref offSet);

            for (int i = 0; i < cnt; i++)
            {
                //继电器序号
                int relayNo = BaseParseUtility.ReadInt32(bytes, ref offSet);

                string relayCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

                // Add throws ArgumentException if the bytes carry the same key twice.
                deviceRelay.Add(relayNo, relayCommNo);
            }

            msgDataList.Add(devCommNo);
            msgDataList.Add(deviceRelay);
        }
        #endregion
    }
}

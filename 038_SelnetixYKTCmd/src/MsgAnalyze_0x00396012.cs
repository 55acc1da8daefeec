/*
 * Serializes request 0x00396012: a string, then a 32-bit count, then that many card-number
 * strings. ToBody reads the string and the count, then loops count times, collecting strings into
 * a new list that it appends after the string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00396012 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00396012;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string method = string.Empty;
            List<string> cardNos = null;

            method = (string)msgDataList[0];
            // The direct cast throws if slot 1 is not a List<string>, and a null list fails on
            // Count below.
            cardNos = (List<string>)msgDataList[1];

            BaseParseUtility.WriteObject(stream, method);
            // The count is written before the entries, which is what lets ToBody know how many
            // strings to read. Two card numbers give the string, 2, and then two strings.
            BaseParseUtility.WriteObject(stream, cardNos.Count);

            foreach (string cardNo in cardNos)
            {
                BaseParseUtility.WriteObject(stream, cardNo);
            }

        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string method = string.Empty;
            List<string> cardNos = new List<string>();

            method = BaseParseUtility.ReadString(bytes, ref offSet);

            int itemCount = BaseParseUtility.ReadInt32(bytes, ref offSet);

            // A count read as zero or as a negative number never enters the loop, so an empty list
            // is appended.
            for (int i = 0; i < itemCount; i++)
            {
                string strTemp = BaseParseUtility.ReadString(bytes, ref offSet);
                cardNos.Add(strTemp);
            }


            msgDataList.Add(method);
            msgDataList.Add(cardNos);

        }

        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
    }
}

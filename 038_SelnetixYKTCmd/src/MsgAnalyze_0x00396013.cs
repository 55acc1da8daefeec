/*
 * Encodes request 0x00396013 as two strings taken from msgDataList slots 0 and 1, and decodes them
 * in the same order back into two appended entries.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00396013 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00396013;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string method = string.Empty;
            string cardNo = string.Empty;


            method = (string)msgDataList[0];
            // Slot 1 must hold a string, because the direct cast throws InvalidCastException on
            // any other type.
            cardNo = (string)msgDataList[1];

            BaseParseUtility.WriteObject(stream, method);
            BaseParseUtility.WriteObject(stream, cardNo);


        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string method = string.Empty;
            string cardNo = string.Empty;


            method = BaseParseUtility.ReadString(bytes, ref offSet);
            // The second string starts where the first ended. Reading both advances offSet past
            // the whole body.
            cardNo = BaseParseUtility.ReadString(bytes, ref offSet);


            msgDataList.Add(method);
            msgDataList.Add(cardNo);

        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
    }
}

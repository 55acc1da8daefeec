/*
 * Encodes request 0x00396005 as two strings and an int taken from msgDataList slots 0, 1 and 2.
 * ToBody decodes them in the same order and appends three entries.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00396005 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00396005;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string method = string.Empty;
            string cardNo = string.Empty;
            int isShow = 0;

            method = (string)msgDataList[0];
            cardNo = (string)msgDataList[1];
            // Unboxing with (int) needs a boxed int in slot 2. A boxed long or short there throws
            // InvalidCastException.
            isShow = (int)msgDataList[2];

            BaseParseUtility.WriteObject(stream, method);
            BaseParseUtility.WriteObject(stream, cardNo);
            BaseParseUtility.WriteObject(stream, isShow);


        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string method = string.Empty;
            string cardNo = string.Empty;
            int isShow = 0;


            method = BaseParseUtility.ReadString(bytes, ref offSet);
            cardNo = BaseParseUtility.ReadString(bytes, ref offSet);
            // The int is read only after both strings, matching the write order. Swapping these
            // reads would misplace offSet for all later bytes.
            isShow = BaseParseUtility.ReadInt32(bytes, ref offSet);


            msgDataList.Add(method);
            msgDataList.Add(cardNo);
            msgDataList.Add(isShow);
        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
    }
}

/*
 * Serializes request 0x00396014 as a string, a PersonnelRecordF396 and a CardAuthorize, in that
 * order. ToBytes takes them from msgDataList slots 0 to 2 and passes true to each WriteClass call.
 * ToBody reads the same three in the same sequence, each starting at the offSet the previous read
 * left, and appends them.
 */
using Selnetix.Comm;
using Selnetix.F396.Struct;
using System.Collections.Generic;
using System.IO;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00396014 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00396014;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string method = string.Empty;
            PersonnelRecordF396 personnelRecord = null;
            CardAuthorize cardInfo = null;

            method = (string)msgDataList[0];
            // Both objects come in through as casts, so a wrong type in slot 1 or 2 becomes null
            // here rather than an exception.
            personnelRecord = msgDataList[1] as PersonnelRecordF396;
            cardInfo = msgDataList[2] as CardAuthorize;

            BaseParseUtility.WriteObject(stream, method);
            BaseParseUtility.WriteClass(stream, personnelRecord, true);
            BaseParseUtility.WriteClass(stream, cardInfo, true);


        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string method = string.Empty;
            PersonnelRecordF396 personnelRecord = null;
            CardAuthorize cardInfo = null;

            method = BaseParseUtility.ReadString(bytes, ref offSet);
            personnelRecord = BaseParseUtility.ReadClass<PersonnelRecordF396>(bytes, ref offSet, true);
            // The card record is read only after the personnel record has moved offSet past its
            // bytes. Reordering these reads without reordering the writes would misplace every
            // later field.
            cardInfo = BaseParseUtility.ReadClass<CardAuthorize>(bytes, ref offSet, true);

            msgDataList.Add(method);
            msgDataList.Add(personnelRecord);
            msgDataList.Add(cardInfo);

        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
    }
}

/*
 * Encodes and decodes request 0x00398006, made of a string, a PersonnelInfo and a CardAuthorize.
 * ToBytes takes them from indexes 0, 1 and 2 of msgDataList and writes them in that order. ToBody
 * reads the three back in the same order from bytes, advancing offSet, and appends them so indexes
 * 0 to 2 match what was sent.
 */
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
    public class MsgAnalyze_0x00398006 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x00398006; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;
            // The as operator yields null rather than throwing when index 1 or 2 holds another
            // type.
            PersonnelInfo personnelInfo = msgDataList[1] as PersonnelInfo;
            CardAuthorize cardAuthorizeInfo = msgDataList[2] as CardAuthorize;

            devCommNo = (string)msgDataList[0];

            // The order of the Write calls sets the layout, not the order in which the locals are
            // fetched: the string comes first, then the two objects.
            BaseParseUtility.WriteObject(stream, devCommNo);

            BaseParseUtility.WriteClass(stream, personnelInfo, true);

            BaseParseUtility.WriteClass(stream, cardAuthorizeInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;
            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

            PersonnelInfo personnelInfo = BaseParseUtility.ReadClass<PersonnelInfo>(bytes, ref offSet, true);

            CardAuthorize cardAuthorizeInfo = BaseParseUtility.ReadClass<CardAuthorize>(bytes, ref offSet, true);

            msgDataList.Add(devCommNo);
            msgDataList.Add(personnelInfo);
            msgDataList.Add(cardAuthorizeInfo);
        }
        #endregion
    }
}

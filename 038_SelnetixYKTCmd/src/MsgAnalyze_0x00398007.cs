/*
 * Encodes and decodes request 0x00398007, which is two strings in a row. ToBytes writes
 * msgDataList[0] and then msgDataList[1]. ToBody reads two strings from bytes in that order, each
 * read moving offSet forward, and appends them at the same positions.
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
    public class MsgAnalyze_0x00398007 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x00398007; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;
            string personnelNo = string.Empty;
            
            devCommNo = (string)msgDataList[0];
            personnelNo = (string)msgDataList[1];

            BaseParseUtility.WriteObject(stream, devCommNo);

            // Both values are strings, so nothing in the bytes tells them apart; only their order
            // maps them back to devCommNo and personnelNo in ToBody.
            BaseParseUtility.WriteObject(stream, personnelNo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;
            string personnelNo = string.Empty;

            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

            personnelNo = BaseParseUtility.ReadString(bytes, ref offSet);

            msgDataList.Add(devCommNo);
            msgDataList.Add(personnelNo);
        }
        #endregion
    }
}

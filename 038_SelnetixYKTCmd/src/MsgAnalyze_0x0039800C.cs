/*
 * Encodes and decodes request 0x0039800C, made of two strings and two bools. ToBytes reads indexes
 * 0 to 3 of msgDataList and writes them in that order. ToBody reads string, string, bool, bool
 * from bytes, advancing offSet each time, and appends them so indexes 0 to 3 line up with what was
 * written.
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
    public class MsgAnalyze_0x0039800C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x0039800C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;
            string reBootDevCommNos = string.Empty;
            bool healthState;
            bool dualPerson;

            devCommNo = (string)msgDataList[0];
            reBootDevCommNos = (string)msgDataList[1];
            healthState = (bool)msgDataList[2];
            // All four casts run before any write, so a wrong type at any index throws with
            // nothing written to the stream.
            dualPerson = (bool)msgDataList[3];

            BaseParseUtility.WriteObject(stream, devCommNo);
            BaseParseUtility.WriteObject(stream, reBootDevCommNos);
            BaseParseUtility.WriteObject(stream, healthState);
            BaseParseUtility.WriteObject(stream, dualPerson);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;
            string reBootDevCommNos = string.Empty;
            bool healthState;
            bool dualPerson;

            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);
            reBootDevCommNos = BaseParseUtility.ReadString(bytes, ref offSet);

            // The bools come after both strings, as in ToBytes. Swapping healthState and
            // dualPerson on one side only would swap their meaning without any error, since both
            // have the same type.
            healthState = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            dualPerson = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            msgDataList.Add(devCommNo);
            msgDataList.Add(reBootDevCommNos);
            msgDataList.Add(healthState);
            msgDataList.Add(dualPerson);
        }
        #endregion
    }
}

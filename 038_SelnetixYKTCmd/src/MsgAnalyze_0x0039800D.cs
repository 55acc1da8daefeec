/*
 * Encodes and decodes request 0x0039800D, whose body is one string. ToBytes writes the string at
 * msgDataList[0]. ToBody reads one string from bytes at offSet, leaves offSet after it and appends
 * the value to msgDataList.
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
    public class MsgAnalyze_0x0039800D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x0039800D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;

            devCommNo = (string)msgDataList[0];

            // Nothing else is written, so ToBody must read exactly one string to stay in step.
            BaseParseUtility.WriteObject(stream, devCommNo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;

            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

            msgDataList.Add(devCommNo);
        }
        #endregion
    }
}

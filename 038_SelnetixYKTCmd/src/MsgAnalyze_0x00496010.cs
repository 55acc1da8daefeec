/*
 * Encodes and decodes response 0x00496010, a list of LogDataInfoRecord objects. ToBytes hands the
 * list at msgDataList[0] to WriteClassList as one unit. ToBody rebuilds a list of the same element
 * type with ReadClassList from bytes at offSet, and appends that list as a single entry.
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
    public class MsgAnalyze_0x00496010 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x00496010; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Index 0 must hold a List<LogDataInfoRecord>; any other type gives null through as.
            List<LogDataInfoRecord> devCmdList = msgDataList[0] as List<LogDataInfoRecord>;

            BaseParseUtility.WriteClassList<List<LogDataInfoRecord>, LogDataInfoRecord>(stream, devCmdList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<LogDataInfoRecord> devCmdList = BaseParseUtility.ReadClassList<List<LogDataInfoRecord>, LogDataInfoRecord>(bytes, ref offSet);

            msgDataList.Add(devCmdList);
        }
        #endregion
    }
}

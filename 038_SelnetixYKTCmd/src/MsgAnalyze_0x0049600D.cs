/*
 * Encodes and decodes response 0x0049600D, a single DevParamsInfoRecordF396. ToBytes passes
 * msgDataList[0] to WriteClass with the flag true. ToBody reads the object with ReadClass and the
 * same flag, moves offSet past it, and appends it as the only new list entry.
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
    public class MsgAnalyze_0x0049600D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x0049600D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DevParamsInfoRecordF396 devParamsInfo = msgDataList[0] as DevParamsInfoRecordF396;

            BaseParseUtility.WriteClass(stream, devParamsInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The flag must match the one used in ToBytes for the two layouts to agree.
            DevParamsInfoRecordF396 devParamsInfo = BaseParseUtility.ReadClass<DevParamsInfoRecordF396>(bytes, ref offSet, true);

            msgDataList.Add(devParamsInfo);
        }
        #endregion
    }
}

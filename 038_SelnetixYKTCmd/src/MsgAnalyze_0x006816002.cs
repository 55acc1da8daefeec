/*
 * Converts a response whose body is a single RunInfo object. ToBytes takes it from slot 0 of
 * msgDataList and writes it with WriteClass, and ToBody reads it back with ReadClass and appends
 * it. Both sides pass the same true argument.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816002 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x6816002; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Response;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            var _runInfo = msgDataList[0] as RunInfo;
            BaseParseUtility.WriteClass<RunInfo>(stream, _runInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            RunInfo _runInfo = BaseParseUtility.ReadClass<RunInfo>(bytes, ref offSet, true);
            msgDataList.Add(_runInfo);
        }

        #endregion
    }
}

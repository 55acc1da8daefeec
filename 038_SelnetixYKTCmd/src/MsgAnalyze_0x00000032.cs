/*
 * Request 0x00000032 sends a CmdType followed by a list of PatrolRouteLine objects. ToBody reads
 * the two back in the same order and appends them as entries 0 and 1, the indices ToBytes reads.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000032 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00000032; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            // The command value uses an explicit cast, which throws if slot 0 is null or holds an
            // incompatible type. The list uses `as` and becomes null on a mismatch.
            CmdType t = (CmdType)msgDataList[0];
            List<PatrolRouteLine> parms = msgDataList[1] as List<PatrolRouteLine>;
            BaseParseUtility.WriteObject(stream, t);
            BaseParseUtility.WriteClassList<List<PatrolRouteLine>, PatrolRouteLine>(stream, parms);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The command is read as an Int32 and cast to CmdType. ReadClassList then starts
            // wherever that read leaves offSet, so the command's encoded width decides where the
            // list begins.
            CmdType t = (CmdType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            List<PatrolRouteLine> parms = BaseParseUtility.ReadClassList<List<PatrolRouteLine>, PatrolRouteLine>(bytes, ref offSet);
            msgDataList.Add(t);
            msgDataList.Add(parms);
        }

        #endregion
    }
}

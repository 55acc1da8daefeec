/*
 * Request 0x00000035 sends a CmdType and then a list of PatrolSignCard objects. ToBody reads the
 * same two values in the same order and appends them so they sit at indices 0 and 1.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000035 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00000035; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            // Slot 0 uses an explicit cast and therefore throws on a null or incompatible value.
            // Slot 1 uses `as`, which gives null for a list of the wrong type.
            CmdType t = (CmdType)msgDataList[0];
            List<PatrolSignCard> parms = msgDataList[1] as List<PatrolSignCard>;
            BaseParseUtility.WriteObject(stream, t);
            BaseParseUtility.WriteClassList<List<PatrolSignCard>, PatrolSignCard>(stream, parms);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The command is read as an Int32 and cast back to CmdType. ReadClassList continues
            // from the offset after it to decode the PatrolSignCard entries.
            CmdType t = (CmdType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            List<PatrolSignCard> parms = BaseParseUtility.ReadClassList<List<PatrolSignCard>, PatrolSignCard>(bytes, ref offSet);
            msgDataList.Add(t);
            msgDataList.Add(parms);
        }

        #endregion
    }
}

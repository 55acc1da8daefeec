/*
 * Serializes response 0x00496006 as a list of LogDataInfoRecord followed by a bool. ToBody decodes
 * the list first and the bool second, then appends both to msgDataList in that order.
 */
using Selnetix.Comm;
using Selnetix.F396.Struct;
using System.Collections.Generic;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00496006 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00496006;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // A wrong type in slot 0 becomes null through the as cast, while a non-bool in slot 1
            // throws on unboxing.
            List<LogDataInfoRecord> logDataRecord = msgDataList[0] as List<LogDataInfoRecord>;
            bool success = (bool)msgDataList[1];

            BaseParseUtility.WriteClassList<List<LogDataInfoRecord>, LogDataInfoRecord>(stream, logDataRecord);
            BaseParseUtility.WriteObject(stream, success);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<LogDataInfoRecord> logDataRecord = BaseParseUtility.ReadClassList<List<LogDataInfoRecord>,LogDataInfoRecord>(bytes, ref offSet);
            // The flag sits after the list, so it can be read only once ReadClassList has moved
            // offSet past every record.
            bool success = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            msgDataList.Add(logDataRecord);
            msgDataList.Add(success);
        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Response; }
        }
    }
}

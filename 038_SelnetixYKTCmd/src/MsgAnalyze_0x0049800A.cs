/*
 * Handles response message 0x0049800A, whose body is a List of FaceRecord followed by a bool.
 * ToBytes takes the list from slot 0 and the bool from slot 1 and writes them in that order.
 * ToBody reads the list first and then the bool, and appends both.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 更新人脸信息
    /// </summary>
    public class MsgAnalyze_0x0049800A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0049800A; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
           List<FaceRecord> faceRecordLists = msgDataList[0] as List<FaceRecord>;
           // Unboxing throws if slot 1 is null or not a bool.
           bool bTotal = (bool)msgDataList[1];
            BaseParseUtility.WriteClassList<List<FaceRecord>, FaceRecord>(stream, faceRecordLists);
            BaseParseUtility.WriteObject(stream, bTotal);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<FaceRecord> faceRecordLists = BaseParseUtility.ReadClassList<List<FaceRecord>, FaceRecord>(bytes, ref offSet);
            bool bTotal = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            msgDataList.Add(faceRecordLists);
            msgDataList.Add(bTotal);

        }
    }
}

/*
 * Carries a list of RecordHandleInfo entries as the body of response 0x00904040. ToBytes writes
 * the list from slot 0 with WriteClassList, and ToBody reads it with ReadClassList and appends it
 * as one entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 将指定的记录报文发给消费机接口
    /// </summary>
    public class MsgAnalyze_0x00904040 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00904040; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Slot 0 must hold a List<RecordHandleInfo>; another type becomes null through the
            // as-cast before it is written.
            List<RecordHandleInfo> recordHandleInfoList = msgDataList[0] as List<RecordHandleInfo>;
            BaseParseUtility.WriteClassList<List<RecordHandleInfo>, RecordHandleInfo>(stream, recordHandleInfoList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClassList moves offSet past every element of the list, and the whole list is
            // then stored as a single object.
            List<RecordHandleInfo> recordHandleInfoList = BaseParseUtility.ReadClassList<List<RecordHandleInfo>, RecordHandleInfo>(bytes, ref offSet);
            msgDataList.Add(recordHandleInfoList);
           
        }

        #endregion
    }
}

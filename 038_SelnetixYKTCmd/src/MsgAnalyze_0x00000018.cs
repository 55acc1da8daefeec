/*
 * Moves a list of AttendanceArrange records for the GetAttendanceArranges request. ToBytes writes
 * the list held at msgDataList[0] with the class-list writer. ToBody reads the same shape back and
 * appends it as the single entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000018 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdData.GetAttendanceArranges;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // A list of any other element type, or a non-list entry, turns into null through the
            // as cast before it reaches the writer.
            List<AttendanceArrange> list = msgDataList[0] as List<AttendanceArrange>;
            BaseParseUtility.WriteClassList<List<AttendanceArrange>, AttendanceArrange>(stream, list);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<AttendanceArrange> list = BaseParseUtility.ReadClassList<List<AttendanceArrange>, AttendanceArrange>(bytes, ref offSet);
            msgDataList.Add(list);
        }
      
        #endregion
    }
}

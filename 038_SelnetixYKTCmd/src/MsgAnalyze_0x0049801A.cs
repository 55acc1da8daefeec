/*
 * Handles response message 0x0049801A, whose body is three ints, curPage, pageSize and totalSize,
 * followed by a List of PersonnelInfo. ToBytes takes them from msgDataList slots 0 to 3 and writes
 * them in that order. ToBody reads them back in the same order and appends them, giving a
 * four-slot list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.F398.Struct;
using Selnetix.YKT.Comm;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 重启
    /// </summary>
    public class MsgAnalyze_0x0049801A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0049801A; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Each (int) cast unboxes, so slots 0 to 2 must hold boxed ints exactly. A null or a
            // boxed long in any of them throws before anything is written.
            int curPage = (int)msgDataList[0];
            int pageSize = (int)msgDataList[1];
            int totalSize = (int)msgDataList[2];
            // With as, a slot 3 value that is not a List of PersonnelInfo becomes null here.
            List<PersonnelInfo> personnelInfoList = msgDataList[3] as List<PersonnelInfo>;
            BaseParseUtility.WriteObject(stream, curPage);
            BaseParseUtility.WriteObject(stream, pageSize);
            BaseParseUtility.WriteObject(stream, totalSize);
            BaseParseUtility.WriteClassList<List<PersonnelInfo>, PersonnelInfo>(stream, personnelInfoList);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            int curPage = BaseParseUtility.ReadInt32(bytes, ref offSet);
            int pageSize = BaseParseUtility.ReadInt32(bytes, ref offSet);
            int totalSize = BaseParseUtility.ReadInt32(bytes, ref offSet);
            // The list is read only after the three ints, because ToBytes writes it last.
            List<PersonnelInfo> personnelInfoList = BaseParseUtility.ReadClassList<List<PersonnelInfo>, PersonnelInfo>(bytes, ref offSet);
            msgDataList.Add(curPage);
            msgDataList.Add(pageSize);
            msgDataList.Add(totalSize);
            msgDataList.Add(personnelInfoList);
        }
    }
}

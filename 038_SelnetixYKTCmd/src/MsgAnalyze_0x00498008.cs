/*
 * Handles response message 0x00498008, whose body is a whole List of PersonnelInfo. ToBytes writes
 * slot 0 of msgDataList with WriteClassList. ToBody reads it back with ReadClassList and appends
 * it as one list object, so slot 0 holds the entire list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取人员信息后缓存数据
    /// </summary>
    public class MsgAnalyze_0x00498008 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00498008; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<PersonnelInfo> personnelInfoList = msgDataList[0] as List<PersonnelInfo>;
            // Both generic arguments are given: the list type and its element type. ReadClassList
            // in ToBody uses the same pair.
            BaseParseUtility.WriteClassList<List<PersonnelInfo>, PersonnelInfo>(stream, personnelInfoList);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<PersonnelInfo> personnelInfoList = BaseParseUtility.ReadClassList<List<PersonnelInfo>, PersonnelInfo>(bytes, ref offSet);
            msgDataList.Add(personnelInfoList);
        }
    }
}

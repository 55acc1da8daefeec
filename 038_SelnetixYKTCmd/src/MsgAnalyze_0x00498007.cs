/*
 * Handles response message 0x00498007, whose body is one PersonnelInfo object and nothing else.
 * ToBytes writes slot 0 of msgDataList with WriteClass, and ToBody reads it with ReadClass, using
 * the same true flag on both sides, and appends it to the list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取人员详细信息
    /// </summary>
    public class MsgAnalyze_0x00498007 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00498007; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            PersonnelInfo personnelInfo = msgDataList[0] as PersonnelInfo;
            BaseParseUtility.WriteClass<PersonnelInfo>(stream, personnelInfo, true);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            PersonnelInfo personnelInfo = BaseParseUtility.ReadClass<PersonnelInfo>(bytes, ref offSet, true);
            msgDataList.Add(personnelInfo);
        }
    }
}

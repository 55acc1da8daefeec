/*
 * Encodes and decodes request 0x00490018, whose body is one DevToPersonnelRecord object. It is
 * written with WriteClass and read back with ReadClass, both called with the flag true, and ToBody
 * appends the object to msgDataList.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x04900018 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00490018;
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
            //网页下载人员信息
            DevToPersonnelRecord UpdateDevToPersonnelRecord = msgDataList[0] as DevToPersonnelRecord;
            // 'as' yields null for a slot of another type, and that null is passed to WriteClass.
            // The true flag matches the one passed to ReadClass in ToBody.
            BaseParseUtility.WriteClass(stream, UpdateDevToPersonnelRecord, true);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClass moves offSet past the object before it is appended.
            DevToPersonnelRecord UpdateDevToPersonnelRecord = BaseParseUtility.ReadClass<DevToPersonnelRecord>(bytes, ref offSet, true);
            msgDataList.Add(UpdateDevToPersonnelRecord);
        }
    }
}

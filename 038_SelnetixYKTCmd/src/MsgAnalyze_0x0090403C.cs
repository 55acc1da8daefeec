/*
 * Carries one IPInfo object as the body of response 0x0090403C. ToBytes writes the first list
 * entry with WriteClass, and ToBody reads it back with ReadClass and appends it as the only
 * decoded value.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0090403C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0090403C; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // The IP information must be at index 0; the as-cast gives null if that entry is of
            // another type.
            IPInfo ipInfo = msgDataList[0] as IPInfo;
            BaseParseUtility.WriteClass(stream, ipInfo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClass moves offSet past the IPInfo fields before the object is added.
            IPInfo ipInfo = BaseParseUtility.ReadClass<IPInfo>(bytes, ref offSet);
            msgDataList.Add(ipInfo);
        }

        #endregion
    }
}

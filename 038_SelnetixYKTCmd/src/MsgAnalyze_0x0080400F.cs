/*
 * Converts request message 0x0080400F between msgDataList and bytes: a BaseObject then an
 * InterlockingInfo. ToBody reads each field in write order, moving offSet forward, and rebuilds
 * the list with the same two indexes that ToBytes reads.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0080400F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x0080400F;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            InterlockingInfo info = msgDataList[1] as InterlockingInfo;

            stream.WriteClassEx(obj);
            stream.WriteClass(info, true);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            InterlockingInfo info = bytes.ReadClass<InterlockingInfo>(ref offSet, true);


            // Items are appended in the index order ToBytes reads them from, 0 then 1, so the list
            // can be serialized again unchanged.
            msgDataList.Add(obj);
            msgDataList.Add(info);
        }
        #endregion
    }
}

/*
 * Encodes a response body holding a list of DeviceState_SDK: a count, then each state written with
 * WriteClassV2 in list order. ToBody mirrors this, reading the count with ReadInt32 and then
 * exactly that many states from the shared offSet, so writer and reader must agree on the item
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00002004 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x2004; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<DeviceState_SDK> lst = msgDataList[0] as List<DeviceState_SDK>;

            // If element 0 is not a List<DeviceState_SDK>, the as cast yields null and reading
            // Count throws NullReferenceException.
            BaseParseUtility.WriteObject(stream, lst.Count);
            foreach (DeviceState_SDK item in lst)
            {
                BaseParseUtility.WriteClassV2(stream, item);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<DeviceState_SDK> lst = new List<DeviceState_SDK>();
            int iCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < iCount; i++)
            {
                DeviceState_SDK dd_sdk = BaseParseUtility.ReadClassV2<DeviceState_SDK>(bytes, ref offSet);
                lst.Add(dd_sdk);
            }

            msgDataList.Add(lst);
        }

        #endregion
    }
}

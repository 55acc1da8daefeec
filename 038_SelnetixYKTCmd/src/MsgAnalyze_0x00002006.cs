/*
 * Encodes a response body holding a flat list of DoorState_SDK as a count followed by each item,
 * written with WriteClassV2. ToBody reads the count with ReadInt32, reads that many door states in
 * order, and appends the new list to msgDataList as a single entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00002006 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x2006; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<DoorState_SDK> lst = msgDataList[0] as List<DoorState_SDK>;

            BaseParseUtility.WriteObject(stream, lst.Count);
            foreach (DoorState_SDK item in lst)
            {
                BaseParseUtility.WriteClassV2(stream, item);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<DoorState_SDK> lst = new List<DoorState_SDK>();
            // For a count of 3, the loop reads three DoorState_SDK records, and each read starts
            // where the previous one left offSet.
            int iCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < iCount; i++)
            {
                DoorState_SDK ds_sdk = BaseParseUtility.ReadClassV2<DoorState_SDK>(bytes, ref offSet);
                lst.Add(ds_sdk);
            }

            msgDataList.Add(lst);
        }

        #endregion
    }
}

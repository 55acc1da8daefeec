/*
 * Encodes a response that maps each IdentityGUID to a list of DoorState_SDK. The body is an outer
 * count, then for each entry the key, an inner count and that many door states, written with
 * WriteClassV2 or WriteObject. ToBody reads the same nested order, so each field it consumes moves
 * offSet past it before the next read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00002005 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x2005; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Dictionary<IdentityGUID, List<DoorState_SDK>> data = msgDataList[0] as Dictionary<IdentityGUID, List<DoorState_SDK>>;

            BaseParseUtility.WriteObject(stream, data.Count);
            foreach (KeyValuePair<IdentityGUID, List<DoorState_SDK>> kv in data)
            {
                BaseParseUtility.WriteClassV2(stream, kv.Key);
                // The inner count sits between the key and its door states. ToBody reads it right
                // after the key to learn how many states belong to that key.
                BaseParseUtility.WriteObject(stream, kv.Value.Count);
                foreach (DoorState_SDK item in kv.Value)
                {
                    BaseParseUtility.WriteClassV2(stream, item);
                }
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<IdentityGUID, List<DoorState_SDK>> data = new Dictionary<IdentityGUID, List<DoorState_SDK>>();
            int iCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < iCount; i++)
            {
                List<DoorState_SDK> doorlst = new List<DoorState_SDK>();
                IdentityGUID ig = BaseParseUtility.ReadClassV2<IdentityGUID>(bytes, ref offSet);
                int i1Count = BaseParseUtility.ReadInt32(bytes, ref offSet);
                for (int i1 = 0; i1 < i1Count; i1++)
                {
                    DoorState_SDK door = BaseParseUtility.ReadClassV2<DoorState_SDK>(bytes, ref offSet);

                    doorlst.Add(door);
                }
                // A repeated key keeps its first list. The later list is still fully read, so
                // offSet stays aligned for the entries that follow.
                if (!data.ContainsKey(ig))
                {
                    data.Add(ig, doorlst);
                }
            }
            msgDataList.Add(data);
        }

        #endregion
    }
}

/*
 * Encodes a response that maps each IdentityGUID to a list of Door_SDK. The body is an outer entry
 * count, then for each entry the key, an inner door count and the doors, with each door written by
 * WriteClassV2. ToBody walks the same nested layout in the same order, reading each count with
 * ReadInt32 before the items it covers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00002012 : IMsgAnalyze
    {

        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x2012; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Dictionary<IdentityGUID, List<Door_SDK>> data = msgDataList[0] as Dictionary<IdentityGUID, List<Door_SDK>>;

            BaseParseUtility.WriteObject(stream, data.Count);
            foreach (KeyValuePair<IdentityGUID, List<Door_SDK>> kv in data)
            {
                BaseParseUtility.WriteClassV2(stream, kv.Key);
                // For a key with two doors, the body holds the key, the count 2 and two Door_SDK
                // records. ToBody relies on that count to find where the next key starts.
                BaseParseUtility.WriteObject(stream, kv.Value.Count);
                foreach (Door_SDK item in kv.Value)
                {
                    BaseParseUtility.WriteClassV2(stream, item);
                }
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<IdentityGUID, List<Door_SDK>> data = new Dictionary<IdentityGUID, List<Door_SDK>>();
            int iCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < iCount; i++)
            {
                List<Door_SDK> doorlst = new List<Door_SDK>();
                IdentityGUID ig = BaseParseUtility.ReadClassV2<IdentityGUID>(bytes, ref offSet);
                int i1Count = BaseParseUtility.ReadInt32(bytes, ref offSet);
                for (int i1 = 0; i1 < i1Count; i1++)
                {
                    Door_SDK door = BaseParseUtility.ReadClassV2<Door_SDK>(bytes, ref offSet);

                    doorlst.Add(door);
                }
                // When a key repeats, the first door list wins. The repeat's doors were already
                // consumed, so later entries still parse in place.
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

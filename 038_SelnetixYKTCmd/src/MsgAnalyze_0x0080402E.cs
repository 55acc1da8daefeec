/*
 * Encodes a request of four list items: an offline flag, a device as a base object, an identity
 * GUID, and a map from string keys to door lists. ToBytes writes them in that order, and the map
 * is written as its entry count followed by key and list pairs. ToBody reads the same sequence
 * from offSet and appends the four values in the original order, so list positions match on both
 * sides.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0080402E:IMsgAnalyze

    {

        public int MsgID
        {
            get { return 0x0080402E; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<Object> msgDataList)
        {
            // Unboxing with a hard cast throws if item 0 is null or is not a bool. The same
            // applies to the GUID cast below.
            bool offline = (bool)msgDataList[0];
            BaseObject resp = msgDataList[1] as BHCommDevice;
            IdentityGUID guid = (IdentityGUID)msgDataList[2];
            Dictionary<string, List<BHCommDoor>> doorsDic = msgDataList[3] as Dictionary<string, List<BHCommDoor>>;

            BaseParseUtility.WriteObject(stream, offline);

            BaseParseUtility.WriteClassEx<BaseObject>(stream, resp);

            BaseParseUtility.WriteClass<IdentityGUID>(stream, guid,true);
            // A null map is written as count 0, so the reader rebuilds it as an empty dictionary
            // rather than null.
            if (doorsDic != null)
            {
                BaseParseUtility.WriteObject(stream, doorsDic.Count);
                foreach (var item in doorsDic)
                {
                    BaseParseUtility.WriteObject(stream, item.Key);
                    BaseParseUtility.WriteClassListEx<List<BHCommDoor>, BHCommDoor>(stream, item.Value);
                }
            }
            else
            {
                BaseParseUtility.WriteObject(stream, 0);
            }

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            bool offline = false;
            BaseObject resp;
            IdentityGUID guid;
            // Creating the dictionary first means a count of 0 still yields an empty map.
            Dictionary<string, List<BHCommDoor>> doorsDic = new Dictionary<string, List<BHCommDoor>>();

            offline = BaseParseUtility.ReadBoolean(bytes,ref offSet);

            resp = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);

            guid = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);

            int cnt = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < cnt; i++)
            {
                string caseType = BaseParseUtility.ReadString(bytes, ref offSet);
                List<BHCommDoor> lsDoors = BaseParseUtility.ReadClassListEx<List<BHCommDoor>, BHCommDoor>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);
                // Dictionary.Add throws ArgumentException if a key repeats in the bytes.
                doorsDic.Add(caseType, lsDoors);
            }

            msgDataList.Add(offline);

            msgDataList.Add(resp);

            msgDataList.Add(guid);

            msgDataList.Add(doorsDic);
        }
    }
}

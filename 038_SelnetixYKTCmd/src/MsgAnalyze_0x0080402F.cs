/*
 * Moves a request of four list items through bytes: an offline flag, a device as a base object, an
 * identity GUID, and a dictionary of door lists keyed by string. ToBytes writes the dictionary as
 * a count and then each key and list in turn. ToBody reads the same fields from the shared offset
 * in the same order and appends them at positions 0 to 3.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0080402F:IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x0080402F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<Object> msgDataList)
        {
            bool offline = (bool)msgDataList[0];
            BaseObject resp = msgDataList[1] as BHCommDevice;
            IdentityGUID guid = (IdentityGUID)msgDataList[2];
            Dictionary<string, List<BHCommDoor>> doorsDic = msgDataList[3] as Dictionary<string, List<BHCommDoor>>;

            BaseParseUtility.WriteObject(stream, offline);

            BaseParseUtility.WriteClassEx<BaseObject>(stream, resp);

            BaseParseUtility.WriteClass<IdentityGUID>(stream, guid,true);
            // When the map is null only a zero count is written. For example, a null map and an
            // empty map produce the same bytes.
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
            Dictionary<string, List<BHCommDoor>> doorsDic = new Dictionary<string, List<BHCommDoor>>();

            offline = BaseParseUtility.ReadBoolean(bytes,ref offSet);

            resp = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);

            guid = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            // cnt sets how many key and list pairs follow. If it is 0 or negative, the loop does
            // not run.
            int cnt = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < cnt; i++)
            {
                string caseType = BaseParseUtility.ReadString(bytes, ref offSet);
                List<BHCommDoor> lsDoors = BaseParseUtility.ReadClassListEx<List<BHCommDoor>, BHCommDoor>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);
                // A repeated key makes Add throw, which stops decoding partway through.
                doorsDic.Add(caseType, lsDoors);
            }

            msgDataList.Add(offline);

            msgDataList.Add(resp);

            msgDataList.Add(guid);

            msgDataList.Add(doorsDic);
        }

    }
}

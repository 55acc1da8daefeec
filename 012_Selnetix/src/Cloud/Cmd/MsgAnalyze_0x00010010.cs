/*
 * Handles response message 0x00010010, a counted list of IdentityGUID and YKTService pairs.
 * ToBytes writes an Int32 count and then each pair, GUID first. ToBody reads the count and loops
 * that many times to rebuild the list.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // IdentityGUID YKTService list

    public class MsgAnalyze_0x00010010 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00010010; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<Tuple<IdentityGUID, YKTService>> arrived = msgDataList[0] as List<Tuple<IdentityGUID, YKTService>>;
            // A null or wrongly typed slot 0 is sent as a count of 0, so the receiver still gets a
            // list, just an empty one.
            if (arrived != null)
            {
                BaseParseUtility.WriteObject(stream, arrived.Count);
                foreach (var item in arrived)
                {
                    BaseParseUtility.WriteClass(stream, item.Item1, true);
                    BaseParseUtility.WriteClassEx(stream, item.Item2);
                }
            }
            else
            {
                BaseParseUtility.WriteObject(stream, 0);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var arrived = new List<Tuple<IdentityGUID, YKTService>>();
            // Example: two pairs arrive as count 2, GUID A, service A, GUID B, service B. A count
            // of zero or less skips the loop and yields an empty list.
            int length = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < length; ++i)
            {
                var devSerialID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
                var yktService = BaseParseUtility.ReadClassEx<YKTService>(bytes, ref offSet,
                    BaseObject.InstanceCreator.CreateInstance<YKTService>);
                arrived.Add(new Tuple<IdentityGUID, YKTService>(devSerialID, yktService));
            }
            msgDataList.Add(arrived);
        }
    }
}

/*
 * Encodes a list of (IdentityGUID, YKTService) pairs as a count followed by each pair in list
 * order. ToBody reverses this into a new list appended as one data-list entry. Each IdentityGUID
 * uses WriteClass/ReadClass with the flag true and each YKTService uses the extended-class form,
 * so the order of the two calls must match on both sides.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 解析答复报文 根据识别码，获取YKTService服务的ip和port
    /// </summary>
    public class MsgAnalyze_0x00010009 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00010009; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<Tuple<IdentityGUID, YKTService>> yktServiceList = msgDataList[0] as List<Tuple<IdentityGUID, YKTService>>;
            // A null or wrongly typed entry 0 is written as a count of 0, which ToBody reads back
            // as an empty list rather than null.
            if (yktServiceList != null)
            {
                BaseParseUtility.WriteObject(stream, yktServiceList.Count);
                foreach (Tuple<IdentityGUID, YKTService> item in yktServiceList)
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
            List<Tuple<IdentityGUID, YKTService>> yktServiceList = new List<Tuple<IdentityGUID, YKTService>>();
            // Example: two pairs arrive as count 2, then identity A, service A, identity B,
            // service B, and the loop reads them back in that sequence.
            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < count; i++)
            {
                IdentityGUID identity = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
                YKTService yktServiceItem = BaseParseUtility.ReadClassEx<YKTService>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<YKTService>);
                yktServiceList.Add(new Tuple<IdentityGUID, YKTService>(identity, yktServiceItem));
            }
            msgDataList.Add(yktServiceList);
        }
    }
}

/*
 * Serialises a request pairing a base object with an area type. The writer takes list items 0 and
 * 1, and the reader rebuilds both from offSet in the same order and appends them to the list.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804035 : IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00804035; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<Object> msgDataList)
        {
            BaseObject resp;
            AreaType type = new AreaType();

            resp = msgDataList[0] as BaseObject;
            type = (AreaType)msgDataList[1];

            BaseParseUtility.WriteClassEx<BaseObject>(stream, resp);
            BaseParseUtility.WriteObject<AreaType>(stream, type);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject resp;
            AreaType type;

            resp = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // Reading the enum as Int32 moves offSet forward by that integer's width, matching the
            // enum value written in ToBytes.
            type = (AreaType)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(resp);
            msgDataList.Add(type);
        }
    }
}

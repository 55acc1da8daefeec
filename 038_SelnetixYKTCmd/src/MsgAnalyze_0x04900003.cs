/*
 * Encodes and decodes request 0x00490003, whose whole body is one DateTime taken from slot 0 of
 * msgDataList on write and appended to the list on read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x04900003 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00490003;
            }
        }
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The unboxing cast throws if slot 0 is missing, null or holds anything other than a
            // DateTime.
            DateTime ParamHashTime = (DateTime)msgDataList[0];
            BaseParseUtility.WriteObject(stream, ParamHashTime);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadDateTime moves offSet past the value so later fields can be parsed. Because the
            // value is appended, it sits at index 0 only if the list starts empty.
            DateTime ParamHashTime = BaseParseUtility.ReadDateTime(bytes, ref offSet);
            msgDataList.Add(ParamHashTime);
        }
    }
}

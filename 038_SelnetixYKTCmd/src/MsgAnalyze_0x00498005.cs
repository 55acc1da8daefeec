/*
 * Handles response message 0x00498005, whose body is a single DateTime value. ToBytes writes slot
 * 0 of msgDataList, and ToBody reads one DateTime at offSet and appends it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取U盘状态
    /// </summary>
    public class MsgAnalyze_0x00498005 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00498005; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Unboxing to DateTime throws when slot 0 is null or holds a value of any other type.
            DateTime curDateTime = (DateTime)msgDataList[0];
            BaseParseUtility.WriteObject(stream, curDateTime);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DateTime curDateTime = BaseParseUtility.ReadDateTime(bytes, ref offSet);
            msgDataList.Add(curDateTime);
        }
    }
}

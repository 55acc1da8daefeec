/*
 * Carries a single DateTime as the body of response 0x0090403D. ToBytes writes the value from slot
 * 0, and ToBody reads it with ReadDateTime and appends it.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0090403D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0090403D; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // The direct cast requires slot 0 to hold a boxed DateTime. Any other value, including
            // null, throws here.
            DateTime time = (DateTime)msgDataList[0];
            BaseParseUtility.WriteObject(stream, time);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadDateTime advances offSet past the encoded time, and the decoded value is
            // appended as the only entry.
            DateTime time = BaseParseUtility.ReadDateTime(bytes, ref offSet);
            msgDataList.Add(time);
        }

        #endregion
    }
}

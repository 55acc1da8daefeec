/*
 * Writes and reads a response holding a map from int door ID to YKTResultCode. The body is a count
 * followed by that many pairs of key and code. ToBytes emits it from slot 0 of msgDataList, and
 * ToBody rebuilds a fresh dictionary and appends that dictionary as one item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816004 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x6816004; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Response;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            var doorResultCodeList = msgDataList[0] as Dictionary<int, YKTResultCode>;
            if (doorResultCodeList != null)
            {
                BaseParseUtility.WriteObject(stream, doorResultCodeList.Count);

                foreach (KeyValuePair<int, YKTResultCode> _pair in doorResultCodeList)
                {
                    BaseParseUtility.WriteObject(stream, _pair.Key);
                    BaseParseUtility.WriteObject<YKTResultCode>(stream, _pair.Value);
                }
            }
            else
            {
                // A null or wrong-typed value in slot 0 is sent as a count of zero, which ToBody
                // turns back into an empty dictionary rather than null.
                BaseParseUtility.WriteObject(stream, 0);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var doorResultCodeList = new Dictionary<int, YKTResultCode>();

            int _count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < _count; i++)
            {
                int _doorID = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // The code is read as an Int32 and cast, so WriteObject<YKTResultCode> must emit
                // the same Int32 form; unknown values still pass the cast.
                YKTResultCode _resultCode = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // A duplicate door ID keeps the first code: pairs (1, A) and (1, B) give {1: A},
                // and both pairs are still read.
                if (!doorResultCodeList.ContainsKey(_doorID))
                {
                    doorResultCodeList.Add(_doorID, _resultCode);
                }
            }

            msgDataList.Add(doorResultCodeList);
        }


        #endregion
    }
}

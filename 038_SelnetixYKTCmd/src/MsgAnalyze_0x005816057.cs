/*
 * Handles a request made of an authKey string plus a map from int to UInt16 named door alarm
 * threshold. The string is written and read first. The whole dictionary follows through the
 * generic WriteObject and ReadObject overloads with the same three type arguments, and ToBody
 * appends both results in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816057 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x5816057; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            var _authKey = (string)msgDataList[0];
            var _doorAlarmThreshold = msgDataList[1] as Dictionary<int, UInt16>;

            BaseParseUtility.WriteObject(stream, _authKey);
            // The matching read in ToBody uses the same three type arguments, Dictionary<int,
            // UInt16>, int and UInt16; changing one side alone breaks the pairing.
            BaseParseUtility.WriteObject<Dictionary<int, UInt16>, int, UInt16>(stream, _doorAlarmThreshold);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var _authKey = BaseParseUtility.ReadString(bytes, ref offSet);
            Dictionary<int, UInt16> _doorAlarmThreshold = BaseParseUtility.ReadObject<Dictionary<int, UInt16>, int, UInt16>(bytes, ref offSet);
            msgDataList.Add(_authKey);
            msgDataList.Add(_doorAlarmThreshold);
        }

        #endregion
    }
}

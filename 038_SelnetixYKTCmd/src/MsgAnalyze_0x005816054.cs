/*
 * Encodes and decodes a request made of an authKey string followed by a CU5816InitDeviceInfo
 * object. Both methods use the same order, string first, so the object read in ToBody starts
 * exactly where ReadString left offSet.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816054 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x5816054; }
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
            var _authKey = (string)msgDataList[0];
            var deviceInfo = msgDataList[1] as CU5816InitDeviceInfo;

            BaseParseUtility.WriteObject(stream, _authKey);
            // The non-Ex WriteClass is used here with a true argument, and ToBody mirrors it with
            // ReadClass and the same true, so the two sides must keep matching calls.
            BaseParseUtility.WriteClass<CU5816InitDeviceInfo>(stream, deviceInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string _authKey = BaseParseUtility.ReadString(bytes, ref offSet);
            CU5816InitDeviceInfo deviceInfo = BaseParseUtility.ReadClass<CU5816InitDeviceInfo>(bytes, ref offSet, true);
            msgDataList.Add(_authKey);
            msgDataList.Add(deviceInfo);
        }
#endregion
    }
}

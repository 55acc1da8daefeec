/*
 * Carries one Device_SDK in a response body. ToBytes writes element 0 of the data list with
 * WriteClassV2. ToBody reads one Device_SDK from bytes at offSet, advancing it, and appends it to
 * msgDataList. There is no count prefix.
 */
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00002002 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x2002; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Device_SDK device_SDK = msgDataList[0] as Device_SDK;
            BaseParseUtility.WriteClassV2(stream, device_SDK);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Device_SDK device_SDK = BaseParseUtility.ReadClassV2<Device_SDK>(bytes, ref offSet);
            msgDataList.Add(device_SDK);
        }

        #endregion
    }
}

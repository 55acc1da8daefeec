/*
 * Carries message 0xF003 of type YKT_Tcp: two BaseObjects in Ex class form, serviceStatusRequest
 * then serviceStatus, taken from slots 0 and 1. Each is decoded through CreateInstance<BaseObject>
 * and appended in the same order.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000F003 : IMsgAnalyze
    {
        public int MsgID { get { return 0xF003; } }

        public MsgType MsgType { get { return MsgType.YKT_Tcp; } }

        public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
            BaseObject serviceStatusRequest = pwMessageBagData[0] as BaseObject;
            BaseObject serviceStatus = pwMessageBagData[1] as BaseObject;
            // Order matters: ToBody puts the first decoded object in slot 0 and the second in slot
            // 1, so swapping these writes swaps the slots the receiver sees.
            BaseParseUtility.WriteClassEx(stream, serviceStatusRequest);
            BaseParseUtility.WriteClassEx(stream, serviceStatus);
        }

        public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            BaseObject serviceStatusRequest = BaseParseUtility.ReadClassEx<BaseObject>(bodyByteArray, ref offSet,
                BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            BaseObject serviceStatus = BaseParseUtility.ReadClassEx<BaseObject>(bodyByteArray, ref offSet,
                BaseObject.InstanceCreator.CreateInstance<BaseObject>);

            pwMessageBagData.Add(serviceStatusRequest);
            pwMessageBagData.Add(serviceStatus);
        }
    }
}

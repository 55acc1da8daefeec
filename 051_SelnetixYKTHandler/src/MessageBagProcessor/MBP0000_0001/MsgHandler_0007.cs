/*
 * Reports the state of devices named by a set of identity strings. The first data item must be a
 * non-empty HashSet<string>. Its strings are joined into the log detail and passed to
 * DeviceServerManager, and the state dictionary that comes back is returned as the only reply
 * item. Any other payload gets a ParamsError reply with no data.
 */
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System.Linq;
using System.Collections.Generic;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 7-IDManage（ID管理）获取设备状态。
    /// </summary>
    public class MsgHandler_0007 : BaseMessageBagProcessor
    {
        public override int MsgID => 0x0007;

        public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2070);

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null
                || messageBag == null)
            {
                return;
            }

            int rndMsgID = 0x00010007;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            // The pattern match rejects a null item, an item of another type and an empty set
            // alike, and each of these goes to the ParamsError branch.
            if (messageBag.MessageData[0] is HashSet<string> identitys && identitys.Count > 0)
            {
                var tmpStr = string.Empty;
                // Each identity is followed by a full-width comma, so a set holding A and B logs
                // as "A，B，" (in the set's enumeration order) with a trailing separator.
                identitys.ToList().ForEach(c =>
                {
                    tmpStr += $"{c}，";
                });

                operatorLog.DetailContent = tmpStr;
                // The state lookup returns a value directly instead of using a callback, so the OK
                // reply is sent within this call.
                var stateDic = DeviceServerManager.Single.GetDeviceState(identitys);

                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                    messageBag.Head.OrderID, operatorLog, new List<object>() { stateDic });
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ParamsError,
                    messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}

/*
 * Starts a device search through the shared SearchDeviceHelper.Single instance and replies to the
 * client once the search reports back. The search's result code is passed straight into the reply.
 */
using System;
using System.Collections.Generic;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Devices;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_00FD : BaseMessageBagProcessor
    {
        public override int MsgID { get { return YKTMessageID.YKT_0x000000FD; } }

        public override string Descript { get {  return LanguageManager.GetString(CommKey.Comm_Key1780); } }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x000100FD;
                // An empty dictionary used as the payload when the search fails, so the reply
                // carries a dictionary either way.
                var tmpDic = new Dictionary<string, BaseControllerParams>();
                // Without a login nothing is searched and nothing is sent.
                if (!yktClientHandler.HasLogin) return;
                SearchDeviceHelper.Single.StartSearchDevice((resultCode) =>
                {
                    // On success the payload is the helper's SearchDeviceDic, which is kept on the
                    // singleton rather than in this handler.
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { SearchDeviceHelper.Single.SearchDeviceDic });
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { tmpDic });
                    }
                });
            }

        }
    }
}

/*
 * Passes a BHCommDevice object from a logged-in client to the BH804 server handler found by the
 * object's IP, and answers under YKT_0x00904053. The callback of the handler's
 * Msg0xBL804008HandlerV2 supplies a result-code dictionary and a device object. Both are sent back
 * as the reply data. If no handler is found or it is not connected, DeviceOffline is sent without
 * data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.YKT.Handler;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_804053 : BaseMessageBagProcessor
    {
        
        public override int MsgID
        {
            get
            {
                return 0x804053;//8405075
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2065);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;

            int rndMsgID = YKTMessageID.YKT_0x00904053;

            // as yields null when slot 0 holds another type; obj.IP is read right after the login
            // check.
            BHCommDevice obj = messageBag.MessageData[0] as BHCommDevice;

            if (yktClientHandler.HasLogin)
            {
                BH804ServerHandler bl804ServerHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(obj.IP);
                // The log detail is filled only when the handler and its Device are known. It uses
                // the handler's device name, type and ID, not those of obj.
                if (bl804ServerHander != null && bl804ServerHander.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), bl804ServerHander.Device.Name,
                                    bl804ServerHander.Device.ObjectType, bl804ServerHander.Device.ID);
                }

                if (bl804ServerHander != null && bl804ServerHander.IsConnect)
                {
                    // The reply code in this callback is OK whatever the device did. Per-item
                    // outcomes travel only in resultCodeDic, so the client must inspect the
                    // dictionary.
                    bl804ServerHander.Msg0xBL804008HandlerV2(obj, (resultCodeDic, resultDevObj) =>
                    {
                        //操作结束
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID,
                                operatorLog, new List<object>() { resultCodeDic, resultDevObj });
                    });
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline,
                            messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}

/*
 * Relays a logged-in client's 0x0004020B request to the DK402 device handler and returns the
 * single result as a 0x0005020B reply. The device comes from the first item of the request data,
 * and its object type selects the handler. The network handler is registered under the device IP,
 * and the serial-port handler is keyed by the device object. Each branch writes the device into
 * the operator log, then forwards the request data or answers DeviceOffline. The request's
 * Head.OrderID goes into every reply.
 */
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取DK402软件授权
    /// </summary>
    public class MsgHandler_4020B : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x0004020B;
            }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2118); }
        }


        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x0005020B;
                DK402CommInfo commInfo = messageBag.MessageData[0] as DK402CommInfo;

                // Requests from a client without a login get no reply at all.
                if (!yktClientHandler.HasLogin) //是否登录
                    return;

                // MJNetDevice and its subtypes go through the network handler, and all remaining
                // types go through the serial-port handler.
                if (BaseObject.IsSubclassOf(commInfo.Device.ObjectType, ObjectType.MJNetDevice))
                {
                    DK402ServerHandler DK402ServerHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((commInfo.Device as MJNetDevice).IP);
                    if (DK402ServerHandler != null && DK402ServerHandler.Device != null)
                    {
                        // This is set before the connection check, so a DeviceOffline reply is
                        // still logged with the device's name, type and ID.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), DK402ServerHandler.Device.Name, DK402ServerHandler.Device.ObjectType, DK402ServerHandler.Device.ID);
                    }
                    if (DK402ServerHandler != null && DK402ServerHandler.IsConnect)
                    {
                        // The request data is forwarded, and each callback invocation produces
                        // exactly one reply.
                        DK402ServerHandler.Msg0x0004020BHandler(commInfo, (resultCode, resultInfo) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // A successful result is sent as the only payload item.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
                            }
                            else
                            {
                                // A failure code is passed through without payload.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                            }
                        });
                    }
                    else
                    {
                        // A handler that is absent and one that is disconnected both report
                        // DeviceOffline.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
                else
                {
                    SP_DK402ServerHandler SP_DK402ServerHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(commInfo.Device as MJSerialPortDevice);
                    if (SP_DK402ServerHandler != null && SP_DK402ServerHandler.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), SP_DK402ServerHandler.Device.Name, SP_DK402ServerHandler.Device.ObjectType, SP_DK402ServerHandler.Device.ID);
                    }

                    if (SP_DK402ServerHandler != null && SP_DK402ServerHandler.IsConnect)
                    {
                        // This repeats the network branch with the serial-port handler.
                        SP_DK402ServerHandler.Msg0x0004020BHandler(commInfo, (resultCode, resultInfo) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                            }
                        });
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
            }
        }
    }
}

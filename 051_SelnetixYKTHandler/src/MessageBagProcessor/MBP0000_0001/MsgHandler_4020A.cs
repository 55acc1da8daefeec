/*
 * Relays a logged-in client's 0x0004020A request to the DK402 device handler and sends back the
 * single result as a 0x0005020A reply. The first request data item identifies the device, and it
 * is used only to choose and find a handler. Network devices are looked up by IP, and all other
 * types by device object on the serial-port side. A connected handler receives just the reply
 * callback. A missing or disconnected handler yields DeviceOffline, and every reply carries the
 * request's Head.OrderID.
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
    /// 设置DK402软件授权
    /// </summary>
    public class MsgHandler_4020A : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x0004020A;
            }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2117); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x0005020A;
                DK402CommInfo commInfo = messageBag.MessageData[0] as DK402CommInfo;

                // A client that has not logged in gets no reply; the request is simply ignored.
                if (!yktClientHandler.HasLogin) //是否登录
                    return;

                // MJNetDevice and its subtypes take the network path; any other object type is
                // handled as a serial-port device.
                if (BaseObject.IsSubclassOf(commInfo.Device.ObjectType, ObjectType.MJNetDevice))
                {
                    DK402ServerHandler DK402ServerHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((commInfo.Device as MJNetDevice).IP);
                    if (DK402ServerHandler != null && DK402ServerHandler.Device != null)
                    {
                        // Because this is set before the connection check, an offline reply is
                        // still logged against the named device.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), DK402ServerHandler.Device.Name, DK402ServerHandler.Device.ObjectType, DK402ServerHandler.Device.ID);
                    }
                    if (DK402ServerHandler != null && DK402ServerHandler.IsConnect)
                    {
                        // Only the callback is passed here. The request data is not forwarded to
                        // the handler, so the handler works without commInfo.
                        DK402ServerHandler.Msg0x0004020AHandler((resultCode, resultInfo) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // On success the result object travels as the single payload item.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
                            }
                            else
                            {
                                // Error codes from the device pass through as they are, with no
                                // payload.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                            }
                        });
                    }
                    else
                    {
                        // A missing handler and a disconnected handler both give the client the
                        // same DeviceOffline code.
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
                        // This is the serial-port counterpart of the network call, likewise
                        // passing only the callback.
                        SP_DK402ServerHandler.Msg0x0004020AHandler((resultCode, resultInfo) =>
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

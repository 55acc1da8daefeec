/*
 * Relays a logged-in client's 0x00040209 request to the DK402 device handler and returns the
 * single result it reports as a 0x00050209 reply. The device comes from the first item of the
 * request data. Network devices are served by the handler registered under their IP, and every
 * other device type by the serial-port handler looked up by device object. Each branch logs the
 * addressed device and forwards the request if the handler is connected; otherwise it replies
 * DeviceOffline, always with the request's Head.OrderID.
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
    /// 设置DK402时间
    /// </summary>
    public class MsgHandler_40209 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x00040209;
            }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2116); }
        }


        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00050209;
                DK402CommInfo commInfo = messageBag.MessageData[0] as DK402CommInfo;

                // Without a login nothing is sent back, so the client never receives a reply for
                // this request.
                if (!yktClientHandler.HasLogin) //是否登录
                    return;

                // The device object type picks the handler. MJNetDevice and its subtypes use the
                // network handler, and all other types use the serial-port handler.
                if (BaseObject.IsSubclassOf(commInfo.Device.ObjectType, ObjectType.MJNetDevice))
                {
                    DK402ServerHandler DK402ServerHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((commInfo.Device as MJNetDevice).IP);
                    if (DK402ServerHandler != null && DK402ServerHandler.Device != null)
                    {
                        // This is filled before the connection check, so even a DeviceOffline
                        // reply is logged with the device's name, type and ID.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), DK402ServerHandler.Device.Name, DK402ServerHandler.Device.ObjectType, DK402ServerHandler.Device.ID);
                    }
                    if (DK402ServerHandler != null && DK402ServerHandler.IsConnect)
                    {
                        // Each callback invocation sends one reply. Unlike the record download,
                        // there is no part number.
                        DK402ServerHandler.Msg0x00040209Handler(commInfo, (resultCode, resultInfo) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // On success the result object is sent as the only payload item.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo });
                            }
                            else
                            {
                                // The device's own error code is relayed unchanged, with no
                                // payload.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                            }
                        });
                    }
                    else
                    {
                        // A missing handler and a disconnected handler both produce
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
                        // This mirrors the network branch exactly, applied to the serial-port
                        // handler.
                        SP_DK402ServerHandler.Msg0x00040209Handler(commInfo, (resultCode, resultInfo) =>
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

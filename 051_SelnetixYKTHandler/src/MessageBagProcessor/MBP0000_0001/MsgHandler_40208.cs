/*
 * Relays a logged-in client's 0x00040208 request to the DK402 device handler and streams every
 * result part that handler reports back to the client as a 0x00050208 reply. The first item of the
 * request data names the device. Its object type decides which handler serves the request: the
 * network handler registered under the device IP, or the serial-port handler looked up by the
 * device object. Both branches follow the same steps. They record the addressed device in the
 * operator log, then either forward the request or answer DeviceOffline, and every reply carries
 * the request's Head.OrderID.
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
    /// 下载DK402记录表数据包
    /// </summary>
    public class MsgHandler_40208 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x00040208;
            }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2115); }
        }


        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Every reply from this request uses this ID, whether it carries data, a device
                // error code or DeviceOffline.
                int rndMsgID = YKTMessageID.YKT_0x00050208;
                DK402CommInfo commInfo = messageBag.MessageData[0] as DK402CommInfo;

                // A client that has not logged in gets no reply at all, and the request is dropped
                // after its data was read.
                if (!yktClientHandler.HasLogin) //是否登录
                    return;

                // MJNetDevice and its subtypes go to the network handler; every other object type
                // falls to the serial-port branch below.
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
                        // This counter is captured by the callback below and shared by all its
                        // invocations for this one request; it numbers the result parts.
                        int orderID = 0;
                        // The callback can run once per result part, and isFinish marks the last
                        // one.
                        DK402ServerHandler.Msg0x00040208Handler(commInfo, (resultCode, resultList, isFinish) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                orderID++;

                                if (isFinish)
                                {
                                    orderID = 0;
                                }
                                // Each part sends its list as the only payload item plus a part
                                // number. A non-final part n is sent with the top bit set, so the
                                // first part becomes 0x80000001, which as an int is -2147483647.
                                // The final part resets the counter and sends 0.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultList }, orderID > 0 ? (int)(orderID | 0x80000000L) : orderID);
                            }
                            else
                            {
                                // A failure code is passed through with no payload and no part
                                // number, and the counter is left as it was.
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
                        int orderID = 0;
                        // This uses the same part numbering as the network branch, with a fresh
                        // counter for this request.
                        SP_DK402ServerHandler.Msg0x00040208Handler(commInfo, (resultCode, resultList, isFinish) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                orderID++;

                                if (isFinish)
                                {
                                    orderID = 0;
                                }
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultList }, orderID > 0 ? (int)(orderID | 0x80000000L) : orderID);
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

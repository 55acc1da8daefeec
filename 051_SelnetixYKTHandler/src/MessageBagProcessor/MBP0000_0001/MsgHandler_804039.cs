/*
 * Handles client request 0x804039 by finding the BH804 server handler registered under the IP of
 * the device in the request. The request carries that device, a type and a reset type. Only a
 * logged-in client is served. A null communicator or message, or a client that is not logged in,
 * gets no reply. The server's details go into the operator log, and a missing or disconnected
 * server is reported to the client as offline.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 重置BH804设备
    /// </summary>
    public class MsgHandler_804039 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x804039;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2039);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The reply ID is the request ID plus 0x100000, so 0x804039 becomes 0x904039. The
                // sibling handlers follow the same pattern.
                int rndMsgId = 0x904039;
                // The three MessageData slots are read by position: 0 is the device, 1 is a boxed
                // int and 2 is left as a plain object.
                MJNetDevice device = messageBag.MessageData[0] as MJNetDevice;
                int type = (int)messageBag.MessageData[1];
                object resetType = messageBag.MessageData[2];
                if (yktClientHandler.HasLogin)
                {
                    var bh804ServerHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(device.IP);
                    // Log details are filled in only when the handler has a device. The format
                    // arguments are its name, object type and ID, in that order.
                    if (bh804ServerHander != null && bh804ServerHander.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1989), bh804ServerHander.Device.Name,
                                                                    bh804ServerHander.Device.ObjectType, bh804ServerHander.Device.ID);
                    if (bh804ServerHander != null && bh804ServerHander.IsConnect)
                    {
                        return;
                    }
                    else
                    {
                        // An unknown or disconnected server is answered with DeviceOffline.
                        yktClientHandler.SendRespondMessageBag(
                                    communicator,
                                    rndMsgId,
                                    YKTResultCode.DeviceOffline,
                                    messageBag.Head.OrderID,
                                    operatorLog);
                    }
                }
            }
        }
    }
}

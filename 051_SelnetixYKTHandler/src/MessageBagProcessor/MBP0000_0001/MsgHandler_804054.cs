/*
 * Sends device initialization info to a BH804 device for a logged-in client and answers under
 * YKT_0x00904054. The device is addressed by the IP string in slot 0. The BLInitDeviceInfo in slot
 * 1 goes to the handler's Msg0xBL804077Handler. The result code its callback returns is forwarded
 * unchanged as the reply, with no data. A missing or disconnected handler yields DeviceOffline.
 */
using System;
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
    public class MsgHandler_804054 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x804054; // 8405076;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2066);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;

            int rndMsgID = YKTMessageID.YKT_0x00904054;

            // A direct cast: a null slot stays null, while a non-string value throws
            // InvalidCastException.
            string devIP = (string)messageBag.MessageData[0];
            // as yields null when slot 1 holds another type, and that null is handed to the
            // handler unchanged.
            BLInitDeviceInfo initDevInfo = messageBag.MessageData[1] as BLInitDeviceInfo;

            if (yktClientHandler.HasLogin)
            {
                BH804ServerHandler bl804ServerHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(devIP);
                // The log detail is filled only when the handler and its Device are known, using
                // the handler's device name, type and ID.
                if (bl804ServerHander != null && bl804ServerHander.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), bl804ServerHander.Device.Name,
                                                    bl804ServerHander.Device.ObjectType, bl804ServerHander.Device.ID);
                }

                if (bl804ServerHander != null && bl804ServerHander.IsConnect)
                {
                    bl804ServerHander.Msg0xBL804077Handler(initDevInfo, (resultCode) =>
                    {
                        // The device's own result code is passed through, so a failure reported by
                        // the device reaches the client as that code.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                            messageBag.Head.OrderID, operatorLog);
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

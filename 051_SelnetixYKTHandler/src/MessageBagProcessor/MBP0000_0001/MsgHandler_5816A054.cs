/*
 * Sends initialization data to the CU5816A device at a given IP for a logged-in client.
 * MessageData carries the IP string in slot 0 and a CU5816InitDeviceInfo in slot 1. The handler is
 * looked up by IP, and the operator log gets the device's name, type and ID when known. The
 * Msg0xCU5816047Handler overload that takes the init info is called only while the handler is
 * connected. The device's result code goes back under the request's OrderID with no payload list.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5816A054 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // Message ID reported by this processor; replies go out under the separate ID in
            // rndMsgID.
            get { return 0x5816054;}
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2066); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x006816054;
                string deviceIP = (string)messageBag.MessageData[0];
                // Read with as, so a slot holding another type reaches the device call as null
                // instead of throwing here.
                CU5816InitDeviceInfo initDevInfo = messageBag.MessageData[1] as CU5816InitDeviceInfo;
                // Without a login nothing is sent back to the client.
                if (yktClientHandler.HasLogin)
                {
                    CU5816AServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(deviceIP);
                    if (serverHandler != null && serverHandler.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    }
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        serverHandler.Msg0xCU5816047Handler(initDevInfo, (resultCode) =>
                        {
                            // The device's code is relayed unchanged, success or failure.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        });
                    }
                    else
                    {
                        // An unknown or offline device answers DeviceOffline.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
            }
        }
    }
}

/*
 * Handles request 0x80400E for a logged-in client. It reads a device and a KeyboardInfo from the
 * message data, finds the BH804 server handler by the device's IP, and sends the keyboard settings
 * through Msg0xBL804017Handler. Reply 0x90400E is sent from the callback with the request's
 * OrderID: OK carries an empty list, and other codes carry null data. If the handler is missing or
 * not connected, DevNotExist is returned at once, and a client that is not logged in gets no
 * reply.
 */
using System;
using System.Collections.Generic;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;
using Selnetix.FC8800.Struct;
namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_80400E: BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x80400E; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2000); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKT.Protocol.YKTCommunication communicator, 
            YKT.Protocol.YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x90400E;
                MJNetDevice device = messageBag.MessageData[0] as MJNetDevice;
                // Both entries use as, so a wrong-typed keyboard entry is passed on as null rather
                // than throwing.
                KeyboardInfo keyboard = messageBag.MessageData[1] as KeyboardInfo;
                if (yktClientHandler.HasLogin)
                {
                    // The lookup key is the device IP from index 0.
                    BH804ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(device.IP);
                    // The operator log detail is updated only when the handler and its device both
                    // exist.
                    if (serverHandler != null && serverHandler.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                           serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    // A handler that is null and one that is not connected lead to the same
                    // DevNotExist reply.
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        serverHandler.Msg0xBL804017Handler(keyboard, (resultCode) =>
                        {
                            // OK gets an empty data list; any other code from the device is
                            // returned unchanged with null data.
                            if (YKTResultCodeHelper.IsOK(resultCode))
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                               messageBag.Head.OrderID, operatorLog, new List<object> { }, 0);
                            else
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                                messageBag.Head.OrderID, operatorLog, null, 0);
                        });
                    }
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist
                       , messageBag.Head.OrderID, operatorLog, null, 0);
                }
            }
        }
    }
}

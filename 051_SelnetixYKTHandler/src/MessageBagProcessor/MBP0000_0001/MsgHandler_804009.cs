/*
 * Handles request 0x804009 for a logged-in client. It reads a device and five setting objects
 * (keyboard, interlocking, personnel count, main engine, read-card sound) from message data
 * indexes 0 to 5. It finds the BH804 server handler by the device's IP and passes all five to
 * Msg0xBL804013Handler. The callback sends reply 0x904009 with the request's OrderID and the
 * returned dictionary. A missing or disconnected handler gets DevNotExist at once, and a client
 * that is not logged in gets no reply.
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
    public class MsgHandler_804009: BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x804009; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1997); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKT.Protocol.YKTCommunication communicator, 
            YKT.Protocol.YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x904009;
                // Each entry is read with as, so a wrong-typed setting reaches the server handler
                // as null. Fewer than six entries would fail on indexing, not on the cast.
                MJNetDevice device = messageBag.MessageData[0] as MJNetDevice;
                KeyboardInfo keyboard = messageBag.MessageData[1] as KeyboardInfo;
                InterlockingInfo interlocking = messageBag.MessageData[2] as InterlockingInfo;
                PersonnelCountInfo personnelCount = messageBag.MessageData[3] as PersonnelCountInfo;
                MainEngineInfo mainEngine = messageBag.MessageData[4] as MainEngineInfo;
                ReadCardSoundInfo readCardSound = messageBag.MessageData[5] as ReadCardSoundInfo;
                if (yktClientHandler.HasLogin)
                {
                    // The server handler is keyed by the device's IP address.
                    BH804ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(device.IP);
                    // The operator log detail is updated only when the handler and its device both
                    // exist.
                    if (serverHandler != null && serverHandler.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                           serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                    // Both a null handler and one that is not connected fall through to the
                    // DevNotExist reply.
                    if (serverHandler != null && serverHandler.IsConnect)
                    {
                        // The callback carries only a result dictionary with no result code, so
                        // this reply always reports OK and any per-item outcome is left inside
                        // the dictionary.
                        serverHandler.Msg0xBL804013Handler(keyboard, interlocking, personnelCount, 
                            mainEngine, readCardSound, (resultDic) =>
                        {
                            // The dictionary is wrapped as the only element of the reply's data
                            // list.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                               messageBag.Head.OrderID, operatorLog, new List<object> { resultDic }, 0);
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

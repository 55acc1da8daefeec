/*
 * Sends a map from int keys to RelayOutputType values to a CU5816A device chosen by IP and returns
 * the device's outcome to the client. The IP string is read from MessageData[0] and the dictionary
 * from MessageData[1]. Once the client is logged in, the matching server handler is looked up and
 * its device details are logged. The dictionary is then passed to Msg0xCU5816056Handler together
 * with a callback that sends either OK or the device's code. A missing or disconnected handler
 * makes the reply DeviceOffline straight away.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;
using Selnetix.FC8800.Struct;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.Config;
using Selnetix.YKT.DBManager;
using Selnetix.DataBase;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// A058 设置继电器输出类型
    /// </summary>
    public class MsgHandler_5816A058 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID; its reply counterpart is 0x06816058.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x05816058;
            }
        }
        public override string Descript
        {
            get
            {
                // The description is read from the language table under Comm_Key2962.
                return LanguageManager.GetString(CommKey.Comm_Key2962);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = 0x06816058;

            // Direct cast: anything but a string in the first slot throws InvalidCastException.
            string ip = (string)messageBag.MessageData[0];
            // The as-cast turns a wrong-typed second item into null rather than throwing, and the
            // null is forwarded to the device handler.
            Dictionary<int, RelayOutputType> setRelayOutputTypeInfos = messageBag.MessageData[1] as Dictionary<int, RelayOutputType>;

            if (yktClientHandler.HasLogin)
            {
                CU5816AServerHandler handler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(ip);
                if (handler != null && handler.Device != null)
                {
                    // Set before any reply so the operatorLog sent with it identifies the device;
                    // not set when the handler or its Device is null.
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                                    handler.Device.Name,
                                                    handler.Device.ObjectType,
                                                    handler.Device.ID);
                }

                if (handler != null && handler.IsConnect)
                {
                    // The response is produced only from this callback, after the handler hands it
                    // a result code.
                    handler.Msg0xCU5816056Handler(setRelayOutputTypeInfos, (resultCode) =>
                    {
                        if (resultCode.IsOK())
                        {
                            yktClientHandler.SendRespondMessageBag(communicator,
                                                                        rndMsgID,
                                                                        YKTResultCode.OK,
                                                                        messageBag.Head.OrderID,
                                                                        operatorLog,
                                                                        new List<object>(),
                                                                        0);
                        }
                        else
                        {
                            // A failing code is sent back unchanged, through the overload that
                            // takes no data list.
                            yktClientHandler.SendRespondMessageBag(communicator,
                                                                        rndMsgID,
                                                                       resultCode,
                                                                        messageBag.Head.OrderID,
                                                                        operatorLog);
                        }
                    });
                }
                else
                {
                    // Used whenever no handler is found or the handler reports it is not
                    // connected.
                    yktClientHandler.SendRespondMessageBag(communicator,
                                                                rndMsgID,
                                                                YKTResultCode.DeviceOffline,
                                                                messageBag.Head.OrderID,
                                                                operatorLog);
                }
            }
        }
    }
}

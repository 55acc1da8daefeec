/*
 * Handles client request 0x80403B, which names a BH804 server by IP string and carries a new name
 * for it. The name is handed to the server handler registered for that IP. The logged-in client
 * gets DeviceOffline at once when no connected server is found. Otherwise it gets the result the
 * handler returns through its callback. Requests with a null communicator or message, or from
 * clients not logged in, get no reply.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 修改BH804服务器名称
    /// </summary>
    public class MsgHandler_80403B : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x80403B;
            }
        }

        public override string Descript
        {
            get
            {
                return Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key2041);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The reply ID is the request ID plus 0x100000: 0x80403B becomes 0x90403B.
                int rndMsgId = 0x90403B;
                // Slot 0 is the server IP and slot 1 the new name. Both are read with as, so a
                // non-string becomes null and is passed on as null.
                string ip = messageBag.MessageData[0] as string;
                string name = messageBag.MessageData[1] as string;

                if (yktClientHandler.HasLogin)
                {
                    var bh804ServerHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(ip);
                    // Log details are set only when a handler with a device exists, whether or not
                    // it is connected.
                    if (bh804ServerHander != null && bh804ServerHander.Device != null)
                        operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1989), bh804ServerHander.Device.Name,
                                                                    bh804ServerHander.Device.ObjectType, bh804ServerHander.Device.ID);
                    // An unknown or disconnected server is answered at once with DeviceOffline,
                    // and the name is never sent.
                    if (bh804ServerHander != null && bh804ServerHander.IsConnect)
                    {
                        // The reply is deferred to the callback, so nothing reaches the client
                        // until the handler reports a result code. The original OrderID goes back
                        // with it.
                        bh804ServerHander.Msg0xBL804002Handler(name, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // A success reply carries an empty data list.
                                yktClientHandler.SendRespondMessageBag(
                                    communicator,
                                    rndMsgId,
                                    YKTResultCode.OK,
                                    messageBag.Head.OrderID,
                                    operatorLog,
                                    new List<object>() { });
                            }
                            else
                            {
                                // A failure code from the handler is passed through as is, without
                                // a data list.
                                yktClientHandler.SendRespondMessageBag(
                                    communicator,
                                    rndMsgId,
                                    resultCode,
                                    messageBag.Head.OrderID,
                                    operatorLog);
                            }
                        });
                    }
                    else
                    {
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

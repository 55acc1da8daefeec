/*
 * Handles client request 0x80403A, which names a BH804 server by IP string and carries new IP
 * settings for it. The settings are passed to the server handler registered for that IP. A
 * logged-in client is answered with DeviceOffline at once when that server is unknown or
 * disconnected. Otherwise it is answered with the result the handler reports through its callback.
 * Nothing is sent for a null communicator or message, or for a client that has not logged in.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 修改BH804服务器IP
    /// </summary>
    public class MsgHandler_80403A : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x80403A;
            }
        }

        public override string Descript
        {
            get
            {
                return Language.LanguageManager.GetString(Language.CommKey.Comm_Key2040);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The reply ID is the request ID plus 0x100000: 0x80403A becomes 0x90403A.
                int rndMsgId = 0x90403A;
                // Both slots are read with as, so an element of the wrong type becomes null
                // instead of throwing. A null ip is still passed to the lookup below.
                string ip = messageBag.MessageData[0] as string;
                IPInfo ipInfo = messageBag.MessageData[1] as IPInfo;

                if (yktClientHandler.HasLogin)
                {
                    var bh804ServerHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(ip);
                    // The log gets the server's name, object type and ID only when a handler with
                    // a device is found, even if that server is disconnected.
                    if (bh804ServerHander != null && bh804ServerHander.Device != null)
                        operatorLog.DetailContent = string.Format(Language.LanguageManager.GetString(Language.CommKey.Comm_Key1989), bh804ServerHander.Device.Name,
                                                                    bh804ServerHander.Device.ObjectType, bh804ServerHander.Device.ID);
                    // An unknown or disconnected server is answered at once with DeviceOffline,
                    // and the settings are never sent.
                    if (bh804ServerHander != null && bh804ServerHander.IsConnect)
                    {
                        // The reply is sent from inside the callback, so it goes out only when the
                        // handler reports a result. The request's OrderID is copied into every
                        // reply.
                        bh804ServerHander.Msg0xBL804004Handler(ipInfo, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // Success carries an empty data list.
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
                                // Any other code from the handler is forwarded unchanged, with no
                                // data list.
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

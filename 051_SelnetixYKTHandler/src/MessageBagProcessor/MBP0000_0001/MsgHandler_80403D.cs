/*
 * Handles client request 0x80403D by asking the BH804 server registered under the requested IP for
 * a time value. That value is relayed to the client. Only a logged-in client with a non-null
 * communicator and message is answered. It gets DeviceOffline at once when the server is unknown
 * or disconnected. Otherwise it gets the handler's result: OK with the returned value, or the
 * handler's own error code.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取BH804机器启动时间
    /// </summary>
    public class MsgHandler_80403D : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x80403D;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(Language.CommKey.Comm_Key2043);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The reply ID is the request ID plus 0x100000: 0x80403D becomes 0x90403D.
                int rndMsgId = 0x90403D;
                // Only slot 0 is used. A value that is not a string becomes null through as.
                string ip = messageBag.MessageData[0] as string;
                if (yktClientHandler.HasLogin)
                {
                    var bh804ServerHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(ip);
                    // The log is filled with the server's name, object type and ID when a handler
                    // with a device exists, connected or not.
                    if (bh804ServerHander != null && bh804ServerHander.Device != null)
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(Language.CommKey.Comm_Key1989), bh804ServerHander.Device.Name,
                                                                    bh804ServerHander.Device.ObjectType, bh804ServerHander.Device.ID);
                    // An unknown or disconnected server is answered at once with DeviceOffline,
                    // without contacting any device.
                    if (bh804ServerHander != null && bh804ServerHander.IsConnect)
                    {
                        // The callback receives the result code and the time value. The reply,
                        // with the request's OrderID, is sent only from here.
                        bh804ServerHander.Msg0xBL804063Handler((resultCode, resultDTime) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // On success the returned time value is the single element of the
                                // data list.
                                yktClientHandler.SendRespondMessageBag(
                                    communicator,
                                    rndMsgId,
                                    YKTResultCode.OK,
                                    messageBag.Head.OrderID,
                                    operatorLog,
                                    new List<object>() { resultDTime });
                            }
                            else
                            {
                                // A failure code is forwarded unchanged, with no data list.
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

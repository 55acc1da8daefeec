/*
 * Asks the device handler found by a string key, looked up as an F370AServerHandler, to download
 * generic personnel records into a given file path. It replies with the result code the handler
 * reports and an empty payload. Connection state is not checked: only a missing handler gives
 * DeviceOffline, and a client that is not logged in gets no reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// 下载通用人员记录
    /// </summary>
    public class MsgHandler_F390002A : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x0390002A; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2452); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            // The reply ID is the F390 download-user result; the client matches
            // replies on this ID.
            rndMsgID = YKTMessageID.YKT_0x0490002A;
            string str_while = (string)messageBag.MessageData[0];
            // The file path at position 1 is passed on unchanged to the handler.
            string filePath = (string)messageBag.MessageData[1];

            if (yktClientHandler.HasLogin)
            {
                F370AServerHandler handler;
                Action<YKTResultCode> resultHandler = null;

                handler = DeviceServerManager.Single.GetServerHander<F370AServerHandler>(str_while);
                if (handler != null && handler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                }
                if (handler != null)
                {
                    handler.Msg0x0000002AHandler( filePath, resultHandler ?? (resultHandler = delegate(YKTResultCode resultCode)
                    {
                        // The device's result code is the reply status; the empty list means the
                        // reply carries no data items.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { });
                    }));
                    return;
                }
                // Reached only when no handler matches the key, since the branch above returns
                // after starting the download.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}

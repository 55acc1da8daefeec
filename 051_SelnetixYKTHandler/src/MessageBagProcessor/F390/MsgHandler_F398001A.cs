/*
 * Handles a client request to fetch the people with face permissions from an F398 device. The
 * device flag, lastFaceID and callNum are read from the message data and passed to the connected
 * server handler. Its callback supplies the result code, a total count, an offset, a person count
 * and a person list, and all four values go back to the client in that order under the request's
 * order ID. A missing or disconnected handler gets a DeviceOffline reply with no payload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// 召唤人员 ( 召唤人脸权限)
    /// </summary>
    public class MsgHandler_F398001A : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x0039801A;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2471);
            }
        }


        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            // The response ID pairs with this request ID, and the same one is used on both reply
            // paths.
            int rndMsgID = YKTMessageID.YKT_0x0049801A;
            string deviceFlag = (string)messageBag.MessageData[0];
            // Items 1 and 2 are unboxed to int, so they must arrive as boxed int values; a long or
            // a string there throws before any device call.
            int lastFaceID = (int) messageBag.MessageData[1];
            int callNum = (int) messageBag.MessageData[2];

            // A client that has not logged in gets no reply at all.
            if (yktClientHandler.HasLogin)
            {
                F398ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceFlag);
                // The log detail is filled whenever the handler and device exist, even when the
                // device is offline and the reply below is DeviceOffline.
                if (getHandler != null && getHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989) , getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID);
                }
                if (getHandler != null && getHandler.IsConnect)
                {
                    getHandler.Msg0x0000001AHandler(lastFaceID, callNum,
                        (resultCode, total_number, tmpOffset, person_number, personnelList) =>
                        {
                            // The four callback values are packed into one list in the order the
                            // callback gives them, and the result code is passed through
                            // unchanged.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                                operatorLog, new List<object> { total_number,
                                tmpOffset,
                                person_number,
                                personnelList });
                        });
                    return;
                }
                // Reached when the flag matches no handler or the handler is not connected.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }

}

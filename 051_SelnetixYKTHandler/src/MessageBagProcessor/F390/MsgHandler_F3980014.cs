/*
 * Handles a client request for one person's face photo on an F398 device. It reads the device
 * flag, person number, library id and face id from the message data, then looks up the device's
 * server handler and passes the query to it. The handler's callback sends the result code and the
 * photo back under the response ID, echoing the request's order ID. A missing or disconnected
 * handler gets an immediate DeviceOffline reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.Face.SDK;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// 查询指定人的人脸照片
    /// </summary>
    public class MsgHandler_F3980014 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x00398014;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2483);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            // The same response ID is used for the callback reply and for the DeviceOffline reply.
            int rndMsgID = YKTMessageID.YKT_0x00498014;
            // MessageData is positional: items 0 to 2 are cast to string and item 3 is unboxed to
            // int, so a wrong type at any index throws before any reply is sent.
            string deviceFlag = (string)messageBag.MessageData[0];
            string perNo = (string)messageBag.MessageData[1];
            string libid = (string) messageBag.MessageData[2];
            int faceid = (int)messageBag.MessageData[3];

            // A client that has not logged in gets no reply of any kind.
            if (yktClientHandler.HasLogin)
            {
                F398ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceFlag);
                if (getHandler != null && getHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID);
                }
                // Only a connected handler is asked for the photo; otherwise the client gets
                // DeviceOffline.
                if (getHandler != null && getHandler.IsConnect)
                {
                    getHandler.Msg0x00000014Handler(perNo,libid,faceid, (resultCode, photo) =>
                    {
                        // The photo is the single item in the reply payload and is sent whatever
                        // the result code is.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> {photo} );
                    });
                    // Returning here keeps the DeviceOffline reply below from also being sent.
                    return;
                }
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}

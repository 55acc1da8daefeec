/*
 * Handles request 0x80404A by sending a card-mode byte and an alarm type from the message to the
 * BH804 server handler for the given IP through its 804016 operation. Once the device answers, the
 * reply carries only the result code. A DeviceOffline reply goes out at once when no handler
 * exists for the IP or it is not connected. Clients that have not logged in get no reply.
 */
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Handler;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_80404A : BaseMessageBagProcessor
    {
        #region 公共属性

        public override int MsgID
        {
            get { return 0x80404A; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2056); }
        }
        #endregion

        #region 构造函数
        public MsgHandler_80404A()
        {
        }
        #endregion
    
        #region 公共方法

        override public void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            // Reply ID: it equals MsgID with the top byte changed from 0x80 to 0x90.
            int rndMsgID = 0x90404A;

            string devIP = (string)messageBag.MessageData[0];
            // This is an unboxing cast, so element 1 must hold a boxed byte exactly. A boxed int
            // here throws InvalidCastException.
            byte deviceCardMode = (byte)messageBag.MessageData[1];
            // This unboxing needs a boxed AlarmType or a value of its underlying integer type. All
            // three elements are read before the login check, so a bad payload throws even for a
            // client that is not logged in.
            AlarmType warningMode = (AlarmType)messageBag.MessageData[2];

            if (!yktClientHandler.HasLogin)
            {
                return;
            }
             
            #region
            BH804ServerHandler devHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(devIP);
            if (devHandler != null && devHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                    devHandler.Device.Name, devHandler.Device.ObjectType, devHandler.Device.ID);
            }
            if (devHandler != null && devHandler.IsConnect)
            {
                // Both values are forwarded unchanged. This handler does no range checking on
                // them.
                devHandler.Msg0xBL804016Handler(deviceCardMode, warningMode, (resultCode) =>
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
                });
                return;
            }
            #endregion
            // No handler for the IP, or it is not connected: the reply is DeviceOffline.
            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>());
        }
        #endregion
    }
}

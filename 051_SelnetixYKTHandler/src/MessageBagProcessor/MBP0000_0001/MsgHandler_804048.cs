/*
 * Handles request 0x804048 from a logged-in client by finding the BH804 server handler registered
 * for the device IP in the message and asking it to run its 804012 operation. If that handler is
 * connected, the reply is sent from the callback with the device's result code and an empty data
 * list. Otherwise a DeviceOffline reply is sent at once. Both replies echo the request's OrderID
 * and use the same operator log.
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
    public class MsgHandler_804048 : BaseMessageBagProcessor
    {
        #region 公共属性

        public override int MsgID
        {
            get { return 0x804048; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2054); }
        }
        #endregion

        #region 构造函数
        public MsgHandler_804048()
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

            // Reply ID for this request: it equals MsgID with the top byte changed from 0x80 to
            // 0x90.
            int rndMsgID = 0x904048;

            // This is a direct cast, so element 0 must be a string. Otherwise it throws, and that
            // happens before the login check runs.
            string devIP = (string)messageBag.MessageData[0];

            // A client that has not logged in gets no reply at all, not an error code.
            if (!yktClientHandler.HasLogin)
            {
                return;
            }
             
            #region
            BH804ServerHandler devHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(devIP);
            // The log detail is filled whenever the device record is known, even if the handler
            // turns out to be disconnected below.
            if (devHandler != null && devHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                    devHandler.Device.Name, devHandler.Device.ObjectType, devHandler.Device.ID);
            }
            if (devHandler != null && devHandler.IsConnect)
            {
                devHandler.Msg0xBL804012Handler((resultCode) =>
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

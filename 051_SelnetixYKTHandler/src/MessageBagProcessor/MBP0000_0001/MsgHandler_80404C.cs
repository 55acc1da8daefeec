/*
 * Handles request 0x80404C by asking the BH804 server handler for the device's IP to run its
 * 804072 operation for a door taken from the message. The callback yields a result code and a door
 * object, and the door object is sent back to the client as the only element of the reply list. A
 * disconnected or unknown device gets a DeviceOffline reply. Clients that have not logged in get
 * no reply.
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
using Selnetix.DataStructure;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_80404C : BaseMessageBagProcessor
    {
        #region 公共属性

        public override int MsgID
        {
            get { return 0x80404C; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2058); }
        }
        #endregion

        #region 构造函数
        public MsgHandler_80404C()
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
            int rndMsgID = 0x90404C;

            // Element 0 must be an MJNetDevice, because netDevice.IP is read below and 'as' gives
            // null for any other type.
            MJNetDevice netDevice = messageBag.MessageData[0] as MJNetDevice;
            // doorObj is passed through without checks.
            BHCommDoor doorObj = messageBag.MessageData[1] as BHCommDoor;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }
             
            #region
            // Lookup by the device object's IP. The device record found here fills the log detail
            // only when it is known.
            BH804ServerHandler devHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(netDevice.IP);
            if (devHandler != null && devHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                    devHandler.Device.Name, devHandler.Device.ObjectType, devHandler.Device.ID);
            }
            if (devHandler != null && devHandler.IsConnect)
            {
                devHandler.Msg0xBL804072Handler(doorObj,
                    (resultCode, newDoor) =>
                    {
                        // newDoor is sent whatever resultCode is, so the client always receives a
                        // one-element list on this path.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                            messageBag.Head.OrderID, operatorLog, new List<object>(){newDoor});
                    });
                return;
            }
            #endregion
            // No handler for the IP, or it is not connected: the reply is DeviceOffline with
            // an empty list.
            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>());
        }
        #endregion
    }
}

/*
 * Handles request 0x80404B by passing a door object from the message to the BH804 server handler
 * for the device's IP, which runs its 804071 operation on it. The device's result code is returned
 * to the client with an empty data list. When no handler exists for the IP or it is not connected,
 * the reply is DeviceOffline. Clients that have not logged in get no reply.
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
    public class MsgHandler_80404B : BaseMessageBagProcessor
    {
        #region 公共属性

        public override int MsgID
        {
            get { return 0x80404B; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2057); }
        }
        #endregion

        #region 构造函数
        public MsgHandler_80404B()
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
            int rndMsgID = 0x90404B;

            // The 'as' casts give null for an element of the wrong type. netDevice is dereferenced
            // below for its IP, so element 0 must be an MJNetDevice.
            MJNetDevice netDevice = messageBag.MessageData[0] as MJNetDevice;
            // doorObj is not checked here. It is handed to the device handler as it is, whether
            // null or not.
            BHCommDoor doorObj = messageBag.MessageData[1] as BHCommDoor;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }
             
            #region
            // The lookup key is the IP from the device object, not a bare string as in the
            // 804048–80404A handlers.
            BH804ServerHandler devHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(netDevice.IP);
            if (devHandler != null && devHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                    devHandler.Device.Name, devHandler.Device.ObjectType, devHandler.Device.ID);
            }
            if (devHandler != null && devHandler.IsConnect)
            {
                devHandler.Msg0xBL804071Handler(doorObj,
                    (resultCode) =>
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

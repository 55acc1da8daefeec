/*
 * Handles request 0x1008, a remote door operation through the SDK, and replies with 0x2008.
 * ProcessMessageBag reads the door action, the operator password bytes and the device ID, then
 * finds the device in DeviceTree. It looks up the BH804ServerHandler registered for that device's
 * IP and, when that handler is connected, passes the request to Msg0xBL804055Handler. The reply
 * comes from that call's callback and carries either OK with an empty list or the device's result
 * code. Lookup failures and a disconnected handler are answered directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.Config;
using Selnetix.YKT.Devices;
using Selnetix.CustomControl;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// SDK开启远程开门（SDK）
    /// </summary>
    public class MsgHandler_1008 : BaseMessageBagProcessor
    {
        #region 消息处理器 信息
        /// <summary>
        /// 报文类型ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x1008;
            }
        }
        /// <summary>
        /// 消息名称说明
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key1423);
            }
        }
        #endregion

        #region 消息处理主方法
        /// <summary>
        /// 消息数据处理主方法
        /// 允许重载扩展
        /// </summary>
        /// <param name="yktClientHandler">客户端业务处理器</param>
        /// <param name="communicator">客户端通讯对象</param>
        /// <param name="messageBag">接收到的报文</param>
        /// <param name="operatorLog">服务端日志事件</param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Requests without a communicator or a message are dropped with no reply.
            if (communicator == null || messageBag == null)
            {
                return;
            }
            // With the SDK feature off, only a warning is logged and no reply is sent.
            if (!SystemSettingConfig.Single.UseSDK)
            {
                Log.WriteLog("未开启SDK功能", LogLevel.Warn);
                return;
            }
            //增加返回报文类型ID
            int rndMsgID = 0x2008; //报文类型

            if (messageBag.MessageData.Count > 0)
            { 
                // Payload items are the DoorAction at index 0, the password bytes at 1 (null when
                // the item is not a List<byte>) and the device ID at 2.
                DoorAction operType = (DoorAction)messageBag.MessageData[0];
                List<byte> operpwd = messageBag.MessageData[1] as List<byte>;
                IdentityGUID devSN = (IdentityGUID)messageBag.MessageData[2];

                CustomControl.BaseViewNode node = DeviceTree.Single.GetNode(devSN);
                // A node with no parent is treated the same as a missing device and answered with
                // ObjectNotFound.
                if (node == null || node.Parent == null)
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ObjectNotFound, messageBag.Head.OrderID, operatorLog); 
                    return;
                }
                BHCommDevice device = (node.ObjectInfo as BHCommDevice);
                // Server handlers are looked up by device IP, so the device object has to be taken
                // from the tree node first.
                BH804ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(device.IP);
                if (getHandler != null && getHandler.Device != null)
                {
                    // The log detail is filled only when a handler and its device exist, and it
                    // records that device's name, object type and ID.
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID);
                }
                if (getHandler != null && getHandler.IsConnect)
                {
                    // For a connected handler, the reply to this request is sent only from this
                    // callback, once the handler reports the outcome.
                    getHandler.Msg0xBL804055Handler(operType, operpwd, device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        }
                    }); 
                }
                else
                {
                    // A missing handler and a disconnected one are both reported as DeviceOffline.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog); 
                }
            }
            else
            {
                // An empty payload is answered with ParamsError and an empty list.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ParamsError, messageBag.Head.OrderID, operatorLog, new List<object>());
            }
        }
        #endregion
    }
}

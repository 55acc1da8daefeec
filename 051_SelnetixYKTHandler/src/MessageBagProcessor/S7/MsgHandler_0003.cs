/*
 * Forwards one S7SysInfo request to the device handler registered under the IP of that item's
 * MJNetDevice and replies through yktClientHandler with reply ID 0x00070203. The handler's
 * Msg0x0000001EHandler is called only when the handler exists and is connected, and the reply is
 * sent from its callback. A missing or disconnected handler gets an immediate DeviceOffline reply,
 * and a client that has not logged in gets no reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
    /// <summary>
    /// 获取门禁系统时间
    /// </summary>
    public class MsgHandler_0003:BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                return  0x00060203;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2200);
            }
        }

        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="yktClientHandler"></param>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        /// <param name="operatorLog"></param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // All three reply paths send this ID and the request's Head.OrderID, each with
                // order number 0.
                int rndMsgID = 0x00070203;

                // The first data item must be an S7SysInfo whose Device is an MJNetDevice, because
                // that device's IP selects the handler below.
                S7SysInfo s7Comm = messageBag.MessageData[0] as S7SysInfo;
                if (yktClientHandler.HasLogin)
                {
                    OS_S7ServerHandler s7Hander = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>((s7Comm.Device as MJNetDevice).IP);
                    if (s7Hander != null && s7Hander.Device != null)
                    {
                        // This is set only when a handler with a device exists. Otherwise
                        // DetailContent keeps whatever value the log already had.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                                                s7Hander.Device.Name, s7Hander.Device.ObjectType, s7Hander.Device.ID);
                    }

                    // A null handler and a disconnected one take the same branch, so both get the
                    // DeviceOffline reply.
                    if (s7Hander != null && s7Hander.IsConnect)
                    {
                        s7Hander.Msg0x0000001EHandler(s7Comm, (resultCode, resultInfo)  =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // The reply goes out whenever the handler invokes this callback.
                                // On success the single result object is wrapped as a one-item
                                // payload list.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, 
                                    new List<object> { resultInfo }, 0);
                            }
                            else
                            {
                                // On a non-OK code, the handler's code is passed back unchanged
                                // and no payload is sent.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                            }
                        });
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                YKTResultCode.DeviceOffline,
                                                messageBag.Head.OrderID, operatorLog,
                                                null, 0);
                    }
                }
            }
        }
    }
}

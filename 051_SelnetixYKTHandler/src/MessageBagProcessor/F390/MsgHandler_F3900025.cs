/*
 * Sends an identity string and a list of personnel records to one F390 controller, then reports
 * the handler's answer to the client. The three positional values are the controller code, the
 * identity and a List of DevToPersonnelRecord. After the login check, the controller's handler is
 * looked up; if it is connected, Msg0x00000025Handler receives the identity and the list. The
 * callback's result code and resultDic form the reply, and a missing or disconnected handler
 * produces a DeviceOffline reply with no payload.
 */
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
        /// <summary>
        /// 客户端控制机下发用户记录信息指令
        /// </summary>
        /// <remarks>
        ///  消息内容：
        ///	 1	xs.dev_id  				Char[32] 		目标控制机编码
        /// </remarks>
        public class MsgHandler_F3900025 : BaseMessageBagProcessor
        {
                public override int MsgID => YKTMessageID.YKT_0x03900025;

                public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2189);

                /// <summary>
                /// 消息处理
                /// </summary>
                /// <param name="yktClientHandler">客户端处理对象</param>
                /// <param name="communicator">会话对象</param>
                /// <param name="messageBag">消息包</param>
                /// <param name="operatorLog">操作日志</param>
                public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
                {
                        if (communicator != null && messageBag != null)
                        {
                                // Both reply paths below use this message ID and echo
                                // messageBag.Head.OrderID from the request.
                                int rndMsgID = 0x490025;
                                string machineNo = (string)messageBag.MessageData[0];
                                string identity = (string)messageBag.MessageData[1];
                                // The cast needs exactly a List<DevToPersonnelRecord>; a null item
                                // at index 2 casts to null and is forwarded as null.
                                List<F370_390.SDK.DevToPersonnelRecord> list = (List<F370_390.SDK.DevToPersonnelRecord>)messageBag.MessageData[2];
                                if (yktClientHandler.HasLogin)
                                {
                                        F390ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(machineNo);

                                        if (serverHandler != null && serverHandler.Device != null)
                                        {
                                                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                                        }

                                        //处理业务
                                        if (serverHandler != null && serverHandler.IsConnect)
                                        {
                                                serverHandler.Msg0x00000025Handler(identity, list, (resultCode, resultDic) =>
                                                {
                                                        // resultDic is the single payload item, and the
                                                        // client receives it only once the handler calls
                                                        // back.
                                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultDic });
                                                });
                                        }
                                        else
                                        {
                                                //查找设备失败或者设备处于非连接状态
                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                                        }
                                }
                        }
                }
        }
}

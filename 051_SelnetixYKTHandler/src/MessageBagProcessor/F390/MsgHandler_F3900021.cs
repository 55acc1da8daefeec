/*
 * Passes a controller's basic-parameter record to the F390 device handler of the named controller
 * and reports the outcome to the client. Three positional values are unpacked: the controller
 * code, a DeviceInfoIndex record and an integer flag. After the login check, the handler is
 * resolved through DeviceServerManager, and the record and flag are passed to
 * Msg0x00000021Handler. The reply carries only the result code and an empty payload list; a
 * missing or disconnected handler gets a DeviceOffline reply.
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
        /// 客户端控制机下发基本参数到指定集中机到指定门禁控制机
        /// </summary>
        /// <remarks>
        ///  消息内容：
        ///	 1	xs.dev_id  				Char[32] 		目标控制机编码
        ///  2	xs.mmmmb_attr			Selnetix.F370_390.SDK.DeviceInfoIndex	控制器的基本参数记录
        /// </remarks>
        public class MsgHandler_F3900021 : BaseMessageBagProcessor
        {
                public override int MsgID => YKTMessageID.YKT_0x03900021;

                public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2185);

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
                                // Both the callback reply and the offline reply below use this
                                // message ID.
                                int rndMsgID = 0x490021;
                                string machineNo = (string)messageBag.MessageData[0];
                                Selnetix.F370_390.SDK.DeviceInfoIndex devInfoIndex = (Selnetix.F370_390.SDK.DeviceInfoIndex)messageBag.MessageData[1];
                                // The value is read from index 2 and forwarded unchanged as the
                                // second argument of Msg0x00000021Handler, so the bag must hold at
                                // least three items.
                                int SetBySH = (int)messageBag.MessageData[2];
                                if (yktClientHandler.HasLogin)
                                {
                                        F390ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(machineNo);

                                        // The log detail is filled only when a device record
                                        // exists, formatted with name, object type and ID in that
                                        // order; otherwise DetailContent keeps whatever it held
                                        // before.
                                        if (serverHandler != null && serverHandler.Device != null)
                                        {
                                                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
                                        }

                                        //处理业务
                                        if (serverHandler != null && serverHandler.IsConnect)
                                        {
                                                // The reply goes out only when the handler invokes
                                                // this callback, so communicator, messageBag and
                                                // operatorLog are captured and used at that time.
                                                serverHandler.Msg0x00000021Handler(devInfoIndex, SetBySH, (resultCode) =>
                                                {
                                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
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

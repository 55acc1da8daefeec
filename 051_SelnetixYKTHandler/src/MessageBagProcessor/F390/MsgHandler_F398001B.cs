/*
 * Handles a client request to send a list of people to an F398 device and reports the device's
 * progress back as a series of replies. The message data holds the device flag and a dictionary
 * with int keys and string values. The values go to the connected server handler, which calls back
 * per step with a result code, a finish flag and a face id. Each callback sends one reply numbered
 * by a counter shared across the callbacks of this request. On each successful step that is not
 * the last, card authorizations for all the dictionary keys are also removed for the device's
 * identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// 下载人员
    /// </summary>
    public class MsgHandler_F398001B : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x0039801B;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2472);
            }
        }


        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            // This counter is captured by the callback below. It numbers the replies for this
            // request and is set back to 0 on the final one.
            int orderID = 0;
            int rndMsgID = YKTMessageID.YKT_0x0049801B;
            string deviceFlag = (string)messageBag.MessageData[0];
            // Item 1 must be a Dictionary<int, string>; any other type becomes null here, and the
            // Values access below then throws once a connected handler is found.
            var perNoPerNameList = messageBag.MessageData[1] as Dictionary<int, string>;

            if (yktClientHandler.HasLogin)
            {
                // Holds the callback given to the handler; it is assigned inside the call's
                // argument list.
                Action<YKTResultCode, bool, string> msgCallback = null;
                
                


                F398ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceFlag);
                if (getHandler != null && getHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID);
                }
                if (getHandler != null && getHandler.IsConnect)
                {
                    // Only the dictionary values are sent to the device, as a list in enumeration
                    // order; the keys are kept for the authorization removal.
                    getHandler.Msg0x00000009V2Handler(perNoPerNameList.Values.ToList(), msgCallback = (resultCode, isFinish, faceid) =>
                    {
                        //召唤人员开始
                        Action<bool, string> CardRemoveCallBack = null;
                        // The counter advances on every callback, success or failure, before the
                        // finish check. After three steps that are not the last it is 3, and a
                        // fourth, finishing callback resets it to 0.
                        orderID++;
                        if (isFinish)
                        {
                            orderID = 0;
                        }
                        //召唤成功
                        if (resultCode.IsOK())
                        {
                            
                            //召唤成功不是最后一条数据
                            if (!isFinish)
                            {
                                // Only a non-blank errorStr is logged; the isOK flag is not read.
                                // The removal below covers every key in the dictionary, on each
                                // step.
                                CardRemoveCallBack = (isOK, errorStr) =>
                                {
                                    if (!string.IsNullOrWhiteSpace(errorStr))
                                    {
                                        // The failure is only logged, with the device identity and
                                        // the reason; the reply to the client is sent either way.
                                        Log.WriteLog(
                                            string.Format("删除人员权限失败 设备标识：{0}，原因：{1}",
                                                getHandler.Device.Identity.ToString(), errorStr), LogLevel.Error);
                                    }
                                };
                                //更新召唤人员
                                CardAuthorize.RemoveCardAuthorize(getHandler.Device.Identity,
                                    perNoPerNameList.Keys.ToList(), CardRemoveCallBack);
                            }
                            //上传消息
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                                messageBag.Head.OrderID, operatorLog, new List<object> { isFinish,faceid },
                                orderID > 0 ? (int)(orderID | 2147483648L) : orderID);
                        }
                        //召唤失败
                        else
                        {
                            // As in the success branch, a nonzero counter is sent with the top bit
                            // set. For orderID 1, 1 | 2147483648 gives 2147483649, and the int
                            // cast turns it into -2147483647. The final reply sends plain 0.
                            // Success and failure send the same payload, so only the result code
                            // tells them apart.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                                messageBag.Head.OrderID, operatorLog, new List<object> {isFinish ,faceid},
                                orderID > 0 ? (int)(orderID | 2147483648L) : orderID);
                        }
                        //召唤人员结束
                    });
                    // Return so the DeviceOffline reply is only sent when the handler is missing
                    // or disconnected.
                    return;
                }
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);

            }
        }
    }

}

/*
 * Removes a personnel permission from the F390 device found by a string key. When the device
 * reports success, the stored CardAuthorize entry for that device and person is removed before
 * replying. On success the reply is sent from the storage callback, and on failure it is sent at
 * once, giving one reply per device callback. A client that is not logged in gets no reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using System.Windows;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// 删除人员权限
    /// </summary>
    public class MsgHandler_F390002D : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x03900027V2; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2191); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            rndMsgID = YKTMessageID.YKT_0x04900027V2;
            string str_while = (string)messageBag.MessageData[0];
            // Positions 1 to 3 are boxed ints: the machine ID and mode go to the device, and the
            // personnel ID goes only to the stored-record removal.
            int machineID = (int)messageBag.MessageData[1];
            int person_mode = (int)messageBag.MessageData[2];
            int personnelID = (int)messageBag.MessageData[3];

            if (yktClientHandler.HasLogin)
            {
                F390ServerHandler handler;
                Action<int, YKTResultCode> resultHandler = null;

                handler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(str_while);
                if (handler != null && handler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                }
                // A handler that exists but is disconnected is answered as DeviceOffline, the
                // same as a missing one.
                if (handler != null && handler.IsConnect)
                {
                    handler.Msg0x00000027HandlerV2(machineID, person_mode, resultHandler ?? (resultHandler = delegate(int machinePerID, YKTResultCode resultCode)
                    {
                        Action<bool, string> removeCardAuthorizeHandler = null;
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // The device identity is read when the callback runs. The person is
                            // wrapped in a one-item list because RemoveCardAuthorize takes a list.
                            IdentityGUID devGuid = handler.Device.Identity;
                            List<int> personnelList = new List<int>() { personnelID };
                            CardAuthorize.RemoveCardAuthorize(devGuid, personnelList, removeCardAuthorizeHandler ?? (removeCardAuthorizeHandler = delegate(bool isOK, string errorStr)
                            {
                                // Failure is detected by a non-blank errorStr, not by isOK; it is
                                // logged and the reply still goes out.
                                if (string.IsNullOrWhiteSpace(errorStr) == false)
                                {
                                    Selnetix.Comm.Log.WriteLog(string.Format("删除人员权限失败 设备标识：{0}，原因：{1}", handler.Device.Identity.ToString(), errorStr), LogLevel.Error);
                                }
                                // On this path the status is the device's result code, which IsOK
                                // accepted, and the same code is repeated in the payload.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { machinePerID, resultCode });
                            }));
                            // Returning here stops the reply below from being sent as well.
                            return;
                        }
                        // A device failure is answered with status OK, with the failing code in
                        // the payload beside machinePerID.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { machinePerID, resultCode });
                    }));
                    return;
                }
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}

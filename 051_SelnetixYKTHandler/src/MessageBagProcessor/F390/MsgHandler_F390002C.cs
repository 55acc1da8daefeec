/*
 * Adds a personnel permission to the F390 device found by a string key. When the device accepts
 * it, the matching CardAuthorize record is stored before replying. Each device callback yields
 * exactly one reply, with status OK and with the machine-side personnel ID and the device result
 * code as payload, so clients read success from the payload, not the status. A disconnected or
 * missing handler gets DeviceOffline; a client that is not logged in gets no reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.YKT.Devices;
using System.Windows;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// 添加人员权限
    /// </summary>
    public class MsgHandler_F390002C : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x03900019V2; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2177); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            rndMsgID = YKTMessageID.YKT_0x04900019V2;
            string str_while = (string)messageBag.MessageData[0];
            // Positions 1 to 3 hold the personnel record and feature type sent to the device and
            // the CardAuthorize stored afterwards; a value of another type makes these casts
            // throw.
            Selnetix.F370_390.SDK.DevToPersonnelRecord pinfo = (Selnetix.F370_390.SDK.DevToPersonnelRecord)messageBag.MessageData[1];
            Selnetix.F370_390.SDK.FeatureType feature_type = (Selnetix.F370_390.SDK.FeatureType)messageBag.MessageData[2];
            CardAuthorize cardAuthorize = (CardAuthorize)messageBag.MessageData[3];

            if (yktClientHandler.HasLogin)
            {
                F390ServerHandler handler;
                Action<int, YKTResultCode> resultHandler = null;

                handler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(str_while);
                if (handler != null && handler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                }
                if (handler != null && handler.IsConnect)
                {
                    handler.Msg0x00000019HandlerV2 (pinfo, feature_type, resultHandler ?? (resultHandler = delegate(int machinePerID, YKTResultCode resultCode)
                    {
                        Action<bool> addCardAuthorizeHandler = null;
                        // Only a result that IsOK accepts is stored; any other code skips storage
                        // and is answered at once below.
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            CardAuthorize.AddCardAuthorizeV2(cardAuthorize, addCardAuthorizeHandler ?? (addCardAuthorizeHandler = delegate(bool isOK)
                            {
                                if (isOK == false)
                                {
                                    // A storage failure is only logged, with the device GUID and
                                    // the personnel name; the reply below still goes out.
                                    Selnetix.Comm.Log.WriteLog(string.Format("插入F390授权记录失败 设备：{0}，人员：{1}", cardAuthorize.DeviceGuid.ToString(), cardAuthorize.PersonnelName), LogLevel.Error);
                                }
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { machinePerID, resultCode });
                            }));
                            // Returning here keeps the reply below from being sent a second time,
                            // because this path replies from the storage callback instead.
                            return;
                        }
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { machinePerID, resultCode });
                    }));
                    return;
                }
                // DeviceOffline is also the reply when no handler is found for the key.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}

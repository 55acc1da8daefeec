/*
 * Serves one kind of F390 request by reading a device id, one DevToPersonnelRecord and a
 * FeatureType from the message data. It then finds that device's F390ServerHandler through
 * DeviceServerManager and, if the device is connected, passes the record and feature type to it.
 * The handler's callback sends the result code and result object back to the client as
 * YKT_0x04900018. A missing or disconnected device gets a DeviceOffline reply instead, and a
 * client that has not logged in gets no reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    public class MsgHandler_F3900018 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x03900018;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2176);
            }
        }

        /// <summary>
        /// 处理MessageBag
        /// </summary>
        /// <param name="yktClientHandler"></param>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (null != communicator && null != messageBag)
            {
                // Every reply from this method uses this response ID, whether it comes from the
                // device callback or from the offline branch.
                int rndMsgID = YKTMessageID.YKT_0x04900018;
                // MessageData is read by position: 0 is the device id, 1 is the record and 2 is
                // the feature type. Direct casts throw InvalidCastException if an item has another
                // type, and indexing throws if fewer than three items are present.
                string id = (string)messageBag.MessageData[0];
                DevToPersonnelRecord devToPersonnelRecord = (DevToPersonnelRecord)messageBag.MessageData[1];
                FeatureType featureType = (FeatureType)messageBag.MessageData[2];
                // If the client has not logged in, the method returns without sending any reply.
                if (yktClientHandler.HasLogin)
                {
                    F390ServerHandler mHander = DeviceServerManager.Single
                        .GetServerHander<F390ServerHandler>(id);
                    // This is set before the connection check, so the offline reply below also
                    // carries the device's name, type and ID in its log. If no handler or device
                    // is found, DetailContent is left unchanged.
                    if (null != mHander && null != mHander.Device)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), mHander.Device.Name, mHander.Device.ObjectType, mHander.Device.ID);
                    }
                    if (null != mHander && mHander.IsConnect)
                    {
                        // The lambda captures communicator, messageBag and operatorLog. Whenever
                        // the handler invokes it, the reply reuses the request's OrderID.
                        mHander.Msg0x00000018Handler(devToPersonnelRecord, featureType,
                            (resultCode, resultObj) =>
                            {
                                List<object> respondContent = new List<object>() { resultObj };
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, respondContent);
                            });
                    }
                    else
                    {
                        // 设备未连接
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
            }
        }
    }
}

/*
 * Revokes one person's access on an F398 face device. The request's first item is the face ID and
 * the second the device GUID, both as strings. The device is found in the tree, its F398 handler
 * is looked up by IP, and the face ID is passed to that handler's batch call as a one-element
 * list. The outcome reply comes from the handler's callback, while missing data, blank values, an
 * unknown device or a missing handler each answer at once with the matching code and an empty
 * payload.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 人脸机撤权
    /// </summary>
    public class MsgHandler_1015 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID { get { return 0x1015; } }
        /// <summary>
        /// 描述信息
        /// </summary>
        public override string Descript { get { return "人脸机撤权"; } }

        /// <summary>
        /// 人脸机撤权
        /// </summary>
        /// <param name="yktClientHandler">TCP客户端</param>
        /// <param name="communicator">通画</param>
        /// <param name="messageBag">请求数据包</param>
        /// <param name="operatorLog">未实现</param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                if (SystemSettingConfig.Single.UseSDK == false)
                {
                    Log.WriteLog("未开启SDK功能", LogLevel.Info);
                    return;
                }

                int rndMsgID = YKTMessageID.SDK_0x00010015;
                // Two or more items are required; only the first two are read.
                if (messageBag.MessageData.Count > 1)
                {
                    //批量删除人脸黑名单命令
                    F398ServerHandler f398 = null;
                    string faceId = (string)messageBag.MessageData[0];
                    string deviceGuid = (string)messageBag.MessageData[1];
                    // Both values only have to be non-blank; unlike the grant in message 0x1014,
                    // the face ID is not parsed as a Guid.
                    if (!string.IsNullOrWhiteSpace(faceId) && !string.IsNullOrWhiteSpace(deviceGuid))
                    {
                        BaseViewNode devNode = DeviceTree.Single.GetNode(deviceGuid);
                        if (devNode != null)
                        {
                            // The handler is looked up by the device IP; a device with no live
                            // F398 connection gets an immediate reply.
                            f398 = DeviceServerManager.Single.GetServerHander<F398ServerHandler>((devNode.ObjectInfo as MJNetDevice).IP);
                            if (f398 == null)
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline,
                                    ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object>());
                                return;
                            }
                            // The batch method takes a list, so the single face ID is wrapped in a
                            // one-element list.
                            f398.Msg0x00000009V2Handler(new List<string>()
                            {
                                faceId
                            }, (resultCode, isFinished, resultPerID) =>
                                {
                                    // A reply is sent only for callbacks whose isFinished is
                                    // false, using the result code passed in; a callback with
                                    // isFinished true sends nothing, and resultPerID is not used.
                                    if (isFinished == false)
                                    {
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                                                                               ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object>());
                                    }
                                });
                            // Returning here skips the ObjectNotFound branch; the reply to this
                            // request now depends on the callback above.
                            return;
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ObjectNotFound,
                                ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object>());
                        }
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ParamsError,
                            ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object>());
                    }
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ParamsError,
                        ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object>());
                }
            }
        }
    }
}

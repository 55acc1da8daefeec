/*
 * Grants a person access on an F398 face device. The request gives, in order, the face type,
 * device GUID, pass count, validity start and end, face ID, name and photo. Once the values pass
 * their checks and the person and device are found in their trees, the device's F398 handler is
 * looked up by IP and given a PersonnelInfo built from those values. The grant's own reply comes
 * from the handler's result callback with the code it reports; each failed parameter or lookup
 * check answers at once with an empty payload.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.F398.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_1014 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID { get { return 0x1014; } }

        /// <summary>
        /// 描述信息
        /// </summary>
        public override string Descript { get { return "F395人脸机授权"; } }

        /// <summary>
        /// 处理F370/390人脸机人员授权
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

                int rndMsgID = YKTMessageID.SDK_0x00010014;
                // At least eight data items are needed; more than eight are accepted and the
                // extras are ignored.
                if (messageBag.MessageData.Count > 7)
                {
                    // Unboxing needs the exact boxed type, so each item must arrive as the type
                    // cast here; a pass count boxed as int, for instance, throws instead of
                    // converting to ushort.
                    byte faceType = (byte)messageBag.MessageData[0];
                    string deviceGuid = (string)messageBag.MessageData[1];
                    ushort passCount = (ushort)messageBag.MessageData[2];
                    double startTime = (double)messageBag.MessageData[3];
                    double endTime = (double)messageBag.MessageData[4];
                    string faceId = (string)messageBag.MessageData[5];
                    string name = (string)messageBag.MessageData[6];
                    string photo = (string)messageBag.MessageData[7];

                    // The face ID must parse as a Guid, and the name, photo and face ID must be
                    // non-blank; the device GUID is checked only by the tree lookup below.
                    if (!string.IsNullOrWhiteSpace(faceId) && !string.IsNullOrWhiteSpace(photo) && !string.IsNullOrWhiteSpace(name) && Guid.TryParse(faceId, out Guid tmpGuid))
                    {
                        F398ServerHandler f398 = null;
                        BaseViewNode faceNode = null;
                        BaseViewNode deviceNode = null;
                        faceNode = PersonnelTree.Single.GetNodeFaceID(faceId);
                        deviceNode = DeviceTree.Single.GetNode(deviceGuid);
                        // The && binds before ||, so this reads (faceType > 0 and no person node)
                        // or no device node. For example, faceType 0 with an unknown face ID
                        // passes on to the device check, while faceType 1 with the same ID gets
                        // ObjectNotFound; a missing device always gets ObjectNotFound.
                        if (faceType > 0 && faceNode == null || deviceNode == null)
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ObjectNotFound,
                                                                 ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object>());
                            return;
                        }

                        // The handler is looked up by the device IP; without a live connection none is found.
                        f398 = DeviceServerManager.Single.GetServerHander<F398ServerHandler>((deviceNode.ObjectInfo as MJNetDevice).IP);
                        if (f398 == null)
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline,
                                                                 ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object>());
                            return;
                        }

                        // Card and ID numbers are left empty and the weekly schedule is a new
                        // Weekly object; the times and pass count are passed through as received.
                        PersonnelInfo personnelInfo = new PersonnelInfo();
                        personnelInfo.id = faceId;
                        personnelInfo.name = name;
                        personnelInfo.photo = photo;
                        personnelInfo.startTs = startTime;
                        personnelInfo.endTs = endTime;
                        personnelInfo.passCount = passCount;
                        personnelInfo.IC_NO = "";
                        personnelInfo.ID_NO = "";
                        personnelInfo.weekly = new Weekly();

                        // The method returns right after this call; the reply goes out only when
                        // the handler invokes the callback, carrying its result code.
                        f398.Msg0x00000006Handler(personnelInfo, (resultCode) =>
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                                            ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object>());
                            });
                        return;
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

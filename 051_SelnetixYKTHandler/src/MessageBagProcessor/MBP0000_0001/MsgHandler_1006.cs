/*
 * Reports the door sensor states of one access-control device, named by the GUID in the request's
 * first data item. The device's door type picks which server handler class to look up by its IP,
 * and that handler's sensor list is paired with the device's child doors by position. States are
 * sent only when the sensor count equals the child count; otherwise the reply is still OK but
 * carries an empty list. A request with no data gets ParamsError with a null payload. A null
 * communicator or message, or SDK use switched off, sends nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取某个类型所有设备门状态
    /// </summary>
    public class MsgHandler_1006 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x1006; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2235); }
        }

        /// <summary>
        /// 获取某个类型所有设备门状态
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                if (SystemSettingConfig.Single.UseSDK == false)
                {
                    Log.WriteLog("未开启SDK功能", LogLevel.Info);
                    return;
                }
                int replyID = YKTMessageID.SDK_0x00010006;
                IdentityGUID identity = new IdentityGUID();
                // The list starts empty, so every path that reaches the OK reply sends a list,
                // which may be empty.
                List<DoorState_SDK> doorStateList = new List<DoorState_SDK>();
                if (messageBag.MessageData.Count > 0)
                {
                    identity = (IdentityGUID)messageBag.MessageData[0];//读头类型GUID    

                    BaseViewNode belonNode = DeviceTree.Single.GetNode(identity);
                    if (belonNode != null)
                    {
                        BaseDeviceServerHandler cctServerHander = null;
                        // The check uses the type ID carried in the node's identity, not the
                        // object's ObjectType property.
                        if (BaseObject.IsSubclassOf(belonNode.ObjectInfo.Identity.TypeID, ObjectType.MJNetDevice))
                        {
                            MJNetDevice device = belonNode.ObjectInfo as MJNetDevice;                           
                            // Door types outside these four leave the handler null, so the reply
                            // below is OK with an empty list.
                            switch (device.DoorType)
                            {
                                case ObjectType.BHCommDoor:
                                    cctServerHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(device.IP);
                                    break;
                                case ObjectType.S7Door:
                                    cctServerHander = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(device.IP);
                                    break;
                                case ObjectType.DK402Door:
                                    cctServerHander = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>(device.IP);
                                    break;
                                case ObjectType.F390CommDoor:
                                    cctServerHander = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(device.IP);
                                    break;
                                default:
                                    break;
                            }
                            // Unlike the per-device loop of message 0x1005, there is no fallback
                            // here. For example, two child doors against four sensors give no
                            // states at all rather than two.
                            if (cctServerHander != null && cctServerHander.Device != null && cctServerHander.StateInfo.DoorSensorList.Count == device.Childs.Count)
                            {
                                for (int i = 0; i < device.Childs.Count; i++)
                                {
                                    BaseViewNode doorNode = DeviceTree.Single.GetNode(device.Childs.ToList()[i]);
                                    DoorState_SDK doorState = new DoorState_SDK();
                                    if (doorNode != null)
                                    {

                                        doorState.DoorGUID = doorNode.Identity;                                      
                                        // Close maps to 0 and any other sensor state maps to 1.
                                        doorState.DoorState = cctServerHander.StateInfo.DoorSensorList[i] == DoorSensorState.Close ? (byte)0 : (byte)1;
                                    }
                                    // A child with no tree node still adds an entry with the
                                    // default values of a new DoorState_SDK.
                                    doorStateList.Add(doorState);
                                }
                            }
                            // This reply is sent only when the node exists and is an MJNetDevice; an
                            // unknown GUID or a non-device node gets no reply at all.
                            yktClientHandler.SendRespondMessageBag(communicator, replyID, YKTResultCode.OK,
                                           ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object> { doorStateList });
                            return;
                        }                        
                    }

                }
                else
                {
                    // Here the payload is a single null rather than an empty list.
                    yktClientHandler.SendRespondMessageBag(communicator, replyID, YKTResultCode.ParamsError,
                        ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object> { null });
                }
            }
        }
    }
}

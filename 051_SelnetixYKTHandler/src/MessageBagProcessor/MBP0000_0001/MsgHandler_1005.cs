/*
 * Reports door sensor states for a list of access-control devices given as GUIDs. The GUIDs are
 * resolved through the device tree, then CommFunction.AsynForeachList processes each device in
 * turn. A device's door type picks the server handler class, which is looked up by the device IP,
 * and the handler's sensor list is mapped onto the device's child doors. Results collect in one
 * dictionary keyed by device identity, and the completion delegate sends it as the OK reply. An
 * empty request gets ParamsError with an empty dictionary; a null communicator or message, or SDK
 * use switched off, sends nothing.
 */
using System;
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
    /// 获取全部设备类型门状态
    /// </summary>
    public class MsgHandler_1005 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x1005; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2234); }
        }

        /// <summary>
        /// 获取全部设备类型门状态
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
                int replyID = YKTMessageID.SDK_0x00010005;   //得到某个 门禁设备类型     

                List<IdentityGUID> identityList = new List<IdentityGUID>();
                List<MJNetDevice> devList = new List<MJNetDevice>();
                Dictionary<IdentityGUID, List<DoorState_SDK>> doorStateDic = new Dictionary<IdentityGUID, List<DoorState_SDK>>();

                if (messageBag.MessageData.Count > 0)
                {
                    // The first data item must be boxed as a List<IdentityGUID>; it replaces the
                    // empty list created above.
                    identityList = (List<IdentityGUID>)messageBag.MessageData[0];//设备类型GUID    
                    identityList.ForEach(c =>
                    {
                        BaseViewNode belonNode = DeviceTree.Single.GetNode(c);
                        // GUIDs with no tree node are dropped without trace, so the reply holds no
                        // entry for them.
                        if (belonNode != null)
                        {
                            devList.Add(belonNode.ObjectInfo as MJNetDevice);
                        }
                    });

                    // Each item's delegate calls nextAction once it has stored its entry. The last
                    // delegate is the one that sends the reply, so the dictionary it carries holds
                    // whatever the item delegates added before it ran.
                    CommFunction.AsynForeachList(devList, (devItem, nextAction) =>
                    {
                        List<DoorState_SDK> doorList = new List<DoorState_SDK>();
                        BaseDeviceServerHandler cctServerHander = null;

                        // Door types outside these four leave the handler null, and the device is
                        // still stored with an empty door list.
                        switch (devItem.DoorType)
                        {
                            case ObjectType.BHCommDoor:
                                cctServerHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(devItem.IP);
                                break;
                            case ObjectType.S7Door:
                                cctServerHander = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(devItem.IP);
                                break;
                            case ObjectType.DK402Door:
                                cctServerHander = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>(devItem.IP);
                                break;
                            case ObjectType.F390CommDoor:
                                cctServerHander = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devItem.IP);
                                break;
                            default:
                                break;
                        }
                        if (cctServerHander != null && cctServerHander.Device != null)
                        {
                            // Child doors and sensors are matched by position. For example, three
                            // child doors with sensors [Close, Open] give states 0, 1 and 0: a
                            // door past the end of the sensor list falls back to 0, the same value
                            // as closed.
                            for (int i = 0; i < devItem.Childs.Count; i++)
                            {
                                BaseViewNode doorNode = DeviceTree.Single.GetNode(devItem.Childs.ToList()[i]);
                                DoorState_SDK doorState = new DoorState_SDK();
                                if (doorNode != null)
                                {

                                    doorState.DoorGUID = doorNode.Identity;
                                    if (cctServerHander.StateInfo.DoorSensorList.Count > i)
                                    {
                                        doorState.DoorState = cctServerHander.StateInfo.DoorSensorList[i] == DoorSensorState.Close ? (byte)0 : (byte)1;
                                    }
                                    else
                                    {
                                        doorState.DoorState = 0;
                                    }
                                }
                                // An entry is added even when the child has no tree node; it then
                                // keeps the default values of a new DoorState_SDK.
                                doorList.Add(doorState);
                            }
                        }

                        doorStateDic.Add(devItem.Identity, doorList );
                        nextAction.Invoke();
                    }, () =>
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, replyID, YKTResultCode.OK,
                                       ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object> { doorStateDic });
                    });
                    return;
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, replyID, YKTResultCode.ParamsError,
                        ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object> { doorStateDic });
                }
            }
        }
    }
}

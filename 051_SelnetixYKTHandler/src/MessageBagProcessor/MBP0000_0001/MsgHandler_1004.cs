/*
 * Answers a request for the states of several devices, whose GUIDs come as a list in the first
 * message item. Each GUID is resolved through DeviceTree to a device. The device's door type picks
 * which DeviceServerManager handler is fetched by its IP, and that handler's StateInfo supplies
 * the state. Results are gathered into deviceStateList through CommFunction.AsynForeachList, and
 * its final lambda sends them back under reply ID 8196 with OK; a request with no message items
 * gets ParamsError instead.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Devices;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取多个设备状态
    /// </summary>
    public class MsgHandler_1004 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // 4100 is 0x1004, matching the class name; the reply below uses 8196, which is 0x2004.
            get { return 4100; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2234); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            // A null communicator or message ends processing without any reply, as does the SDK
            // setting check below.
            if (communicator == null || messageBag == null)
                return;

            if (!Selnetix.Config.SystemSettingConfig.Single.UseSDK)
            {
                Log.WriteLog("未开启SDK功能", LogLevel.Error);
                return;
            }

            int sendMsgID = 8196;

            List<MJNetDevice> devList = new List<MJNetDevice>();
            List<DeviceState_SDK> deviceStateList = new List<DeviceState_SDK>();

            if (messageBag.MessageData.Count > 0)
            {
                // The first item must be a List<IdentityGUID>; GUIDs with no node in DeviceTree
                // are dropped here, so they never appear in the reply.
                var devGUIDList = (List<IdentityGUID>)messageBag.MessageData[0];
                
                devGUIDList.ForEach((devGUID) => {
                    var device = DeviceTree.Single.GetNode(devGUID);
                    if (device != null) {
                        devList.Add(device.ObjectInfo as MJNetDevice);
                    }
                });

                Selnetix.Comm.CommFunction.AsynForeachList(devList, (devItem, nextAction) =>
                {
                    BaseDeviceServerHandler devHandler = null;
                    // Only these four door types have a server handler looked up by the device IP;
                    // any other type leaves devHandler null, and the device is left out of the
                    // reply.
                    switch (devItem.DoorType)
                    {
                        case ObjectType.BHCommDoor:
                            devHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(devItem.IP);
                            break;
                        case ObjectType.S7Door:
                            devHandler = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(devItem.IP);
                            break;
                        case ObjectType.DK402Door:
                            devHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>(devItem.IP);
                            break;
                        case ObjectType.F390CommDoor:
                            devHandler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devItem.IP);
                            break;
                        default:
                            break;
                    }

                    // A device is reported only when its handler exists and has a Device attached;
                    // otherwise it is skipped rather than reported as offline.
                    if(devHandler != null && devHandler.Device != null)
                    {
                        var devNode = DeviceTree.Single.GetNode(devItem.Identity);
                        DeviceState_SDK devState = new DeviceState_SDK();
                        // If this second tree lookup fails, an entry with default GUID and state
                        // values is still added to the list.
                        if (devNode != null)
                        {
                            devState.DeviceGUID = devNode.Identity;
                            // State 0 means Online; any other device state is reported as 1.
                            devState.DeviceState = devHandler.StateInfo.State == DeviceState.Online ? (byte)0 : (byte)1;
                        }
                        deviceStateList.Add(devState);
                    }
                    // nextAction is called on every path, including skipped devices, so that the
                    // iteration can advance to the next item.
                    nextAction();
                }, () =>
                {
                    yktClientHandler.SendRespondMessageBag(communicator, sendMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>{
                        deviceStateList
                    }, 0);
                });
                // Returning here keeps the ParamsError reply below for requests that have no
                // message items.
                return;
            }

            yktClientHandler.SendRespondMessageBag(communicator, sendMsgID, YKTResultCode.ParamsError, messageBag.Head.OrderID, operatorLog, new List<object>{ 
                deviceStateList
            }, 0);
        }
    }
}

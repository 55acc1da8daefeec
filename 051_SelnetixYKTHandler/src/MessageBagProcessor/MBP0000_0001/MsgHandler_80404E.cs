/*
 * Handles request 0x80404E by running a chain of door operations on the BH804 server handler for
 * the device's IP, where each step starts only from the success callback of the one before it. For
 * a BH804 device the chain is 804030, 804048, 804038 and then 804072. For other device types it is
 * 804030 and then 804038, and the door's valid mode may be adjusted first. The first step that
 * fails ends the chain, and the client gets that step's code and door object. A disconnected or
 * unknown device gets DeviceOffline, and a client that has not logged in gets no reply.
 */
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Handler;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_80404E : BaseMessageBagProcessor
    {
        #region 公共属性

        public override int MsgID
        {
            get { return 0x80404E; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2060); }
        }
        #endregion

        #region 构造函数
        public MsgHandler_80404E()
        {
        }
        #endregion
    
        #region 公共方法

        override public void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            // Reply ID: it equals MsgID with the top byte changed from 0x80 to 0x90.
            int rndMsgID = 0x90404E;

            // The lambdas below capture this flag. Once the 804038 step has succeeded and started
            // 804072, any later call of that 804038 callback returns without sending anything.
            // This keeps 804072 from running twice and the client from getting a second reply.
            bool isFinished = false;
            // netDevice must be non-null, because both its IP and its ObjectType are read below.
            MJNetDevice netDevice = messageBag.MessageData[0] as MJNetDevice;
            BHCommDoor doorObj = messageBag.MessageData[1] as BHCommDoor;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }
             
            #region

            BH804ServerHandler devHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(netDevice.IP);
            if (devHandler != null && devHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                    devHandler.Device.Name, devHandler.Device.ObjectType, devHandler.Device.ID);
            }
            if (devHandler != null && devHandler.IsConnect)
            {
                // Only the BH804 (the BH804ServerHandler's device type) runs 804048 between 804030
                // and 804038, and ends with 804072, whose door object is what the client receives.
                if (netDevice.ObjectType == ObjectType.BH804)
                {
                    // Every step is given the original doorObj, not the door returned by the
                    // previous step. The returned doors are used only in replies.
                    devHandler.Msg0xBL804030Handler(doorObj, (resultCode, newDoor) => { 
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            devHandler.Msg0xBL804048Handler(doorObj, (resultCode2, newDoor2) => { 
                                if (YKTResultCodeHelper.IsOK(resultCode2))
                                {
                                    devHandler.Msg0xBL804038Handler(doorObj, (resultCode3, newDoor3) => { 
                                        // The flag is set only on the success path. A failed
                                        // 804038 result leaves it false.
                                        if (isFinished)
                                        {
                                            return;
                                        }
                                        if (YKTResultCodeHelper.IsOK(resultCode3))
                                        {
                                            // The flag is set before 804072 is started, so a
                                            // repeated 804038 callback is rejected even while
                                            // 804072 is still pending.
                                            isFinished = true;
                                            devHandler.Msg0xBL804072Handler(doorObj, (resultCode4, newDoor4) => { 
                                                // Only 804072's result and door reach the client on
                                                // the full-success path. The doors from the earlier
                                                // steps are dropped.
                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode4, messageBag.Head.OrderID, operatorLog, new List<object>(){newDoor4});
                                        }); return;
                                    }
                                    // 804038 failed: the client gets its code and door, and 804072
                                    // is never started.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode3, messageBag.Head.OrderID, operatorLog, new List<object>() { newDoor3}); return;
                                    });
                                }
                            else
                            {
                                // 804048 failed, so 804038 and 804072 are skipped.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode2, messageBag.Head.OrderID, operatorLog, new List<object>(){newDoor2}); return;
                            }
                                });
                        }
                        else
                        {
                            // 804030 failed, so no later step runs.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(){newDoor}); return;
                        }
                        });
                }
                else
                {
                    devHandler.Msg0xBL804030Handler(doorObj, (resultCode, newDoor) => {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // For non-BH804 devices, OpenDoorMode 2 forces OpenDoorValidMode to 2
                            // on the caller's door object before 804038 sends it. Because this
                            // changes the request's object, the change is still visible after the
                            // reply.
                            if (doorObj.OpenDoorMode == 2)
                            {
                                doorObj.OpenDoorValidMode = 2;
                            }

                            // Both outcomes send the same reply built from resultCode3 and
                            // newDoor3. The if/else is there only to make the branches explicit.
                            devHandler.Msg0xBL804038Handler(doorObj, (resultCode3, newDoor3) => {
                                if (YKTResultCodeHelper.IsOK(resultCode3))
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode3, messageBag.Head.OrderID, operatorLog, new List<object>() { newDoor3 });
                                    return;
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode3, messageBag.Head.OrderID, operatorLog, new List<object>() { newDoor3 });
                                    return;
                                } 
                            });
                        }
                        else
                        {
                            // 804030 failed, so 804038 is not attempted and the door mode is left
                            // unchanged.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { newDoor });
                            return;
                        }
                    });
                }

                // The method returns once the first step has been started. The reply is sent later
                // from whichever callback ends the chain.
                return;
            }
            #endregion
            // The handler is missing or not connected, so no step runs and the client gets
            // DeviceOffline with an empty list.
            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>());
        }
        #endregion
    }
}

using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.BM.Protocol;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Devices
{
    public partial class BH804ServerHandler : BaseDeviceServerHandler
    {
        private const ushort MsgIdGetSyncTime = 38;
        private const ushort MsgIdGetRecordHandleInfoList = 131;
        private const ushort MsgIdClearAllRecordHandleInfo = 132;
        private const ushort MsgIdClearRecordHandleInfo = 133;
        private const ushort MsgIdClearRecordHandleInfoV2 = 134;
        private const ushort MsgIdClearAllRecordHandleInfoV2 = 135;
        private const ushort MsgIdGetRecordHandleInfo = 136;
        private const ushort MsgIdSetMutilOpenDoorInfoByAB = 140;
        private const ushort MsgIdGetMutilOpenDoorInfoByAB = 141;
        private const ushort MsgIdGetRecordHandleInfoAck = 4232;
        private const ushort MsgIdGetRecordHandleInfoFinishAck = 4233;

        public virtual void Msg0xBL804065Handler(Action<YKTResultCode> resultAction)
        {
            // Every command checks the connection first and reports DeviceOffline at once, without
            // sending anything.
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }

            MessageBagBM msgRnd = new MessageBagBM(MsgIdGetSyncTime,
                SN, Password);
            // A timeout is reported as Timeout. Any answer is passed through as
            // the device's own result code.
            CmdHandler.SendMessageBag(msgRnd, (comm, msgRnd2, msgRst, timeout, data) => {
                if (!timeout)
                {
                    resultAction(msgRnd2.Head.ResultCode.ToYKTResultCode());
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, 12000);
        }

        public virtual void Msg0xBL804066Handler(Action<YKTResultCode, List<RecordHandleInfo>> resultAction)
        {
            if (!IsConnect)
            {
                // When the connection is closed, the list passed back is null rather than empty.
                resultAction(YKTResultCode.DeviceOffline, null);
                return;
            }

            // The list starts empty, not null, so a reply or timeout with no data still returns an
            // empty list.
            List<RecordHandleInfo> handleInfoList = new List<RecordHandleInfo>();
            MessageBagBM msgRnd = new MessageBagBM(MsgIdGetRecordHandleInfoList,
                SN, Password);
            CmdHandler.SendMessageBag(msgRnd, (comm, msgRnd2, msgRst, timeout, data) => {
                if (!timeout)
                {
                    // An empty reply leaves the empty list in place. A first item of another type
                    // makes the cast give null.
                    if (msgRnd2.MessageData.Count > 0)
                    {
                        handleInfoList = msgRnd2.MessageData[0] as List<RecordHandleInfo>;
                    }
                    resultAction(msgRnd2.Head.ResultCode.ToYKTResultCode(), handleInfoList);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, handleInfoList);
                }
            }, 12000);
        }

        public virtual void Msg0xBL804067Handler(Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }

            MessageBagBM msgRnd = new MessageBagBM(MsgIdClearAllRecordHandleInfo,
                SN, Password);
            CmdHandler.SendMessageBag(msgRnd, (comm, msgRnd2, msgRst, timeout, data) => {
                if (!timeout)
                {
                    resultAction(msgRnd2.Head.ResultCode.ToYKTResultCode());
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, 12000);
        }

        /// <summary>
        /// This overload clears the markers of one record module only. The overload without
        /// arguments clears them for all modules.
        /// </summary>
        public virtual void Msg0xBL804067Handler(RecordModuleType moduleType, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }

            MessageBagBM msgRnd = new MessageBagBM(MsgIdClearRecordHandleInfo,
                SN, Password);

            msgRnd.MessageData.Add(moduleType);

            CmdHandler.SendMessageBag(msgRnd, (comm, msgRnd2, msgRst, timeout, data) => {
                if (!timeout)
                {
                    resultAction(msgRnd2.Head.ResultCode.ToYKTResultCode());
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, 12000);
        }

        /// <summary>
        /// This sends the module type first and then handleInfo, in that order.
        /// </summary>
        public virtual void Msg0xBL804068Handler(RecordModuleType moduleType, RecordHandleInfoV2 handleInfo,
            Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }

            MessageBagBM msgRnd = new MessageBagBM(MsgIdClearRecordHandleInfoV2,
                SN, Password);

            msgRnd.MessageData.Add(moduleType);
            msgRnd.MessageData.Add(handleInfo);

            CmdHandler.SendMessageBag(msgRnd, (comm, msgRnd2, msgRst, timeout, data) => {
                if (!timeout)
                {
                    resultAction(msgRnd2.Head.ResultCode.ToYKTResultCode());
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, 12000);
        }

        /// <summary>
        /// This sends only handleInfo, with no module type.
        /// </summary>
        public virtual void Msg0xBL804069Handler(RecordHandleInfoV2 handleInfo, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }

            MessageBagBM msgRnd = new MessageBagBM(MsgIdClearAllRecordHandleInfoV2,
                SN, Password);
            msgRnd.MessageData.Add(handleInfo);
            CmdHandler.SendMessageBag(msgRnd, (comm, msgRnd2, msgRst, timeout, data) => {
                if (!timeout)
                {
                    resultAction(msgRnd2.Head.ResultCode.ToYKTResultCode());
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, 12000);
        }

        public virtual void Msg0xBL804070Handler(RecordModuleType moduleType, int order, int count,
            Action<YKTResultCode, List<BaseRecordHandle>, bool> resultAction)
        {
            if (!IsConnect)
            {
                // IsBusy is cleared here too, so a handler that was busy from an earlier transfer
                // does not stay busy when the link is down.
                IsBusy = false;
                resultAction(YKTResultCode.DeviceOffline, null, true);
                return;
            }

            // IsBusy is set before sending, so it is already true when the first reply arrives.
            this.IsBusy = true;
            // isReceiveFinish is never changed, so failures and timeouts always report the
            // transfer as finished.
            bool isReceiveFinish = true;
            List<BaseRecordHandle> resultList = new List<BaseRecordHandle>();
            MessageBagBM msgRnd = new MessageBagBM(MsgIdGetRecordHandleInfo,
                SN, Password);
            // moduleType, order and count are added in this order. The list passed to the message
            // keeps this order.
            msgRnd.MessageData.Add(moduleType);
            msgRnd.MessageData.Add(order);
            msgRnd.MessageData.Add(count);

            if (count < 0)
            {
                count = order;
            }
            CmdHandler.SendMessageBag(msgRnd, (comm, msgRnd2, msgRst, timeout, data) => {
                if (!timeout)
                {
                    if (msgRnd2.Head.IsSucceeded)
                    {
                        // The device answers this request with several reply messages, so this
                        // callback can run more than once: each data reply adds a batch to
                        // resultList, and only the finish reply reports the result, with the
                        // complete list.
                        switch (msgRnd2.Head.MsgID)
                        {
                            // Data replies never call resultAction, so the caller hears nothing
                            // until the finish reply, a failure or a timeout arrives.
                            case MsgIdGetRecordHandleInfoAck:
                                if (msgRnd2.MessageData.Count > 0)
                                {
                                    List<BaseRecordHandle> list = msgRnd2.MessageData[0] as List<BaseRecordHandle>;
                                    resultList.AddRange(list);
                                }
                                break;
                            case MsgIdGetRecordHandleInfoFinishAck:
                                // IsBusy is cleared on every path that ends the transfer, so the
                                // handler stays busy for exactly as long as a transfer is running.
                                this.IsBusy = false;
                                resultAction(msgRnd2.Head.ResultCode.ToYKTResultCode(), resultList, true);
                                break;
                        }
                    }
                    else
                    {
                        this.IsBusy = false;
                        resultAction(msgRnd2.Head.ResultCode.ToYKTResultCode(), null, isReceiveFinish);
                    }
                }
                else
                {
                    this.IsBusy = false;
                    resultAction(YKTResultCode.Timeout, null, isReceiveFinish);
                }
            }, 12000);
        }

        public virtual void Msg0xBL804071Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }

            // The write always sends the full set of 25 groups (A 1–5, B 1–20). Any group the door
            // does not list goes out with an empty card list.
            var infoList = new List<MutilCardOpenDoorInfoByAB>();
            for (var groupNum = 1; groupNum <= 5; groupNum++)
            {
                var openDoorInfo = new MutilCardOpenDoorInfoByAB();
                openDoorInfo.GroupType = GroupType.GroupA;
                openDoorInfo.GroupNum = (byte)groupNum;
                openDoorInfo.CardNoList = new List<uint>();
                infoList.Add(openDoorInfo);
            }

            for (var groupNum = 1; groupNum <= 20; groupNum++)
            {
                var openDoorInfo = new MutilCardOpenDoorInfoByAB();
                openDoorInfo.GroupType = GroupType.GroupB;
                openDoorInfo.GroupNum = (byte)groupNum;
                openDoorInfo.CardNoList = new List<uint>();
                infoList.Add(openDoorInfo);
            }

            // Groups from the door replace the matching empty default. An entry whose type and
            // number match no default is dropped. If two entries match the same group, the later
            // one wins.
            foreach (var item in doorObj.MutilCardOpenDoorInfoByABList)
            {
                var openDoorInfo = new MutilCardOpenDoorInfoByAB();
                openDoorInfo.GroupType = (GroupType)item.GroupType;
                openDoorInfo.GroupNum = (byte)item.GroupNum;
                openDoorInfo.CardNoList = item.CardNoList;

                // The type is compared as an int and the number as a byte, so a GroupNum of 257 on
                // the door matches group 1 here.
                var index = infoList.FindIndex((c) =>
                {
                    return (int)c.GroupType == item.GroupType && c.GroupNum == (byte)item.GroupNum;
                });

                if (index != -1)
                {
                    infoList[index] = openDoorInfo;
                }
            }

            // Groups are sent one after another. The next group is sent only after the device
            // accepts the previous one.
            infoList.AsynForeachList(
                (MutilCardOpenDoorInfoByAB item, Action next) => {
                    MessageBagBM msgRnd = new MessageBagBM(MsgIdSetMutilOpenDoorInfoByAB,
                         SN, Password);
                    msgRnd.MessageData.Add(item);
                    CmdHandler.SendMessageBag(msgRnd, (comm, msgRnd2, msgRst, timeout, data) => {
                        // The first group the device rejects ends the loop with that result code,
                        // and later groups are never sent. The final Successfully is reported only
                        // if all 25 are accepted.
                        if (msgRnd2.Head.ResultCode.IsOK())
                        {
                            next();
                        }
                        else
                        {
                            resultAction(msgRnd2.Head.ResultCode.ToYKTResultCode());
                            return;
                        }
                    }, 12000);
                }, () => {
                    resultAction(YKTResultCode.OK);
                });
        }

        public virtual void Msg0xBL804072Handler(Selnetix.DataStructure.BHCommDoor doorObj,
            Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
                return;
            }

            List<BLMutilCardOpenDoorInfoByAB> resultInfoList = new List<BLMutilCardOpenDoorInfoByAB>();

            // Reads cover groups 1–5 of each type, so 10 requests are made in total.
            Dictionary<byte, List<byte>> groupDict = new Dictionary<byte, List<byte>>();
            groupDict.Add((byte)GroupType.GroupA, new List<byte>() {1,2,3,4,5});
            groupDict.Add((byte)GroupType.GroupB, new List<byte>() { 1, 2, 3, 4, 5 });


            Action<byte, byte, Action<YKTResultCode, BLMutilCardOpenDoorInfoByAB>> excuteAction =
                (byte groupType, byte groupNum, Action<YKTResultCode, BLMutilCardOpenDoorInfoByAB> resultInfoAction) => {
                MessageBagBM msgRnd = new MessageBagBM(MsgIdGetMutilOpenDoorInfoByAB,
                    SN, Password);
                msgRnd.MessageData.Add(groupType);
                msgRnd.MessageData.Add(groupNum);
                CmdHandler.SendMessageBag(msgRnd, (comm, msgRnd2, msgRst, timeout, data) => {
                    if (!timeout)
                    {
                        // If no reply object arrives, resultInfoAction is not called, so next2
                        // never runs and this read sequence stops without calling resultAction.
                        if (msgRnd2 != null)
                        {
                            var openDoorInfo = msgRnd2.MessageData[0] as MutilCardOpenDoorInfoByAB;
                            var blOpenDoorInfo = new BLMutilCardOpenDoorInfoByAB();
                            blOpenDoorInfo.GroupType = (int)openDoorInfo.GroupType;
                            blOpenDoorInfo.GroupNum = openDoorInfo.GroupNum;
                            blOpenDoorInfo.CardNoList = openDoorInfo.CardNoList;
                            resultInfoAction(msgRnd2.Head.ResultCode.ToYKTResultCode(), blOpenDoorInfo);

                        }
                    }
                    else
                    {
                        resultInfoAction(YKTResultCode.Timeout, null);
                    }
                }, 12000);
            };

            // The outer loop moves to the next group type only after all of its group numbers have
            // been read. resultInfoList therefore holds the A groups first, then the B groups,
            // each in numeric order.
            groupDict.ToList().AsynForeachList(
                (KeyValuePair<byte,List<byte>> item, Action next) =>
            {
                item.Value.AsynForeachList((byte num, Action next2) =>
                {
                    // The per-group result code is not checked. Every answered group is added and
                    // the loop moves on, so the final result is always Successfully once all reads
                    // return.
                    excuteAction(item.Key, num, (resultCode, blDoorInfo) => {
                        // On a timeout blDoorInfo is null, and that null is still added to the
                        // list.
                        resultInfoList.Add(blDoorInfo);
                        next2();
                    });
                }, () =>
                {
                    next();
                });
            },

                () => {
                    // The door's group list is replaced as a whole, not merged, so the door keeps
                    // only the groups read here.
                    doorObj.MutilCardOpenDoorInfoByABList = resultInfoList;
                    resultAction(YKTResultCode.OK, doorObj);
                });
        }
    }
}

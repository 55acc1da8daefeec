/*
 * Sends record-handling and two-group multi-card door commands to a connected controller through
 * CmdHandler, and reports each outcome through a callback the caller supplies. Each method checks
 * IsConnect, builds a MessageBagBM carrying SN and Password plus any arguments, and maps the
 * reply's result code, or a timeout, to a YKTResultCode. The record-handle query gathers streamed
 * data replies into one list until a finish reply arrives, and keeps IsBusy true meanwhile. The
 * group upload and download walk groups one at a time with CommFunction.AsynForeachList, each
 * group using a header message and then a card-list message; the download pairs these two replies
 * through the lastObject field.
 */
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
        /// <summary>
        /// Request message IDs for the commands below; the reply IDs matched by the handlers are
        /// listed separately.
        /// </summary>
        private const ushort MsgIdOpenMonitor = 38;
        private const ushort MsgIdGetRecordHandleInfoList = 131;
        private const ushort MsgIdClearAllRecordHandleInfo = 132;
        private const ushort MsgIdClearRecordHandleInfo = 133;
        private const ushort MsgIdClearRecordHandleInfoV2 = 134;
        private const ushort MsgIdClearAllRecordHandleInfoV2 = 135;
        private const ushort MsgIdGetRecordHandleInfo = 136;
        private const ushort MsgIdSetMutilOpenDoorInfoByAB = 140;
        private const ushort MsgIdGetMutilOpenDoorInfoByAB = 141;
        /// <summary>
        /// Holds the group decoded from the latest 0x108D header reply until a 0x188D card-list
        /// reply arrives. It is shared by every group query on this handler, and each card list is
        /// attached to whatever this field holds at that moment.
        /// </summary>
        private Selnetix.DataStructure.BLMutilCardOpenDoorInfoByAB lastObject;
        /// <summary>
        /// Reply IDs for MsgIdGetRecordHandleInfo: 4232 carries a chunk of data and 4233 is the
        /// closing reply.
        /// </summary>
        private const ushort MsgIdGetRecordHandleInfoAck = 4232;
        private const ushort MsgIdGetRecordHandleInfoFinishAck = 4233;

        /// <summary>
        /// Sends MsgIdOpenMonitor with an empty body and reports a single result.
        /// </summary>
        public virtual void Msg0xBL804065Handler(Action<YKTResultCode> resultAction)
        {
            // Every command checks the connection first and reports DeviceOffline at once, without
            // sending anything.
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }

            MessageBagBM msgSnd = new MessageBagBM(MsgIdOpenMonitor,
                SN, Password);
            // A timeout is reported as Timeout. Any answer is passed through as
            // the device's own result code.
            CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, timeout, data) => {
                if (!timeout)
                {
                    resultAction(msgRnd.Head.ResultCode.ToYKTResultCode());
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, 12000);
        }

        /// <summary>
        /// Reads the device's list of record handle infos. The callback gets null when the device
        /// is offline. It also gets null when the first data item is not a
        /// List&lt;RecordHandleInfo&gt;, because the as-cast then yields null.
        /// </summary>
        public virtual void Msg0xBL804066Handler(Action<YKTResultCode, List<RecordHandleInfo>> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline, null);
                return;
            }

            // Starts empty, so a reply with no data, or a timeout, still gives the caller an empty
            // list rather than null.
            List<RecordHandleInfo> handleInfoList = new List<RecordHandleInfo>();
            MessageBagBM msgSnd = new MessageBagBM(MsgIdGetRecordHandleInfoList,
                SN, Password);
            CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, timeout, data) => {
                if (!timeout)
                {
                    if (msgRnd.MessageData.Count > 0)
                    {
                        handleInfoList = msgRnd.MessageData[0] as List<RecordHandleInfo>;
                    }
                    resultAction(msgRnd.Head.ResultCode.ToYKTResultCode(), handleInfoList);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, handleInfoList);
                }
            }, 12000);
        }

        /// <summary>
        /// Clears all record handle info with an empty body; the overload below limits the clear to
        /// one module type.
        /// </summary>
        public virtual void Msg0xBL804067Handler(Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }

            MessageBagBM msgSnd = new MessageBagBM(MsgIdClearAllRecordHandleInfo,
                SN, Password);
            CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, timeout, data) => {
                if (!timeout)
                {
                    resultAction(msgRnd.Head.ResultCode.ToYKTResultCode());
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, 12000);
        }

        /// <summary>
        /// Same flow as the parameterless overload, but it sends MsgIdClearRecordHandleInfo with
        /// moduleType as the only body item.
        /// </summary>
        public virtual void Msg0xBL804067Handler(RecordModuleType moduleType, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }

            MessageBagBM msgSnd = new MessageBagBM(MsgIdClearRecordHandleInfo,
                SN, Password);

            msgSnd.MessageData.Add(moduleType);

            CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, timeout, data) => {
                if (!timeout)
                {
                    resultAction(msgRnd.Head.ResultCode.ToYKTResultCode());
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, 12000);
        }

        /// <summary>
        /// V2 clear for one module: the body carries moduleType followed by handleInfo, in that
        /// order.
        /// </summary>
        public virtual void Msg0xBL804068Handler(RecordModuleType moduleType, RecordHandleInfoV2 handleInfo,
            Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }

            MessageBagBM msgSnd = new MessageBagBM(MsgIdClearRecordHandleInfoV2,
                SN, Password);

            msgSnd.MessageData.Add(moduleType);
            msgSnd.MessageData.Add(handleInfo);

            CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, timeout, data) => {
                if (!timeout)
                {
                    resultAction(msgRnd.Head.ResultCode.ToYKTResultCode());
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, 12000);
        }

        /// <summary>
        /// V2 clear-all variant: only handleInfo goes in the body, with no module type.
        /// </summary>
        public virtual void Msg0xBL804069Handler(RecordHandleInfoV2 handleInfo, Action<YKTResultCode> resultAction)
        {
            if (!IsConnect)
            {
                resultAction(YKTResultCode.DeviceOffline);
                return;
            }

            MessageBagBM msgSnd = new MessageBagBM(MsgIdClearAllRecordHandleInfoV2,
                SN, Password);
            msgSnd.MessageData.Add(handleInfo);
            CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, timeout, data) => {
                if (!timeout)
                {
                    resultAction(msgRnd.Head.ResultCode.ToYKTResultCode());
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, 12000);
        }

        /// <summary>
        /// Fetches record handles for moduleType. The third callback argument is true on each call
        /// made here. On success the callback fires once, when the finish reply arrives, and
        /// carries every chunk gathered. On offline, failure or timeout it fires with a null list.
        /// </summary>
        public virtual void Msg0xBL804070Handler(RecordModuleType moduleType, int order, int count,
            Action<YKTResultCode, List<BaseRecordHandle>, bool> resultAction)
        {
            if (!IsConnect)
            {
                // Cleared here too, so IsBusy is false before every callback that ends the
                // request.
                IsBusy = false;
                resultAction(YKTResultCode.DeviceOffline, null, true);
                return;
            }

            // Stays true across all chunk replies until the finish reply, an error reply or a
            // timeout.
            this.IsBusy = true;
            bool isReceiveFinish = true;
            // Captured by the reply callback, which is entered for each reply. Chunks therefore
            // add up across those calls.
            List<BaseRecordHandle> resultList = new List<BaseRecordHandle>();
            MessageBagBM msgSnd = new MessageBagBM(MsgIdGetRecordHandleInfo,
                SN, Password);
            // Body order is moduleType, then order, then count.
            msgSnd.MessageData.Add(moduleType);
            msgSnd.MessageData.Add(order);
            msgSnd.MessageData.Add(count);

            if (count < 0)
            {
                count = order;
            }
            CmdHandler.SendMessageBag(msgSnd, (comm, msgRnd, msgRst, timeout, data) => {
                if (!timeout)
                {
                    // A successful reply with any other message ID matches no case and is ignored.
                    if (msgRnd.Head.IsSucceeded)
                    {
                        switch (msgRnd.Head.MsgID)
                        {
                            // A data chunk is appended without calling back, and an empty
                            // MessageData adds nothing. For example, chunks of 50 and 30 handles
                            // give a list of 80 at the finish reply.
                            case MsgIdGetRecordHandleInfoAck:
                                if (msgRnd.MessageData.Count > 0)
                                {
                                    List<BaseRecordHandle> list = msgRnd.MessageData[0] as List<BaseRecordHandle>;
                                    resultList.AddRange(list);
                                }
                                break;
                            // The finish reply ends the request and passes the whole list gathered
                            // so far.
                            case MsgIdGetRecordHandleInfoFinishAck:
                                this.IsBusy = false;
                                resultAction(msgRnd.Head.ResultCode.ToYKTResultCode(), resultList, true);
                                break;
                        }
                    }
                    else
                    {
                        // An unsuccessful reply ends the request with a null list, dropping any
                        // chunks already gathered.
                        this.IsBusy = false;
                        resultAction(msgRnd.Head.ResultCode.ToYKTResultCode(), null, isReceiveFinish);
                    }
                }
                else
                {
                    this.IsBusy = false;
                    resultAction(YKTResultCode.Timeout, null, isReceiveFinish);
                }
            }, 12000);
        }

        /// <summary>
        /// Uploads the door's two-group multi-card settings. It writes a fixed table of 25 groups,
        /// 5 of type A and 20 of type B, so any group absent from doorObj is sent as a fresh
        /// default item. It reports OK only after the last group's card list is accepted.
        /// </summary>
        public virtual void Msg0xBL804071Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // One header item per group, in send order: A1 to A5, then B1 to B20.
                List<MutilCardOpenDoorInfoByABBM> setMsgRndBody = new List<MutilCardOpenDoorInfoByABBM>();
                // Card data per group type, kept as (group number, card data) tuples in the same
                // order as the headers.
                Dictionary<GroupType, List<Tuple<byte, MutilCardOpenDoorInfoByABCardBM>>> m_MutilCardOpenDoorInfoListByCardABDic = new Dictionary<GroupType, List<Tuple<byte, MutilCardOpenDoorInfoByABCardBM>>>();
                m_MutilCardOpenDoorInfoListByCardABDic.Add(GroupType.GroupA, new List<Tuple<byte, MutilCardOpenDoorInfoByABCardBM>>());
                m_MutilCardOpenDoorInfoListByCardABDic.Add(GroupType.GroupB, new List<Tuple<byte, MutilCardOpenDoorInfoByABCardBM>>());
                for (int i = 1; i <= 5; i++)
                {
                    MutilCardOpenDoorInfoByABBM tmpItem = new MutilCardOpenDoorInfoByABBM();
                    tmpItem.GroupType = GroupType.GroupA;
                    tmpItem.GroupNum = (byte)i;
                    setMsgRndBody.Add(tmpItem);
                    MutilCardOpenDoorInfoByABCardBM tmpCardBM = new MutilCardOpenDoorInfoByABCardBM();
                    m_MutilCardOpenDoorInfoListByCardABDic[GroupType.GroupA].Add(new Tuple<byte, MutilCardOpenDoorInfoByABCardBM>((byte)i, tmpCardBM));
                }
                for (int i = 1; i <= 20; i++)
                {
                    MutilCardOpenDoorInfoByABBM tmpItem = new MutilCardOpenDoorInfoByABBM();
                    tmpItem.GroupType = GroupType.GroupB;
                    tmpItem.GroupNum = (byte)i;
                    setMsgRndBody.Add(tmpItem);
                    MutilCardOpenDoorInfoByABCardBM tmpCardBM = new MutilCardOpenDoorInfoByABCardBM();
                    m_MutilCardOpenDoorInfoListByCardABDic[GroupType.GroupB].Add(new Tuple<byte, MutilCardOpenDoorInfoByABCardBM>((byte)i, tmpCardBM));
                }
                // Overlays the door's configured groups onto the default slots. Example: a GroupB
                // entry numbered 7 with 3 cards replaces setMsgRndBody[11] (5 A slots, then B7 at
                // offset 6) with CardCount 3. It also replaces the GroupB tuple at index 6 with a
                // 3-card list.
                foreach (var item in doorObj.MutilCardOpenDoorInfoByABList)
                {
                    // The cards are copied into a new list, so the item being sent does not share
                    // the door's CardNoList.
                    List<ulong> tmpLong = new List<ulong>();
                    item.CardNoList.ForEach(c =>
                    {
                        tmpLong.Add(c);
                    });
                    MutilCardOpenDoorInfoByABBM tmpItem = new MutilCardOpenDoorInfoByABBM();
                    tmpItem.GroupType = (GroupType)item.GroupType;
                    tmpItem.GroupNum = (byte)item.GroupNum;
                    tmpItem.CardCount = (byte)tmpLong.Count;
                    MutilCardOpenDoorInfoByABCardBM tmpCardBM = new MutilCardOpenDoorInfoByABCardBM();
                    tmpCardBM.CardNoList = tmpLong;
                    tmpCardBM.Count = tmpLong.Count;
                    var index = setMsgRndBody.FindIndex(c => c.GroupType == (GroupType)item.GroupType && c.GroupNum == (byte)item.GroupNum);
                    // An entry whose type and number match none of the 25 slots, such as B21 or
                    // A0, is not sent.
                    if (index != -1)
                    {
                        setMsgRndBody[index] = tmpItem;
                        // Removing and then inserting at the same index keeps the tuple list
                        // aligned with the header order.
                        var ABIndex = m_MutilCardOpenDoorInfoListByCardABDic[(GroupType)item.GroupType].FindIndex(c => c.Item1 == (byte)item.GroupNum);
                        m_MutilCardOpenDoorInfoListByCardABDic[(GroupType)item.GroupType].RemoveAt(ABIndex);
                        m_MutilCardOpenDoorInfoListByCardABDic[(GroupType)item.GroupType].Insert(ABIndex, new Tuple<byte, MutilCardOpenDoorInfoByABCardBM>((byte)item.GroupNum, tmpCardBM));
                    }
                }
                // AsynForeachList calls this after the last group completes; an error reply stops
                // the walk before it gets here.
                Action endAction = () =>
                {
                    resultAction(YKTResultCode.OK);
                };
                // Groups go out one at a time. nextAction is called only from the card-list reply
                // handler, so the next header is not sent until both messages for the current
                // group are accepted.
                CommFunction.AsynForeachList(setMsgRndBody, (item, nextAction) =>
                {
                    var msg0x846Rnd = new MessageBagBM(MsgIdSetMutilOpenDoorInfoByAB, SN, Password);
                    msg0x846Rnd.MessageData.Add(item);
                    CmdHandler.SendMessageBag(msg0x846Rnd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                    {
                        // The card list is sent only after the controller accepts the header; a
                        // rejected header or card list ends the whole upload with the controller's code.
                        if (SUResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
                        {
                            // Looks up the card data by the item's own type and number, not by its
                            // position.
                            var cardItem = m_MutilCardOpenDoorInfoListByCardABDic[item.GroupType].Find(c => c.Item1 == item.GroupNum);
                            // 0x88C carries the card list for the header that was just accepted.
                            var msg0x8466Rnd = new MessageBagBM(0x88C, SN, Password);
                            msg0x8466Rnd.MessageData.Add(cardItem.Item2);
                            CmdHandler.SendMessageBag(msg0x8466Rnd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm2, MessageBagBM msgRnd2, MessageBagBM msgRst2, bool timeout2, object data2)
                            {
                                if (SUResultCodeHelper.IsOK(msgRnd2.Head.ResultCode))
                                {
                                    nextAction();
                                }
                                else
                                {
                                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode));
                                }
                            });
                        }
                        else
                        {
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                        }
                    });
                }, endAction);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Reads the two-group settings from the device and replaces
        /// doorObj.MutilCardOpenDoorInfoByABList with the result. It queries ten groups, 1 to 5 of
        /// each type. Once all are answered the final report is OK, and groups that timed out are
        /// left out of the list.
        /// </summary>
        public virtual void Msg0xBL804072Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                // Group numbers to query for each type. The keys are the GroupType values as bytes
                // and are sent as the first body item.
                Dictionary<byte, List<byte>> groupDic = new Dictionary<byte, List<byte>>()
                    { { (byte)GroupType.GroupA, new List<byte>(){ 1, 2, 3, 4, 5 } }, { (byte)GroupType.GroupB, new List<byte>(){ 1, 2, 3, 4, 5 } } };
                List<BLMutilCardOpenDoorInfoByAB> resultInfoList = new List<BLMutilCardOpenDoorInfoByAB>();
                // Queries one group. The reply arrives as a header followed by a separate card-list
                // reply, which closes the request (056's follow table).
                Action<byte, byte, Action<YKTResultCode, BLMutilCardOpenDoorInfoByAB>> excuteAction = (groupType, groupNum, resultInfoAction) =>
                {
                    var msg0x8465Rnd = new MessageBagBM(MsgIdGetMutilOpenDoorInfoByAB, SN, Password);
                    msg0x8465Rnd.MessageData.Add(groupType);
                    msg0x8465Rnd.MessageData.Add(groupNum);
                    CmdHandler.SendMessageBag(msg0x8465Rnd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                    {
                        if (!timeout)
                        {
                            if (msgRnd != null)
                            {
                                switch (msgRnd.Head.MsgID)
                                {
                                    // Header reply: records the group's type and number in
                                    // lastObject and waits for the card list without calling back.
                                    case 0x108D:
                                        var item = msgRnd.MessageData[0] as MutilCardOpenDoorInfoByABBM;
                                        BLMutilCardOpenDoorInfoByAB tmpResult = new BLMutilCardOpenDoorInfoByAB();
                                        tmpResult.GroupType = (int)item.GroupType;
                                        tmpResult.GroupNum = (int)item.GroupNum;
                                        this.lastObject = tmpResult;
                                        break;
                                    // Card-list reply: converts each card number to uint, attaches
                                    // the list to lastObject, and hands the group back, which
                                    // completes this query.
                                    case 0x188D:
                                        var cardItem = msgRnd.MessageData[0] as MutilCardOpenDoorInfoByABCardBM;
                                        List<uint> tmpUintList = new List<uint>();
                                        cardItem.CardNoList.ForEach(c =>
                                        {
                                            tmpUintList.Add(Convert.ToUInt32(c));
                                        });
                                        // If no header has been decoded on this handler yet,
                                        // lastObject is null, so the card list is dropped and null
                                        // is passed on.
                                        if (this.lastObject != null)
                                        {
                                            this.lastObject.CardNoList = tmpUintList;
                                        }
                                        resultInfoAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), this.lastObject);
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // A timed-out group hands back null, so it is skipped and the walk
                            // goes on to the next group.
                            resultInfoAction(YKTResultCode.Timeout, null);
                        }
                    });
                };

                // Group types are walked in dictionary order: A, then B; a group is read once the
                // one before it has been answered.
                CommFunction.AsynForeachList(groupDic.ToList(), (item, nextAction) =>
                {
                    item.Value.AsynForeachList((innerItem, nextAction2) =>
                    {
                        excuteAction(item.Key, innerItem, (resultCode1, resultInfo) =>
                        {
                            // The per-group result code is not checked; any group that is not null
                            // is kept.
                            if (resultInfo != null)
                            {
                                resultInfoList.Add(resultInfo);
                            }
                            nextAction2();
                        });
                    }, nextAction);
                }, () =>
                {
                    // Replaces the door's list outright, so any group not returned is removed from
                    // doorObj.
                    doorObj.MutilCardOpenDoorInfoByABList = resultInfoList;
                    resultAction(YKTResultCode.OK, doorObj);
                });
            }
            else
            {
                // When the device is offline, doorObj is handed back unchanged.
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }
    }
}

using Selnetix.BM.Protocol;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Devices
{
    public partial class BM604ServerHandler : BH804ServerHandler
    {
        /// <summary>
        /// Uploads the door's A/B multi-card groups. Every slot (A 1–5, B 1–20) is written, so a
        /// slot the door does not list is sent with an empty card list rather than left as it was
        /// on the controller.
        /// </summary>
        public override void Msg0xBL804071Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Header items, one per group, in send order: all A groups first, then all B
                // groups.
                List<MutilCardOpenDoorInfoByABBM> setMsgRndBody = new List<MutilCardOpenDoorInfoByABBM>();
                // Card-list items per group type, keyed by group number, kept parallel to
                // setMsgRndBody.
                Dictionary<GroupType, List<Tuple<byte, MutilCardOpenDoorInfoByABCardBM>>> m_MutilCardOpenDoorInfoListByCardABDic = new Dictionary<GroupType, List<Tuple<byte, MutilCardOpenDoorInfoByABCardBM>>>();
                m_MutilCardOpenDoorInfoListByCardABDic.Add(GroupType.GroupA, new List<Tuple<byte, MutilCardOpenDoorInfoByABCardBM>>());
                m_MutilCardOpenDoorInfoListByCardABDic.Add(GroupType.GroupB, new List<Tuple<byte, MutilCardOpenDoorInfoByABCardBM>>());
                // Fill the five A slots with empty defaults so unlisted groups get cleared.
                for (int i = 1; i <= 5; i++)
                {
                    MutilCardOpenDoorInfoByABBM tmpItem = new MutilCardOpenDoorInfoByABBM();
                    tmpItem.GroupType = GroupType.GroupA;
                    tmpItem.GroupNum = (byte)i;
                    setMsgRndBody.Add(tmpItem);
                    MutilCardOpenDoorInfoByABCardBM tmpCardBM = new MutilCardOpenDoorInfoByABCardBM();
                    m_MutilCardOpenDoorInfoListByCardABDic[GroupType.GroupA].Add(new Tuple<byte, MutilCardOpenDoorInfoByABCardBM>((byte)i, tmpCardBM));
                }
                // Fill the twenty B slots with empty defaults.
                for (int i = 1; i <= 20; i++)
                {
                    MutilCardOpenDoorInfoByABBM tmpItem = new MutilCardOpenDoorInfoByABBM();
                    tmpItem.GroupType = GroupType.GroupB;
                    tmpItem.GroupNum = (byte)i;
                    setMsgRndBody.Add(tmpItem);
                    MutilCardOpenDoorInfoByABCardBM tmpCardBM = new MutilCardOpenDoorInfoByABCardBM();
                    m_MutilCardOpenDoorInfoListByCardABDic[GroupType.GroupB].Add(new Tuple<byte, MutilCardOpenDoorInfoByABCardBM>((byte)i, tmpCardBM));
                }
                // Overlay the door's own groups onto the default slots. A group whose type/number
                // matches no slot is dropped silently, so A numbers above 5, B numbers above 20,
                // and 0 are never sent.
                foreach (var item in doorObj.MutilCardOpenDoorInfoByABList)
                {
                    List<ulong> tmpLong = new List<ulong>();
                    // Copy the card numbers into a new list so the message does not share the door
                    // object's list.
                    item.CardNoList.ForEach(c =>
                    {
                        tmpLong.Add(c);
                    });
                    MutilCardOpenDoorInfoByABBM tmpItem = new MutilCardOpenDoorInfoByABBM();
                    tmpItem.GroupType = (GroupType)item.GroupType;
                    tmpItem.GroupNum = (byte)item.GroupNum;
                    MutilCardOpenDoorInfoByABCardBM tmpCardBM = new MutilCardOpenDoorInfoByABCardBM();
                    tmpCardBM.CardNoList = tmpLong;
                    // Count is taken from the copied list so it always matches the cards actually
                    // sent.
                    tmpCardBM.Count = tmpLong.Count;
                    var index = setMsgRndBody.FindIndex(c => c.GroupType == (GroupType)item.GroupType && c.GroupNum == (byte)item.GroupNum);
                    if (index != -1)
                    {
                        setMsgRndBody[index] = tmpItem;
                        // Replace at the same position rather than appending, so the lookup by
                        // group number in the send loop finds the new entry and not the empty
                        // default.
                        var ABIndex = m_MutilCardOpenDoorInfoListByCardABDic[(GroupType)item.GroupType].FindIndex(c => c.Item1 == (byte)item.GroupNum);
                        m_MutilCardOpenDoorInfoListByCardABDic[(GroupType)item.GroupType].RemoveAt(ABIndex);
                        m_MutilCardOpenDoorInfoListByCardABDic[(GroupType)item.GroupType].Insert(ABIndex, new Tuple<byte, MutilCardOpenDoorInfoByABCardBM>((byte)item.GroupNum, tmpCardBM));
                    }
                }
                // Runs only after every slot has been sent, so OK means all 25 groups were
                // accepted.
                Action endAction = () =>
                {
                    resultAction(YKTResultCode.OK);
                };
                // Groups are sent one at a time: the next slot starts only from nextAction, after
                // both messages for the current slot succeed.
                CommFunction.AsynForeachList(setMsgRndBody, (item, nextAction) =>
                {
                    // First message of a slot carries the group header (type and number).
                    var msg0x846Rnd = new MessageBagBM(0x8C, SN, Password);
                    msg0x846Rnd.MessageData.Add(item);
                    CmdHandler.SendMessageBag(msg0x846Rnd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                    {
                        // The card list is sent only after the controller accepts the header; a
                        // rejected header ends the whole upload with the controller's code.
                        if (SUResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
                        {
                            // Look up this slot's card list by the header's group number.
                            var cardItem = m_MutilCardOpenDoorInfoListByCardABDic[item.GroupType].Find(c => c.Item1 == item.GroupNum);
                            // Second message of the slot carries the card list itself.
                            var msg0x8466Rnd = new MessageBagBM(0x88C, SN, Password);
                            msg0x8466Rnd.MessageData.Add(cardItem.Item2);
                            CmdHandler.SendMessageBag(msg0x8466Rnd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm2, MessageBagBM msgRnd2, MessageBagBM msgRst2, bool timeout2, object data2)
                            {
                                if (SUResultCodeHelper.IsOK(msgRnd2.Head.ResultCode))
                                {
                                    nextAction();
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
        /// Reads back groups 1–5 of both A and B and replaces the door's group list with what the
        /// controller returns.
        /// </summary>
        public override void Msg0xBL804072Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                // Only numbers 1–5 are queried for B here, although the upload writes B slots up
                // to 20.
                Dictionary<byte, List<byte>> groupDic = new Dictionary<byte, List<byte>>()
                    { { (byte)GroupType.GroupA, new List<byte>(){ 1, 2, 3, 4, 5 } }, { (byte)GroupType.GroupB, new List<byte>(){ 1, 2, 3, 4, 5 } } };
                List<BLMutilCardOpenDoorInfoByAB> resultInfoList = new List<BLMutilCardOpenDoorInfoByAB>();
                // Queries one group. The reply arrives either as a header alone (when the group
                // has no cards) or as a header followed by a separate card-list reply.
                Action<byte, byte, Action<YKTResultCode, BLMutilCardOpenDoorInfoByAB>> excuteAction = (groupType, groupNum, resultInfoAction) =>
                {
                    var msg0x8465Rnd = new MessageBagBM(0x8D, SN, Password);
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
                                    // Header reply. It is held in lastObject so the card-list
                                    // reply that follows can attach its cards to it.
                                    case 0x108D:
                                        var item = msgRnd.MessageData[0] as MutilCardOpenDoorInfoByABBM;
                                        BLMutilCardOpenDoorInfoByAB tmpResult = new BLMutilCardOpenDoorInfoByAB();
                                        tmpResult.GroupType = (int)item.GroupType;
                                        tmpResult.GroupNum = (int)item.GroupNum;
                                        this.lastObject = tmpResult;
                                        // An empty group gets no card-list reply, so it is
                                        // finished here. Otherwise the result waits for 0x188D.
                                        if (item.CardCount == 0)
                                        {
                                            resultInfoAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), this.lastObject);
                                        }
                                        break;
                                    // Card-list reply; it belongs to the header stored just before
                                    // it.
                                    case 0x188D:
                                        var cardItem = msgRnd.MessageData[0] as MutilCardOpenDoorInfoByABCardBM;
                                        List<uint> tmpUintList = new List<uint>();
                                        cardItem.CardNoList.ForEach(c =>
                                        {
                                            // Convert.ToUInt32 throws OverflowException for a card
                                            // number above uint.MaxValue.
                                            tmpUintList.Add(Convert.ToUInt32(c));
                                        });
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
                            // A timeout yields null, and the caller leaves that group out of the
                            // result list instead of failing the read.
                            resultInfoAction(YKTResultCode.Timeout, null);
                        }
                    });
                };

                // Group types are walked in dictionary order: A, then B.
                CommFunction.AsynForeachList(groupDic.ToList(), (item, nextAction) =>
                {
                    foreach (var innerItem in item.Value)
                    {
                        excuteAction(item.Key, innerItem, (resultCode1, resultInfo) =>
                        {
                            if (resultInfo != null)
                            {
                                resultInfoList.Add(resultInfo);
                            }
                            nextAction();
                        });
                    }
                }, () =>
                {
                    // The door's list is replaced, not merged, so groups that were not returned
                    // disappear from it.
                    doorObj.MutilCardOpenDoorInfoByABList = resultInfoList;
                    resultAction(YKTResultCode.OK, doorObj);
                });
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }

        /// <summary>
        /// Sets the door's open-validation mode. The messages sent depend on the mode, and each
        /// step runs only if the previous one succeeded. The first failure is reported and stops
        /// the chain.
        /// </summary>
        public override void Msg0xBL804073Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Validation-mode message: door number, mode, and the swipe counts required from
                // groups A and B. Tag is cast to byte, so a door number above 255 wraps.
                var m_MsgBag0x008A = new MessageBagBM(0x8A, SN, Password);
                m_MsgBag0x008A.MessageData.Add((byte)doorObj.Tag);
                m_MsgBag0x008A.MessageData.Add((OpenDoorValidMode)doorObj.OpenDoorValidMode);
                m_MsgBag0x008A.MessageData.Add(doorObj.BrushCardCountToA);
                m_MsgBag0x008A.MessageData.Add(doorObj.BrushCardCountToB);
                // Swipe-mode message for the same door.
                var m_MsgBag0x0068 = new MessageBagBM(0x68, SN, Password);
                m_MsgBag0x0068.MessageData.Add((byte)doorObj.Tag);
                m_MsgBag0x0068.MessageData.Add((BrushCardMode)doorObj.BrushCardMode);
                m_MsgBag0x0068.MessageData.Add((FQHCheck)doorObj.FQHCheck);
                // A mode value that matches no case sends nothing and reports ParamsError.
                switch (doorObj.OpenDoorValidMode)
                {
                    // Plain card mode sends step 029, then the swipe mode, then step 037. The
                    // validation-mode message is not sent in this case.
                    case (int)OpenDoorValidMode.Enabled:
                        this.Msg0xBL804029Handler(doorObj, resultCode1 =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode1))
                            {
                                CmdHandler.SendMessageBag(m_MsgBag0x0068,
                                    delegate(Communicator<MessageHeadBM, MessageBagBM> comm2,
                                            MessageBagBM msgRnd2, MessageBagBM msgRst2, bool timeout2, object data2)
                                    {
                                        if (YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode)))
                                        {
                                            Msg0xBL804037Handler(doorObj, resultCode =>
                                            {
                                                resultAction(resultCode);
                                            });
                                        }
                                        else
                                        {
                                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode));
                                        }
                                    });
                            }
                            else
                            {
                                resultAction(resultCode1);
                            }
                        });
                        break;
                    // ID-card mode sends step 029, the validation mode, and the swipe mode, then
                    // uploads the A/B groups. The result of that upload becomes the final result.
                    case (int)OpenDoorValidMode.AAndBValid:
                        this.Msg0xBL804029Handler(doorObj, resultCode1 =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode1))
                            {
                                CmdHandler.SendMessageBag(m_MsgBag0x008A,
                                    delegate(Communicator<MessageHeadBM, MessageBagBM> comm,
                                         MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                                    {
                                        if (YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode)))
                                        {
                                            CmdHandler.SendMessageBag(m_MsgBag0x0068,
                                                delegate(Communicator<MessageHeadBM, MessageBagBM> comm2,
                                                        MessageBagBM msgRnd2, MessageBagBM msgRst2, bool timeout2, object data2)
                                                {
                                                    if (YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode)))
                                                    {
                                                        Msg0xBL804071Handler(doorObj, resultCode =>
                                                        {
                                                            resultAction(resultCode);
                                                        });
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
                            }
                            else
                            {
                                resultAction(resultCode1);
                            }
                        });
                        break;
                    // Combined mode sends the same three steps as ID-card mode but does not upload
                    // A/B groups. It reports the swipe-mode reply code either way.
                    case (int)OpenDoorValidMode.FixedValid:
                        this.Msg0xBL804029Handler(doorObj, resultCode1 =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode1))
                            {
                                CmdHandler.SendMessageBag(m_MsgBag0x008A,
                                    delegate(Communicator<MessageHeadBM, MessageBagBM> comm,
                                         MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                                    {
                                        if (YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode)))
                                        {
                                            CmdHandler.SendMessageBag(m_MsgBag0x0068,
                                                delegate(Communicator<MessageHeadBM, MessageBagBM> comm2,
                                                        MessageBagBM msgRnd2, MessageBagBM msgRst2, bool timeout2, object data2)
                                                {
                                                    if (YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode)))
                                                    {
                                                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode));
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
                            }
                            else
                            {
                                resultAction(resultCode1);
                            }
                        });
                        break;
                    default:
                        resultAction(YKTResultCode.ParamsError);
                        break;
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Deletes every card stored on the controller. There is no per-door or per-card filter.
        /// </summary>
        public override void Msg0xBL804074Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                var msg0x0034Rnd = new MessageBagBM(0x34, SN, Password);
                CmdHandler.SendMessageBag(msg0x0034Rnd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    // Without a timeout, the controller's own result code is passed through,
                    // including rejections.
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                });
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
    }
}

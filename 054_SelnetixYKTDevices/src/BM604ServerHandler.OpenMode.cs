/*
 * Sets a door's open-mode configuration on the device by chaining asynchronous commands, and sends
 * a standalone 0x34 command. Each step starts only from the previous step's callback and only when
 * that step reports success. The first failure ends the chain and is passed to resultAction, with
 * a missing reply reported as Timeout. Both methods check IsConnect first and report DeviceOffline
 * without sending anything. The value of doorObj.OpenDoorValidMode decides which messages are sent
 * and which follow-up handler runs last.
 */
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
        /// Reports exactly one result through resultAction for each path shown. Every mode first
        /// runs Msg0xBL804029Handler. The 0x8A bag carries the door Tag plus the valid mode and the
        /// A and B brush counts. The 0x68 bag carries the Tag plus the brush-card mode and the
        /// FQHCheck value.
        /// </summary>
        public override void Msg0xBL804073Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Both bags are built before the switch so the nested callbacks capture these
                // instances. A mode that takes a branch sends only the bags that branch needs, and
                // the default branch sends neither.
                var m_MsgBag0x008A = new MessageBagBM(0x8A, SN, Password);
                m_MsgBag0x008A.MessageData.Add((byte)doorObj.Tag);
                m_MsgBag0x008A.MessageData.Add((OpenDoorValidMode)doorObj.OpenDoorValidMode);
                m_MsgBag0x008A.MessageData.Add(doorObj.BrushCardCountToA);
                m_MsgBag0x008A.MessageData.Add(doorObj.BrushCardCountToB);
                var m_MsgBag0x0068 = new MessageBagBM(0x68, SN, Password);
                m_MsgBag0x0068.MessageData.Add((byte)doorObj.Tag);
                m_MsgBag0x0068.MessageData.Add((BrushCardMode)doorObj.BrushCardMode);
                m_MsgBag0x0068.MessageData.Add((FQHCheck)doorObj.FQHCheck);
                // A mode value that matches no case sends nothing and reports ParamsError.
                switch (doorObj.OpenDoorValidMode)
                {
                    // Enabled sends no 0x8A bag. The order is 029 handler, then 0x68, then
                    // Msg0xBL804037Handler, whose result becomes the final result.
                    case (int)OpenDoorValidMode.Enabled:
                        this.Msg0xBL804029Handler(doorObj, resultCode1 =>
                        {
                            // A non-OK code from the 029 handler is passed straight through, and
                            // neither bag is sent.
                            if (YKTResultCodeHelper.IsOK(resultCode1))
                            {
                                CmdHandler.SendMessageBag(m_MsgBag0x0068,
                                    delegate(Communicator<MessageHeadBM, MessageBagBM> comm2,
                                            MessageBagBM msgRnd2, MessageBagBM msgRst2, bool timeout2, object data2)
                                    {
                                        // A step counts as successful only when a reply exists and
                                        // its converted head result code passes IsOK. A timeout
                                        // that leaves msgRnd2 null therefore falls to the else
                                        // branch.
                                        if (msgRnd2 != null && YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode)))
                                        {
                                            Msg0xBL804037Handler(doorObj, resultCode =>
                                            {
                                                resultAction(resultCode);
                                            });
                                        }
                                        else
                                        {
                                            // A null reply becomes Timeout. Otherwise the device's
                                            // own result code is converted and reported, so the
                                            // caller can tell a rejection from silence.
                                            resultAction(msgRnd2 == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode));
                                        }
                                    });
                            }
                            else
                            {
                                resultAction(resultCode1);
                            }
                        });
                        break;
                    // AAndBValid runs the longest chain: 029 handler, 0x8A, 0x68, then
                    // Msg0xBL804071Handler. Only after all four succeed does the 071 handler's
                    // code become the final result.
                    case (int)OpenDoorValidMode.AAndBValid:
                        this.Msg0xBL804029Handler(doorObj, resultCode1 =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode1))
                            {
                                // 0x8A must succeed before 0x68 is sent. If 0x8A is rejected, the
                                // brush-mode bag never reaches the device.
                                CmdHandler.SendMessageBag(m_MsgBag0x008A,
                                    delegate(Communicator<MessageHeadBM, MessageBagBM> comm,
                                         MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                                    {
                                        if (msgRnd != null && YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode)))
                                        {
                                            CmdHandler.SendMessageBag(m_MsgBag0x0068,
                                                delegate(Communicator<MessageHeadBM, MessageBagBM> comm2,
                                                        MessageBagBM msgRnd2, MessageBagBM msgRst2, bool timeout2, object data2)
                                                {
                                                    if (msgRnd2 != null && YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode)))
                                                    {
                                                        // The chain stops here, and whatever code the 071
                                                        // handler produces, OK or not, is forwarded
                                                        // unchanged.
                                                        Msg0xBL804071Handler(doorObj, resultCode =>
                                                        {
                                                            resultAction(resultCode);
                                                        });
                                                    }
                                                    else
                                                    {
                                                        resultAction(msgRnd2 == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode));
                                                    }
                                                });
                                        }
                                        else
                                        {
                                            // Failure of 0x8A is reported the same way as other
                                            // failures: null reply as Timeout, otherwise the
                                            // converted device code.
                                            resultAction(msgRnd == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                                        }
                                    });
                            }
                            else
                            {
                                resultAction(resultCode1);
                            }
                        });
                        break;
                    // FixedValid sends 0x8A and 0x68 like AAndBValid, but no follow-up handler
                    // runs after them.
                    case (int)OpenDoorValidMode.FixedValid:
                        this.Msg0xBL804029Handler(doorObj, resultCode1 =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode1))
                            {
                                CmdHandler.SendMessageBag(m_MsgBag0x008A,
                                    delegate(Communicator<MessageHeadBM, MessageBagBM> comm,
                                         MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                                    {
                                        if (msgRnd != null && YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode)))
                                        {
                                            CmdHandler.SendMessageBag(m_MsgBag0x0068,
                                                delegate(Communicator<MessageHeadBM, MessageBagBM> comm2,
                                                        MessageBagBM msgRnd2, MessageBagBM msgRst2, bool timeout2, object data2)
                                                {
                                                    if (msgRnd2 != null && YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode)))
                                                    {
                                                        // The success code reported comes from the 0x68
                                                        // reply itself rather than a fixed OK value, so the
                                                        // caller receives whichever success code the device
                                                        // returned.
                                                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode));
                                                    }
                                                    else
                                                    {
                                                        // Both branches use the same expression. Here it
                                                        // yields Timeout for a null reply, or the rejecting
                                                        // device code otherwise.
                                                        resultAction(msgRnd2 == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode));
                                                    }
                                                });
                                        }
                                        else
                                        {
                                            resultAction(msgRnd == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                                        }
                                    });
                            }
                            else
                            {
                                resultAction(resultCode1);
                            }
                        });
                        break;
                    // Any other integer mode, including values outside the enum, is reported as
                    // ParamsError without contacting the device.
                    default:
                        resultAction(YKTResultCode.ParamsError);
                        break;
                }
            }
            else
            {
                // Nothing is queued while disconnected, so the caller gets an immediate
                // DeviceOffline instead of waiting for a timeout.
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Sends a 0x34 bag that carries only SN and Password and has no payload. The reply's
        /// result code is reported through resultAction.
        /// </summary>
        public override void Msg0xBL804074Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                var msg0x0034Rnd = new MessageBagBM(0x34, SN, Password);
                CmdHandler.SendMessageBag(msg0x0034Rnd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    // In this callback the timeout flag decides the outcome, whereas the open-mode
                    // chain above tests the reply for null.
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
                // As above, the disconnected case answers synchronously without sending the 0x34
                // bag.
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
    }
}

/*
 * Builds command messages for a connected controller and reports each outcome through a
 * caller-supplied callback. The commands cover door settings, first-card and card-swipe modes,
 * open-door validation, door grouping records, passwords, remote door actions and authorization
 * records. Every handler follows the same path: it checks IsConnect, fills a MessageBagBM
 * addressed with this.SN and this.Password, sends it through CmdHandler.SendMessageBag and
 * converts the reply head's result code with ResultCodeConverter. Multi-door updates run one door
 * at a time through CommFunction.AsynForeachList. Reads that arrive in several reply messages
 * gather them in lists captured by the reply callback. The password write runs a waiting query
 * first and sends the write only after that query succeeds.
 */
using Selnetix.BM.Protocol;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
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
        /// Sends command 0x64 with the door number as one byte, followed by the door's manager
        /// password. The callback passes on only the reply head's result code, converted to
        /// YKTResultCode.
        /// </summary>
        public override void Msg0xBL804045Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            // Every handler checks the link first. With no link the caller gets DeviceOffline at
            // once and nothing is sent.
            if (IsConnect)
            {
                MessageBagBM msgBag = new MessageBagBM(0x64, this.SN, this.Password);
                // The (byte) cast keeps only the low eight bits of Tag in the default unchecked
                // context, so a Tag of 257 would go out as 1. The same cast is used for the door
                // number in every handler below.
                msgBag.MessageData.Add((byte)doorObj.Tag);
                msgBag.MessageData.Add(doorObj.ManagerPassword);

                // The result reaches the caller only through this reply callback, never as a
                // return value, so callers must do their follow-up work inside resultAction.
                CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    , TimeOutMillSec, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Writes the door's two first-card modes with command 0x66. The ints stored on the door
        /// are cast to the FirstCardMode1 and FirstCardMode2 enum types, so the queued message
        /// items carry those types rather than plain ints.
        /// </summary>
        public override void Msg0xBL804046Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgBag = new MessageBagBM(0x66, this.SN, this.Password);
                msgBag.MessageData.Add((byte)doorObj.Tag);
                msgBag.MessageData.Add((FirstCardMode1)doorObj.FirstCardMode1);
                msgBag.MessageData.Add((FirstCardMode2)doorObj.FirstCardMode2);

                CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }
                    , TimeOutMillSec, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Writes the door's card-swipe mode and then its FQHCheck setting with command 0x68, both
        /// placed after the door byte and cast to their enum types.
        /// </summary>
        public override void Msg0xBL804047Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgBag = new MessageBagBM(0x68, this.SN, this.Password);
                msgBag.MessageData.Add((byte)doorObj.Tag);
                msgBag.MessageData.Add((BrushCardMode)doorObj.BrushCardMode);
                msgBag.MessageData.Add((FQHCheck)doorObj.FQHCheck);

                CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }
                    , TimeOutMillSec, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Writes the open-door validation mode and the two swipe counts BrushCardCountToA and
        /// BrushCardCountToB with command 0x8A. The overload below reads the same three values back
        /// with 0x8B, in the same order after the door byte.
        /// </summary>
        public override void Msg0xBL804048Handler(BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgBag = new MessageBagBM(0x8A, this.SN, this.Password);
                msgBag.MessageData.Add((byte)doorObj.Tag);
                msgBag.MessageData.Add((OpenDoorValidMode)doorObj.OpenDoorValidMode);
                msgBag.MessageData.Add(doorObj.BrushCardCountToA);
                msgBag.MessageData.Add(doorObj.BrushCardCountToB);

                CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }
                    , TimeOutMillSec, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Reads the open-door validation settings with command 0x8B and writes them into doorObj
        /// itself. The object the caller passed in is the one handed back through resultAction on
        /// every path, including offline and error.
        /// </summary>
        public override void Msg0xBL804048Handler(Selnetix.DataStructure.BHCommDoor doorObj, Action<YKTResultCode, Selnetix.DataStructure.BHCommDoor> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgBag = new MessageBagBM(0x8B, this.SN, this.Password);
                msgBag.MessageData.Add((byte)doorObj.Tag);

                CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    // The reply must hold at least four items: item 0 is skipped, and items 1 to 3
                    // are the mode and the two counts. A null or shorter reply gives ParamsError
                    // and leaves doorObj unchanged.
                    if (msgRnd != null && msgRnd.MessageData.Count > 3)
                    {
                        doorObj.OpenDoorValidMode = (int)msgRnd.MessageData[1];
                        // Convert.ToUInt32 throws OverflowException for a negative value and
                        // InvalidCastException for an item that cannot be converted. In either
                        // case the lines below do not run and resultAction is not called from
                        // here.
                        doorObj.BrushCardCountToA = Convert.ToUInt32(msgRnd.MessageData[2]);
                        doorObj.BrushCardCountToB = Convert.ToUInt32(msgRnd.MessageData[3]);
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), doorObj);
                    }
                    else
                    {
                        resultAction(YKTResultCode.ParamsError, doorObj);
                    }
                }
                    , TimeOutMillSec, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, doorObj);
            }
        }

        /// <summary>
        /// Sets or clears the AreaFQHFunctionInfo record of each door in doorList with command
        /// 0x8E, one message per door, using mainDev as the device the doors point to.
        /// </summary>
        public override void Msg0xBL804049Handler(bool isAdd, BHCommDevice mainDev, Selnetix.DataStructure.IdentityGUID mainDoorIdentity, List<BHCommDoor> doorList, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Doors are updated one at a time. The next door is sent only after the previous
                // one returns OK. The first failure ends the run and reports that failure, so
                // OK appears only when every door succeeded. Doors already updated before a
                // failure keep their new setting.
                CommFunction.AsynForeachList<BHCommDoor>(doorList, delegate(BHCommDoor item, Action nextAction)
                {
                    AreaFQHFunctionInfo updateObj = new AreaFQHFunctionInfo();
                    if (isAdd)
                    {
                        // The door number goes in as one byte, as in the single-door handlers.
                        // IsUse simply mirrors isAdd in both branches.
                        updateObj.Identity = (byte)item.Tag;
                        updateObj.IsUse = isAdd;
                        // The door whose Identity matches mainDoorIdentity becomes MainEngine; all
                        // others become Slave.
                        updateObj.Hypotaxis = (item.Identity == mainDoorIdentity) ? HypotaxisType.MainEngine : HypotaxisType.Slave;
                        // When adding, each door is pointed at the main device through its SN, IP
                        // and UDP listen port.
                        updateObj.SN = mainDev.SN;
                        updateObj.IP = mainDev.IP;
                        updateObj.Port = mainDev.UdpListenPort;
                    }
                    else
                    {
                        updateObj.Identity = (byte)item.Tag;
                        updateObj.IsUse = isAdd;
                        updateObj.Hypotaxis = HypotaxisType.Slave;
                        // Removing writes a zero-filled SN and IP and marks the door Slave. It
                        // still reads the main device's UDP port, so mainDev must not be null on
                        // this path either.
                        updateObj.SN = "0000000000000000";
                        updateObj.IP = "0.0.0.0";
                        updateObj.Port = mainDev.UdpListenPort;
                    }

                    // A new message is built for each door, so no payload from an earlier door
                    // carries over into the next one.
                    MessageBagBM msgBag = new MessageBagBM(0x8E, this.SN, this.Password);
                    msgBag.MessageData.Add(updateObj);

                    CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                    {
                        YKTResultCode retCode = ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode);
                        if (YKTResultCodeHelper.IsOK(retCode))
                        {
                            nextAction();
                        }
                        else
                        {
                            resultAction(retCode);
                        }
                    }
                        , TimeOutMillSec, null);

                }, delegate()
                {
                    // This is the only path in this handler that reports OK.
                    resultAction(YKTResultCode.OK);
                });
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Uses the same per-door loop as Msg0xBL804049Handler, but with command 0x90 and no
        /// add/remove split. isAdd only sets IsUse, and the main device's SN, IP and port and the
        /// MainEngine/Slave choice are sent in both cases.
        /// </summary>
        public override void Msg0xBL804050Handler(bool isAdd, BHCommDevice mainDev, Selnetix.DataStructure.IdentityGUID mainDoorIdentity, List<BHCommDoor> doorList, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                CommFunction.AsynForeachList<BHCommDoor>(doorList, delegate(BHCommDoor item, Action nextAction)
                {
                    AreaFQHFunctionInfo updateObj = new AreaFQHFunctionInfo();
                    updateObj.Identity = (byte)item.Tag;
                    updateObj.IsUse = isAdd;
                    updateObj.Hypotaxis = (item.Identity == mainDoorIdentity) ? HypotaxisType.MainEngine : HypotaxisType.Slave;
                    updateObj.SN = mainDev.SN;
                    updateObj.IP = mainDev.IP;
                    updateObj.Port = mainDev.UdpListenPort;

                    MessageBagBM msgBag = new MessageBagBM(0x90, this.SN, this.Password);
                    msgBag.MessageData.Add(updateObj);

                    CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                    {
                        // As in the handler above, the first non-OK reply ends the run with that
                        // code, and the doors after it are not sent.
                        YKTResultCode retCode = ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode);
                        if (YKTResultCodeHelper.IsOK(retCode))
                        {
                            nextAction();
                        }
                        else
                        {
                            resultAction(retCode);
                        }
                    }
                        , TimeOutMillSec, null);

                }, delegate()
                {
                    resultAction(YKTResultCode.OK);
                });
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Reads the controller's password list with command 0x71 and rebuilds device.PasswordList
        /// from it. The reply comes in several messages, so this send uses a 12-second timeout
        /// instead of TimeOutMillSec, and the callback may run many times before it answers.
        /// </summary>
        public override void Msg0xBL804051Handler(BHCommDevice device, Action<YKTResultCode, BHCommDevice> resultAction)
        {
            if (IsConnect)
            {
                // pwdList is captured by the reply callback and grows across the 0x1071 parts. It
                // belongs to this one request only.
                List<PwdInfo> pwdList = new List<PwdInfo>();

                MessageBagBM msgBag = new MessageBagBM(0x71, this.SN, this.Password);

                CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    if (timeout)
                    {
                        // On timeout, any parts already gathered are dropped and device is
                        // returned with its password list unchanged.
                        resultAction(YKTResultCode.Timeout, device);
                    }
                    else if (msgRnd.Head.MsgID == 0x1071)
                    {
                        // Each 0x1071 part adds its passwords; the closing 0x1072 (a count)
                        // answers.
                        pwdList.AddRange(msgRnd.MessageData[0] as List<PwdInfo>);
                    }
                    else
                    {
                        // Any reply that is neither a timeout nor a 0x1071 part lands here and
                        // finishes the read.
                        if (pwdList.Count > 0)
                        {
                            // The list is cleared only when the device gave passwords, so they
                            // fully replace the local passwords.
                            device.PasswordList.Clear();

                            foreach (PwdInfo item in pwdList)
                            {
                                PasswordInfo pwd = new PasswordInfo();
                                // Authority becomes the int Authorize value and the numeric
                                // password becomes its decimal string, so 123456 gives "123456".
                                pwd.Authorize = (int)item.Authority;
                                pwd.Password = item.Password.ToString();
                                device.PasswordList.Add(pwd);
                            }
                        }
                        else
                        {
                            // No password from the device leaves an existing list as it is. Only a
                            // device with no passwords at all gets one entry for all four doors,
                            // with an empty password.
                            if (device.PasswordList.Count < 1)
                            {
                                PasswordInfo pwd2 = new PasswordInfo();
                                // The four door flags are OR-ed together, so this single entry
                                // grants Door1 to Door4 at once. Password is not set here.
                                pwd2.Authorize = (int)(OpenDoorAuthorize.Door1 | OpenDoorAuthorize.Door2 | OpenDoorAuthorize.Door3 | OpenDoorAuthorize.Door4);
                                device.PasswordList.Add(pwd2);
                            }
                        }

                        // Any code that counts as OK is reported as OK; other codes pass
                        // through unchanged.
                        resultAction(YKTResultCodeHelper.IsOK(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode)) ? YKTResultCode.OK : ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), device);
                    }

                }, 12 * 1000, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, device);
            }
        }

        /// <summary>
        /// Writes the device's passwords. Each PasswordInfo becomes a PwdInfoBM, with Authorize
        /// cast to byte and Password parsed as uint, kept in the order of PasswordList. Command
        /// 0x70 is then sent and waited on before command 0x73 carries the list.
        /// </summary>
        public override void Msg0xBL804052Handler(BHCommDevice devObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                List<PwdInfoBM> pwdInfo = new List<PwdInfoBM>();
                devObj.PasswordList.ForEach(delegate(PasswordInfo c)
                {
                    // uint.Parse throws on a null, empty or non-numeric password or on one above
                    // 4294967295. The exception leaves this method before anything is sent, and
                    // resultAction is not called. An Authorize above 255 keeps only its low byte.
                    pwdInfo.Add(new PwdInfoBM()
                    {
                        Authority = (byte)c.Authorize,
                        Password = uint.Parse(c.Password)
                    });
                });

                MessageBagBM msgFind = new MessageBagBM(0x70, this.SN, this.Password);

                MessageBagBM msgBag = new MessageBagBM(0x73, this.SN, this.Password);
                msgBag.MessageData.Add(pwdInfo);

                //先找到该设备的密码，然后再设置该设备的密码
                MessageBagBM retMsg = CmdHandler.SendMessageBagWait(msgFind, 5000, true);
                // SendMessageBagWait waits on the calling thread for up to 5000 ms. A null result
                // is treated below as a timeout.
                if (retMsg != null && retMsg.Head.IsSucceeded)
                {
                    // The write is sent only after the query succeeded. Its own callback checks
                    // the timeout flag before reading the reply head.
                    CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                    {
                        if (!timeout)
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                        else
                            resultAction(YKTResultCode.Timeout);
                    }
                        , TimeOutMillSec, null);
                }
                else
                {
                    // A failed query ends the call with that query's converted result code, or
                    // with Timeout when no reply came. In that case the password list is not sent.
                    resultAction(retMsg == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(retMsg.Head.ResultCode));
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Does the same conversion as Msg0xBL804052Handler, but into PwdInfo items, and sends them
        /// directly with command 0x74 with no preceding query. The same uint.Parse and byte-cast
        /// rules apply, so a bad password throws before anything is sent.
        /// </summary>
        public override void Msg0xBL804054Handler(BHCommDevice devObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                List<PwdInfo> pwdInfo = new List<PwdInfo>();
                devObj.PasswordList.ForEach(delegate(PasswordInfo c)
                {
                    pwdInfo.Add(new PwdInfo()
                    {
                        Authority = (byte)c.Authorize,
                        Password = uint.Parse(c.Password)
                    });
                });

                MessageBagBM msgBag = new MessageBagBM(0x74, this.SN, this.Password);
                msgBag.MessageData.Add(pwdInfo);

                CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }
                    , TimeOutMillSec, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 远程开门
        /// </summary>
        public override void Msg0xBL804055Handler(DoorAction doorAction, List<byte> doorState, BHCommDevice devObj, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Zero means no command was chosen. Any DoorAction not listed below leaves it at
                // zero and ends in InvalidCmd.
                int cmdNo = 0;
                // Maps each supported action to its command number; for example, DoorAction.Lock
                // selects 0x42.
                switch (doorAction)
                {
                    case DoorAction.OpenDoor:
                        {
                            cmdNo = 0x3E;
                        }
                        break;
                    case DoorAction.NormallyOpen:
                        {
                            cmdNo = 0x40;
                        }
                        break;
                    case DoorAction.CloseDoor:
                        {
                            cmdNo = 0x41;
                        }
                        break;
                    case DoorAction.Lock:
                        {
                            cmdNo = 0x42;
                        }
                        break;
                    case DoorAction.Unlock:
                        {
                            cmdNo = 0x43;
                        }
                        break;
                }

                if (cmdNo != 0)
                {
                    MessageBagBM msgBag = new MessageBagBM(cmdNo, this.SN, this.Password);
                    // doorState is added as one item, the whole list rather than byte by byte, and
                    // is the only payload. Its meaning per door is left to the caller.
                    msgBag.MessageData.Add(doorState);

                    CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                    {
                        if (!timeout)
                        {
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                        }
                        else
                        {
                            resultAction(YKTResultCode.Timeout);
                        }
                    }
                        , TimeOutMillSec, null);
                }
                else
                {
                    resultAction(YKTResultCode.InvalidCmd);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Reads the authorization capacity with command 0x78. A timeout gives Timeout and a null
        /// reply gives OperatorFaild, and both pass null as the data.
        /// </summary>
        public override void Msg0xBL804056Handler(Action<YKTResultCode, AuthorizeCapacityInfo> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgBag = new MessageBagBM(0x78, this.SN, this.Password);

                CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    if (!timeout)
                    {
                        if (msgRnd != null)
                        {
                            // Only the first reply item is used. If there is none or it is not
                            // AuthorizeCapacityInfo, the result is null and the result code
                            // is still passed on.
                            AuthorizeCapacityInfo resultData = msgRnd.MessageData.Count > 0 ? msgRnd.MessageData[0] as AuthorizeCapacityInfo : null;
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), resultData);
                        }
                        else
                        {
                            resultAction(YKTResultCode.OperatorFaild, null);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, null);
                    }
                }
                    , TimeOutMillSec, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// Sends command 0x79 with the chosen AreaType and reports only the converted result code.
        /// A timeout is reported as Timeout.
        /// </summary>
        public override void Msg0xBL804057Handler(AreaType areaType, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagBM msgBag = new MessageBagBM(0x79, this.SN, this.Password);
                msgBag.MessageData.Add(areaType);

                CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }
                    , TimeOutMillSec, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Reads the authorization records for one AreaType with command 0x7A. The reply arrives in
        /// several messages, so authorizeListBM, authorizeList and index are captured by the
        /// callback and persist across them. resultAction runs only once the last message has
        /// arrived.
        /// </summary>
        public override void Msg0xBL804058Handler(AreaType areaType, Action<YKTResultCode, List<AuthorizeCardInfo>> resultAction)
        {
            if (IsConnect)
            {
                List<AuthorizeCardInfo> authorizeList = new List<AuthorizeCardInfo>();
                List<AuthorizeCardInfoBM> authorizeListBM = new List<AuthorizeCardInfoBM>();

                MessageBagBM msgBag = new MessageBagBM(0x7A, this.SN, this.Password);
                msgBag.MessageData.Add(areaType);

                // index is the number of records in authorizeListBM already copied into
                // authorizeList. It starts at zero and only grows.
                int index = 0;

                CmdHandler.SendMessageBag(msgBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    if (!timeout)
                    {
                        if (msgRnd != null)
                        {
                            // A reply holding exactly 255 items is treated as a partial batch: its
                            // cards (after its count) are kept and nothing is passed on yet. Any other
                            // count takes this batch's cards (the closing 0x107B holds only the count)
                            // and then converts everything collected so far.
                            if (msgRnd.MessageData.Count == 255)
                            {
                                // The cast throws InvalidCastException if item 1 is another type.
                                // A null item 1 passes the cast but makes AddRange throw
                                // ArgumentNullException.
                                authorizeListBM.AddRange((List<AuthorizeCardInfoBM>)msgRnd.MessageData[1]);
                            }
                            else
                            {
                                if (msgRnd.MessageData.Count > 1)
                                    authorizeListBM.AddRange((List<AuthorizeCardInfoBM>)msgRnd.MessageData[1]);

                                // Each record not yet converted is copied into the platform's
                                // authorization type, field by field.
                                for (int item = index; item < authorizeListBM.Count; ++item)
                                {
                                    // If earlier calls left index at 3 and authorizeListBM now
                                    // holds 5 records, only records 3 and 4 are copied here, and
                                    // index ends at 5.
                                    AuthorizeCardInfo authorizeInfo = authorizeListBM[item].Copy();

                                    authorizeList.Add(authorizeInfo);

                                    // index counts the records already converted (so a later reply,
                                    // such as the closing 0x107B, adds none twice); this break is
                                    // never reached inside the loop.
                                    if (index < authorizeListBM.Count)
                                    {
                                        index++;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }

                            // This loop covers all of authorizeList on every reply, including
                            // records stripped earlier. A non-negative stripped value is below
                            // 10000, so its prefix works out to 0 and it stays as it is; for
                            // example, 125 gives (125 - 125) / 10000 = 0.
                            for (int i = 0; i < authorizeList.Count; i++)
                            {
                                // Authorize packs a prefix in the ten-thousands and above; this
                                // strips it by subtracting prefix * 10000. Example: 30125 gives
                                // prefix (30125 - 125) / 10000 = 3, leaving 125. The modulo uses
                                // 1000, not 10000, but integer division by 10000 makes the prefix
                                // come out the same.
                                int nDvrNo = ((int)authorizeList[i].Authorize - (int)authorizeList[i].Authorize % 1000) / 10000;
                                authorizeList[i].Authorize = (OpenDoorAuthorize)((int)authorizeList[i].Authorize - nDvrNo * 10000);
                            }
                            // Passed on once, at the closing 0x107B (no follow message), with every batch's cards.
                            if (!msgRnd.HasFollowMsg)
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), authorizeList);
                        }
                        else
                        {
                            // A null reply ends the read with OperatorFaild and a null list,
                            // dropping any batches already collected.
                            resultAction(YKTResultCode.OperatorFaild, null);
                        }
                    }
                    else
                    {
                        // A timeout likewise passes null rather than the partial list gathered so
                        // far.
                        resultAction(YKTResultCode.Timeout, null);
                    }
                }
                    , TimeOutMillSec, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }
    }
}

/*
 * Reads and writes per-door settings on a controller. Each handler builds one or more MessageBagBM
 * commands stamped with the handler's SN and Password, puts the door's Tag first as a one-byte
 * port, and sends them through CmdHandler. Every handler checks IsConnect first; when it is false,
 * resultAction gets DeviceOffline and nothing is sent. Most setters send a single command
 * asynchronously and pass the converted device result code to their callback. Two handlers instead
 * send four commands in a row with blocking waits, one writing the settings and one reading them
 * back, and the card-group read gathers several replies before it answers.
 */
using Selnetix.Config;
using Selnetix.Mellatro.Struct;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.BM.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.YKT;
using Selnetix.YKT.Comm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Devices
{
    public partial class BH804ServerHandler : BaseDeviceServerHandler
    {
        #region  读取一扇门的注册卡访问控制方式 等索引为49
        /// <summary>
        /// Reads the door's multi-card groups with command 93, whose payload is only the port byte.
        /// The callback can run several times for one request, and the whole exchange uses a fixed
        /// 12000 ms timeout instead of TimeOutMillSec.
        /// </summary>
        public virtual void Msg0xBL804038Handler(BHCommDoor doorObj, System.Action<YKTResultCode, BHCommDoor> resultAction)
        {
            if (this.IsConnect)
            {
                var msg = new MessageBagBM(93, this.SN, this.Password);
                msg.MessageData.Add((byte)doorObj.Tag);
                // The list is declared outside the callback, so the lambda captures it and it
                // grows across successive replies. It is assigned to doorObj only once the final
                // group has arrived, so a partial read never replaces the door's existing list.
                List<BLMutilCardOpenDoorInfo> bLMutilCardOpenDoorInfos = new List<BLMutilCardOpenDoorInfo>();

                this.CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    // When timeout is true, the gathered groups are discarded:
                    // MutilCardOpenDoorInfoList on doorObj keeps its old value and no
                    // RemoveCallback is made in this branch.
                    if (timeout == false)
                    {
                        // When the reply has no data, resultAction is called with ParamsError,
                        // so the caller is still told about an empty answer.
                        if (msgRnd.MessageData.Count > 0)
                        {
                            // Each 0x105D reply holds one group at index 1, a dictionary from group
                            // number to card info; the groups gather over the replies.
                            var findcards = (msgRnd.MessageData[1] as Dictionary<int, FC8800.Struct.MutilCardOpenDoorInfoBM>);
                            foreach (var item in findcards)
                            {
                                // Each dictionary entry becomes one BLMutilCardOpenDoorInfo. The
                                // key becomes GroupNum, the Mode enum is stored as an int, and
                                // every card number is converted to uint.
                                var temp = new BLMutilCardOpenDoorInfo();
                                temp.GroupNum = item.Key;
                                temp.Mode = (int)item.Value.Mode;
                                temp.CardNoList = item.Value.CardNoList.ConvertAll(c => (uint)c);
                                bLMutilCardOpenDoorInfos.Add(temp);
                            }
                            // The door is answered once group 10, the last of the ten groups the
                            // write sends, has come; the read is over then, so its request no
                            // longer waits (0x105D has no closing reply) and the next 0x5D gets its own replies.
                            if (!findcards.ContainsKey(10))
                            {
                                // Returning here leaves the callback registered and resultAction
                                // uncalled, so the same lambda runs again on the next reply and
                                // keeps appending to the list.
                                return;
                            }
                            // The callback is removed before the caller is notified, so no later
                            // reply can append to the list after the result has been reported.
                            comm.RemoveCallback(msgRst);
                            doorObj.MutilCardOpenDoorInfoList = bLMutilCardOpenDoorInfos;

                            // Only the result code of the reply that carried group 10 is reported.
                            // Codes from the earlier replies are not checked.
                            resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), doorObj);
                            return;
                        }
                        // An empty reply also ends the exchange, so the callback is removed here
                        // too before the error is reported.
                        comm.RemoveCallback(msgRst);
                        resultAction.Invoke(YKTResultCode.ParamsError, doorObj);
                        return;
                    }
                    else
                    {
                        // A timeout is reported as the converted 无应答 code, while a real reply
                        // passes on the device's own result code.
                        resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答), doorObj);
                    }
                }, 12000);
            }
            else
            {
                // doorObj is passed back unchanged, so the caller must check the code before
                // trusting its card-group list.
                resultAction.Invoke(YKTResultCode.DeviceOffline, doorObj);
            }
        }
        #endregion

        #region  设置访问控制器某扇门的超时，继电器类型和全卡出门等索引为51
        /// <summary>
        /// Writes four settings groups in a fixed order: commands 77, 80, 85 and 90. Each call
        /// blocks for up to 5000 ms, so a fully silent device holds the calling thread for about 20
        /// seconds before resultAction runs on that same thread.
        /// </summary>
        public virtual void Msg0xBL804039Handler(BHCommDoor doorObj, System.Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            if (this.IsConnect)
            {
                Dictionary<int, YKTResultCode> dic = new Dictionary<int, YKTResultCode>();

                // TimeoutSecond is narrowed to ushort, so in the default unchecked context only
                // the low 16 bits are sent. For example, 70000 becomes 4464.
                var info01 = new FC8800.Struct.OpenDoorTimeoutInfo();
                info01.Port = (byte)doorObj.Tag;
                info01.Status = doorObj.UseOpenDoorTimeout;
                info01.TimeoutSecond = (ushort)doorObj.TimeoutSecond;
                info01.RelayOutput = (FC8800.Struct.RelayOutputTypeV2)doorObj.RelayOutputTypeV2;

                // AutoRegisterOrder is narrowed to a byte, so only values 0 to 255 reach the
                // device unchanged.
                var info02 = new FC8800.Struct.AllCardOpenDoorInfo();
                info02.Port = (byte)doorObj.Tag;
                info02.UseAllCardOpenDoor = doorObj.UseFullCardDoor;
                info02.UseAutoRegister = doorObj.UseAutoRegister;
                info02.AutoRegisterOrder = (byte)doorObj.UseAutoRegisterOrder;

                //消防联动开门间隔 校验方式
                var msg = new MessageBagBM(77, this.SN, this.Password);
                // Command 77's payload is, in order, the port, the bool, then the CheckMode enum.
                // The read handler takes the same two values back from positions 1 and 2 of
                // command 76's reply.
                msg.MessageData.Add((byte)doorObj.Tag);
                msg.MessageData.Add(doorObj.UseRepeatCardInterval);
                msg.MessageData.Add((FC8800.Struct.CheckMode)doorObj.CheckMode);

                //胁迫码使用 胁迫报警再入 报警方式
                var msg2 = new MessageBagBM(80, this.SN, this.Password);
                // Command 80 carries the port, the enable flag, the duress password and the alarm
                // mode, in that order. The read side finds the same values at positions 1 to 3 of
                // command 81's reply.
                msg2.MessageData.Add((byte)doorObj.Tag);
                msg2.MessageData.Add(doorObj.UseDuressAlarmPassword);
                msg2.MessageData.Add(doorObj.DuressPasswrod);
                msg2.MessageData.Add((FC8800.Struct.AlarmMode)doorObj.DuressAlarmMode);

                //超时 继电器类型
                var msg3 = new MessageBagBM(85, this.SN, this.Password);
                msg3.MessageData.Add(info01);

                //全卡 自动再入 反潜回
                var msg4 = new MessageBagBM(90, this.SN, this.Password);
                msg4.MessageData.Add(info02);

                // Each command code starts as ParamsError, so a send that returns null (no reply
                // within 5000 ms) shows up as ParamsError for that code in the dictionary.
                dic.Add(77, YKTResultCode.ParamsError);
                dic.Add(80, YKTResultCode.ParamsError);
                dic.Add(85, YKTResultCode.ParamsError);
                dic.Add(90, YKTResultCode.ParamsError);

                // Each send waits for its own reply before the next starts. A failed or silent
                // command does not stop the later ones, so the settings can end up partly written.
                var result = this.CmdHandler.SendMessageBagWait(msg, 5000,true);
                var result2 = this.CmdHandler.SendMessageBagWait(msg2, 5000, true);
                var result3 = this.CmdHandler.SendMessageBagWait(msg3, 5000, true);
                var result4 = this.CmdHandler.SendMessageBagWait(msg4, 5000, true);

                if (result != null)
                {
                    dic[77] = ResultCodeConverter.ToYKTResultCode(result.Head.ResultCode);
                }
                if (result2 != null)
                {
                    dic[80] = ResultCodeConverter.ToYKTResultCode(result2.Head.ResultCode);
                }
                if (result3 != null)
                {
                    dic[85] = ResultCodeConverter.ToYKTResultCode(result3.Head.ResultCode);
                }
                if (result4 != null)
                {
                    dic[90] = ResultCodeConverter.ToYKTResultCode(result4.Head.ResultCode);
                }

                // The outer code is OK whenever the device was connected, even if every send
                // failed. The caller has to inspect the dictionary entry for each command code to
                // learn what was actually applied.
                resultAction.Invoke(YKTResultCode.OK, dic);

            }
            else
            {
                // The dictionary argument is null on this path, so callers must check the code
                // before indexing it.
                resultAction.Invoke(YKTResultCode.DeviceOffline, null);
            }
        }
        #endregion

        #region  获取访问控制器某扇门的超时，继电器类型和全卡出门等索引为52
        /// <summary>
        /// Reads back the settings written by Msg0xBL804039Handler. Each read code sits next to its
        /// write code (76/77, 81/80, 84/85, 91/90), and each request carries only the port byte.
        /// Replies are copied straight into doorObj's properties, so a partly successful read still
        /// leaves some fields updated.
        /// </summary>
        public virtual void Msg0xBL804040Handler(BHCommDoor doorObj, System.Action<YKTResultCode, BHCommDoor> resultAction)
        {
            // Every sub-command starts as ParamsError and is overwritten only when its reply
            // arrives with enough fields, so a missing or short reply keeps the whole read marked
            // as failed.
            Dictionary<int, YKTResultCode> dic = new Dictionary<int, YKTResultCode>();
            dic.Add(76, YKTResultCode.ParamsError);
            dic.Add(81, YKTResultCode.ParamsError);
            dic.Add(84, YKTResultCode.ParamsError);
            dic.Add(91, YKTResultCode.ParamsError);
            // The result dictionary is prepared before the connection check, but the offline path
            // never uses it.
            if (this.IsConnect)
            {
                //消防联动开门间隔 校验方式
                var msg = new MessageBagBM(76, this.SN, this.Password);
                msg.MessageData.Add((byte)doorObj.Tag);

                //胁迫码使用 胁迫报警再入 报警方式
                var msg2 = new MessageBagBM(81, this.SN, this.Password);
                msg2.MessageData.Add((byte)doorObj.Tag);

                //超时 继电器类型
                var msg3 = new MessageBagBM(84, this.SN, this.Password);
                msg3.MessageData.Add((byte)doorObj.Tag);

                //全卡 自动再入 反潜回
                var msg4 = new MessageBagBM(91, this.SN, this.Password);
                msg4.MessageData.Add((byte)doorObj.Tag);

                var result = this.CmdHandler.SendMessageBagWait(msg, 5000,true);
                var result2 = this.CmdHandler.SendMessageBagWait(msg2, 5000, true);
                var result3 = this.CmdHandler.SendMessageBagWait(msg3, 5000, true);
                var result4 = this.CmdHandler.SendMessageBagWait(msg4, 5000, true);

                if (result != null)
                {
                    // The count test guards the reads of indexes 1 and 2. A reply with two or
                    // fewer items is ignored, and its entry keeps ParamsError.
                    if (result.MessageData.Count > 2)
                    {
                        var d = result;
                        // These are unboxing casts, so they throw InvalidCastException unless the
                        // stored object is exactly a boxed bool or int. A boxed byte, for example,
                        // will not unbox to int.
                        doorObj.UseRepeatCardInterval = (bool)d.MessageData[1];
                        doorObj.CheckMode = (int)d.MessageData[2];
                        dic[76] = ResultCodeConverter.ToYKTResultCode(result.Head.ResultCode);
                    }

                }
                if (result2 != null)
                {
                    // Indexes 1 to 3 are read, so at least four items are required.
                    if (result2.MessageData.Count > 3)
                    {
                        var d = result2;
                        doorObj.UseDuressAlarmPassword = (bool)d.MessageData[1];
                        // The password unboxes as uint, the same type the setter sends in command
                        // 80.
                        doorObj.DuressPasswrod = (uint)d.MessageData[2];
                        doorObj.DuressAlarmMode = (int)d.MessageData[3];
                        dic[81] = ResultCodeConverter.ToYKTResultCode(result2.Head.ResultCode);
                    }
                }
                if (result3 != null)
                {
                    if (result3.MessageData.Count > 0)
                    {
                        var d = result3;
                        // The `as` cast yields null if item 0 is not an OpenDoorTimeoutInfo, and
                        // the next line then dereferences it.
                        var d2 = d.MessageData[0] as FC8800.Struct.OpenDoorTimeoutInfo;
                        doorObj.UseOpenDoorTimeout = d2.Status;
                        // The ushort from the device widens to uint without loss, matching the
                        // narrowing done on write.
                        doorObj.TimeoutSecond = (uint)d2.TimeoutSecond;
                        doorObj.RelayOutputTypeV2 = (int)d2.RelayOutput;
                        dic[84] = ResultCodeConverter.ToYKTResultCode(result3.Head.ResultCode);
                    }

                }
                if (result4 != null)
                {
                    if (result4.MessageData.Count > 0)
                    {
                        var d = result4;
                        // The reply for command 91 carries the same AllCardOpenDoorInfo structure
                        // that command 90 writes.
                        var d2 = d.MessageData[0] as FC8800.Struct.AllCardOpenDoorInfo;
                        doorObj.UseFullCardDoor = d2.UseAllCardOpenDoor;
                        doorObj.UseAutoRegister = d2.UseAutoRegister;
                        doorObj.UseAutoRegisterOrder = (int)d2.AutoRegisterOrder;
                        dic[91] = ResultCodeConverter.ToYKTResultCode(result4.Head.ResultCode);
                    }

                }
                // The caller gets Success only when none of the four sub-results is an error;
                // otherwise ParamsError is reported even if some fields were already filled into
                // doorObj.
                if (dic.Values.Count(c => YKTResultCodeHelper.IsError(c)) == 0)
                {
                    resultAction.Invoke(YKTResultCode.OK, doorObj);
                }
                else
                {
                    // Even when a reply arrived and held a device error code, the caller sees
                    // ParamsError rather than that code. The individual codes in the dictionary
                    // are never passed out.
                    resultAction.Invoke(YKTResultCode.ParamsError, doorObj);
                }
                
            }
            else
            {
                // No commands are sent, and doorObj keeps whatever values it already had.
                resultAction.Invoke(YKTResultCode.DeviceOffline, doorObj);
            }
        }
        #endregion

        #region  设置访问控制器某扇门的消防联动开门间隔控制器 校验方式索引为53
        /// <summary>
        /// Sends the same command 77 payload as the first step of Msg0xBL804039Handler, but
        /// asynchronously, using this.TimeOutMillSec for its timeout. The callback forwards the
        /// converted header result code without reading any reply data.
        /// </summary>
        public virtual void Msg0xBL804041Handler(BHCommDoor doorObj, System.Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                //消防联动开门间隔 校验方式
                var msg = new MessageBagBM(77, this.SN, this.Password);
                msg.MessageData.Add((byte)doorObj.Tag);
                msg.MessageData.Add(doorObj.UseRepeatCardInterval);
                msg.MessageData.Add((FC8800.Struct.CheckMode)doorObj.CheckMode);

                this.CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, this.TimeOutMillSec);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region  设置访问控制器某扇门的胁迫码使用 胁迫报警再入 报警方式索引为54
        /// <summary>
        /// Standalone asynchronous form of command 80: the port, the duress enable flag, the
        /// password and the alarm mode.
        /// </summary>
        public virtual void Msg0xBL804042Handler(BHCommDoor doorObj, System.Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                //胁迫码使用 胁迫报警再入 报警方式
                var msg = new MessageBagBM(80, this.SN, this.Password);
                msg.MessageData.Add((byte)doorObj.Tag);
                msg.MessageData.Add(doorObj.UseDuressAlarmPassword);
                msg.MessageData.Add(doorObj.DuressPasswrod);
                msg.MessageData.Add((FC8800.Struct.AlarmMode)doorObj.DuressAlarmMode);

                this.CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, this.TimeOutMillSec);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region  设置访问控制器某扇门的超时，继电器类型索引为55
        /// <summary>
        /// Standalone asynchronous form of command 85. The timeout seconds are narrowed to ushort
        /// exactly as in the combined writer.
        /// </summary>
        public virtual void Msg0xBL804043Handler(BHCommDoor doorObj, System.Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                //超时 继电器类型
                var info = new FC8800.Struct.OpenDoorTimeoutInfo();
                info.Port = (byte)doorObj.Tag;
                info.Status = doorObj.UseOpenDoorTimeout;
                info.TimeoutSecond = (ushort)doorObj.TimeoutSecond;
                info.RelayOutput = (FC8800.Struct.RelayOutputTypeV2)doorObj.RelayOutputTypeV2;

                var msg = new MessageBagBM(85, this.SN, this.Password);
                msg.MessageData.Add(info); ;
                this.CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, this.TimeOutMillSec);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region  设置访问控制器某扇门的全卡出门，自动再入，反潜回索引为56
        /// <summary>
        /// Standalone asynchronous form of command 90. The auto-register order is narrowed to a
        /// byte as in the combined writer.
        /// </summary>
        public virtual void Msg0xBL804044Handler(BHCommDoor doorObj, System.Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                //全卡 自动再入 反潜回
                var info = new FC8800.Struct.AllCardOpenDoorInfo();
                info.Port = (byte)doorObj.Tag;
                info.UseAllCardOpenDoor = doorObj.UseFullCardDoor;
                info.UseAutoRegister = doorObj.UseAutoRegister;
                info.AutoRegisterOrder = (byte)doorObj.UseAutoRegisterOrder;

                var msg = new MessageBagBM(90, this.SN, this.Password);
                msg.MessageData.Add(info); ;
                this.CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, this.TimeOutMillSec);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region  向某扇门的开门器发机电指令很短指令序号为58
        /// <summary>
        /// Sends command 100 with the port and doorObj.ManagerPassword. Only the converted result
        /// code comes back to the caller.
        /// </summary>
        public virtual void Msg0xBL804045Handler(BHCommDoor doorObj, System.Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                var msg = new MessageBagBM(100, this.SN, this.Password);
                msg.MessageData.Add((byte)doorObj.Tag);
                msg.MessageData.Add(doorObj.ManagerPassword);

                this.CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, this.TimeOutMillSec);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region  设置首卡常开模式索引为59
        /// <summary>
        /// Sends command 102. The two int properties are cast to the FirstCardMode1 and
        /// FirstCardMode2 enums, so an int with no matching member is still sent as its raw value.
        /// </summary>
        public virtual void Msg0xBL804046Handler(BHCommDoor doorObj, System.Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                var msg = new MessageBagBM(102, this.SN, this.Password);
                msg.MessageData.Add((byte)doorObj.Tag);
                msg.MessageData.Add((FC8800.Struct.FirstCardMode1)doorObj.FirstCardMode1);
                msg.MessageData.Add((FC8800.Struct.FirstCardMode2)doorObj.FirstCardMode2);

                this.CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, this.TimeOutMillSec);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region  设置刷卡模式索引为60
        /// <summary>
        /// Sends command 104 with the port, then the BrushCardMode and FQHCheck values cast to
        /// their enums, in that order.
        /// </summary>
        public virtual void Msg0xBL804047Handler(BHCommDoor doorObj, System.Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                var msg = new MessageBagBM(104, this.SN, this.Password);
                msg.MessageData.Add((byte)doorObj.Tag);
                msg.MessageData.Add((FC8800.Struct.BrushCardMode)doorObj.BrushCardMode);
                msg.MessageData.Add((FC8800.Struct.FQHCheck)doorObj.FQHCheck);

                this.CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, this.TimeOutMillSec);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

        #region  设置某扇门的开门有效模式索引为61
        /// <summary>
        /// Sends command 138 with the port, the OpenDoorValidMode enum and the two card-count
        /// values BrushCardCountToA and BrushCardCountToB. They are added in this order and with
        /// whatever types those properties have.
        /// </summary>
        public virtual void Msg0xBL804048Handler(BHCommDoor doorObj, System.Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                var msg = new MessageBagBM(138, this.SN, this.Password);
                msg.MessageData.Add((byte)doorObj.Tag);
                msg.MessageData.Add((FC8800.Struct.OpenDoorValidMode)doorObj.OpenDoorValidMode);
                msg.MessageData.Add(doorObj.BrushCardCountToA);
                msg.MessageData.Add(doorObj.BrushCardCountToB);

                this.CmdHandler.SendMessageBag(msg, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                }, this.TimeOutMillSec);
            }
            else
            {
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
        #endregion

    }
}

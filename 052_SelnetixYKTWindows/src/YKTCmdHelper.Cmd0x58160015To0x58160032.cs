/*
 * Wraps door, elevator, record and holiday commands as static methods of the YKTCmdHelper partial
 * class, each sending one request through the shared Excute helper and turning its reply into a
 * typed callback. Each method formats a log line from its arguments, then calls Excute with that
 * line, a message ID, a reply handler and the payload objects. The message ID is a fixed constant,
 * except in the parameter upload and download methods, where the caller supplies it. In every
 * handler a null reply becomes MsgError with null, zero or MinValue data. Otherwise the head's
 * result code is passed on with the first one or two MessageData items cast to the expected type.
 * Paged reads also pass the head's HasFollowMsg flag so the caller can see whether further replies
 * follow.
 */
using System;
using System.Collections.Generic;
using Selnetix.Config;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.Mellatro.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.FC8800.Protocol;
using Selnetix.HCC;
using Selnetix.U20C.Struct;

namespace Selnetix.YKT.Windows
{
    public static partial class YKTCmdHelper
    {
        #region 报警模式

        /// <summary>
        /// 设置匪警报警模式 （数统/管理系统 -> 设备）
        /// </summary>
        /// <param name="device">连接设备对象</param>
        /// <param name="banditAlarmType">匪警报警类型</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160015(MJNetDevice device, BanditAlarmType banditAlarmType, Action<YKTResultCode> resultAction)
        {
            // Name and ObjectType are read before anything is sent, so a null device throws here
            // and the callback is never invoked; the same holds for every method below that
            // formats a log from the device or door.
            string sendLog = string.Format("设置匪警报警模式  名称：{0}，型号：{1}，模式：{2}",
                device.Name, device.ObjectType, banditAlarmType);
            
            // A null reply is reported as MsgError, like the other methods here.
            Excute(sendLog,
                0x05816015,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        // Only the head's result code is reported; any MessageData carried by the
                        // reply is ignored for this command.
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                device, banditAlarmType);
        }
        #endregion
        #region 设备与门上传以及下载

        /// <summary>
        /// 上传门参数（ 标准门控制设备 -> 管理系统 -> 期数云 ）
        /// </summary>
        /// <param name="device">连接设备对象</param>
        /// <param name="doorObj">门对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160016(int msgID, MJNetDevice device, BHCommDoor doorObj, Action<YKTResultCode, object> resultAction)
        {
            // The door's name, not the device's, goes into the log, so both doorObj and device
            // must be non-null before the call.
            string sendLog = string.Format("上传门参数  门：{0}，型号：{1}",
                doorObj.Name, device.ObjectType);

            // The message ID comes from the caller instead of a constant, so the same handler
            // serves whichever ID the caller picks; the payload is the device followed by the
            // door.
            Excute(sendLog,
                msgID,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        // A reply that has a result code but no data still reaches the callback,
                        // with null as the second argument.
                        if (resultMsg.MessageData.Count > 0)
                        {
                            // The `as` cast yields null instead of throwing when the first item is
                            // not a Dictionary<int, YKTResultCode>, so the callback must cope with
                            // null even on a non-empty reply; the dictionary is then handed over
                            // through the callback's object parameter.
                            Dictionary<int, YKTResultCode> msgIDList = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                            resultAction(resultMsg.Head.ResultCode, msgIDList);
                        }
                        else
                        {
                            resultAction(resultMsg.Head.ResultCode, null);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError, null);
                    }
                },
                device, doorObj);
        }

        /// <summary>
        /// 上传梯控参数（ 管理系统 -> 期数云 ）
        /// </summary>
        /// <param name="msgID">需要设置的 CmdSendMessageID</param>
        /// <param name="device">梯控对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160016(int msgID, CU5816A device, Action<YKTResultCode> resultAction)
        {
            // Overload of the door upload above, chosen by passing a CU5816A and no door; only the
            // device's ObjectType appears in the log.
            string sendLog = string.Format("上传梯控参数  型号：{0}", device.ObjectType);

            // The payload is the elevator device alone, and the caller's msgID is used unchanged.
            Excute(sendLog,
                msgID,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                device);
        }

        /// <summary>
        /// 下载梯控参数 （ 标准门控制设备 -> 管理系统 -> 期数云 ）
        /// </summary>
        /// <param name="msgID">需要设置的 CmdSendMessageID</param>
        /// <param name="device">梯控对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160017(int msgID, CU5816A device, Action<YKTResultCode, CU5816A> resultAction)
        {
            string sendLog = string.Format("下载梯控参数  型号：{0}",
                device.ObjectType);

            Excute(sendLog,
                msgID,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        // An empty reply gives the head's code with a null device rather than an
                        // error code, so the caller must check both values.
                        if (resultMsg.MessageData.Count > 0)
                        {
                            // The callback gets whatever CU5816A the reply carries in its first
                            // item, or null if that item is of another type.
                            CU5816A devData = resultMsg.MessageData[0] as CU5816A;
                            resultAction(resultMsg.Head.ResultCode, devData);
                        }
                        else
                        {
                            resultAction(resultMsg.Head.ResultCode, null);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError, null);
                    }
                },
                device);
        }

        /// <summary>
        /// 上传设备参数（ 标准门控制设备 -> 管理系统 -> 期数云 ）
        /// </summary>
        /// <param name="msgID">需要设置的 CmdSendMessageID</param>
        /// <param name="device">连接设备对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160018(int msgID, MJNetDevice device, Action<YKTResultCode> resultAction)
        {
            // Device name and type are logged; the caller's msgID is sent as given.
            string sendLog = string.Format("上传设备参数  设备：{0}，型号：{1}",
                device.Name, device.ObjectType);

            // Only the device object is sent and only the result code comes back; no device data
            // is read from the reply.
            Excute(sendLog,
                msgID,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                device);
        }

        /// <summary>
        /// 下载设备参数（ 标准门控制设备 -> 管理系统 -> 期数云 ）
        /// </summary>
        /// <param name="msgID">需要设置的 CmdSendMessageID</param>
        /// <param name="device">连接设备对象</param>
        /// <param name="doorObj">门对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160019(int msgID, CU5816A device, BHCommDoor doorObj, Action<YKTResultCode, CU5816A> resultAction)
        {
            // Here the device is a CU5816A, so its own Name and ObjectType are logged even though
            // a door is also passed.
            string sendLog = string.Format("下载设备参数  设备：{0}，型号：{1}",
                device.Name, device.ObjectType);

            // The payload is the device followed by the door, yet the reply is read only for a
            // device object, never for the door.
            Excute(sendLog,
                msgID,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            // The same `as` rule applies: a first item of another type reaches the
                            // callback as null alongside the head's result code.
                            CU5816A devData = resultMsg.MessageData[0] as CU5816A;
                            resultAction(resultMsg.Head.ResultCode, devData);
                        }
                        else
                        {
                            resultAction(resultMsg.Head.ResultCode, null);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError, null);
                    }
                },
                device, doorObj);
        }
        #endregion

        #region 门动作

        /// <summary>
        /// （数统/管理系统 -> 设备）
        /// </summary>
        /// <param name="device">连接设备对象</param>
        /// <param name="buffer">数据缓冲</param>
        /// <param name="doorAction">门动作</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x5816001A(CU5816A device, List<byte> buffer, DoorAction doorAction, Action<YKTResultCode> resultAction)
        {
            // LanguageManager.GetString turns the door action into display text for the log only;
            // the raw doorAction value is what goes into the payload.
            string sendLog = string.Format("设备：{0}，型号：{1}，执行 {2} 动作",
                device.Name, device.ObjectType, LanguageManager.GetString(doorAction));

            // The payload order is device, then the raw byte buffer, then the action, after the
            // handler.
            Excute(sendLog,
                0x05816032,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                device, buffer, doorAction);
        }
        #endregion

        #region IP设置

        /// <summary>
        /// 设置TCP参数
        /// ( 管理系统 -> 标准门控制设备 )
        /// </summary>
        /// <param name="devIP">需要设置的设备IP</param>
        /// <param name="ipInfo">ip地址对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x5816001B(string devIP, IPInfo ipInfo, Action<YKTResultCode> resultAction)
        {
            // No device object is involved; the IP string serves both as the log text and as the
            // first payload item.
            string sendLog = string.Format("设置Tcp参数  IP：{0} ",
                devIP);

            // The IPInfo object follows the IP in the payload; only the result code comes back.
            Excute(sendLog,
                0x0581603A,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                devIP, ipInfo);
        }

        /// <summary>
        /// 设置门控密码
        /// </summary>
        /// <param name="devIP">需要设置的设备IP</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x5816001C(string devIP, string newPwd, Action<YKTResultCode> resultAction)
        {
            // Only the IP is written to the log; newPwd goes out solely as the second payload
            // item.
            string sendLog = string.Format("设置通讯密码  IP：{0} ",
                devIP);

            // The reply is reduced to its result code; nothing from MessageData is read.
            Excute(sendLog,
                0x0581603B,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                devIP, newPwd);
        }


        /// <summary>
        /// 读取TCP参数
        /// </summary>
        /// <param name="devIP">需要设置的设备IP</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x5816001C(string devIP, Action<YKTResultCode, IPInfo> resultAction)
        {
            // Shares its name with the password setter above but takes only an IP and a callback
            // that receives IPInfo, so overload resolution tells them apart by argument count and
            // types.
            string sendLog = string.Format("读取Tcp参数  IP：{0} ",
              devIP );

            Excute(sendLog,
                0x0581603C,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        // Empty data reports the head code with null; otherwise the first item is
                        // cast with `as`, which also gives null when it is not an IPInfo.
                        if (resultMsg.MessageData.Count == 0)
                        {
                            resultAction(resultMsg.Head.ResultCode, null);
                        }
                        else
                        {
                            resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as IPInfo);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError, null);
                    }
                },
                devIP);
        }
        #endregion

        #region 设备时间

        /// <summary>
        /// 读取设备时间
        /// </summary>
        /// <param name="device">连接设备对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x5816001E(MJNetDevice device, Action<YKTResultCode, DateTime> resultAction)
        {
            // Logs device name and type, but only device.IP is sent in the request.
            string sendLog = string.Format("读取设备时间  设备：{0}，型号：{1}",
                device.Name, device.ObjectType);

            Excute(sendLog,
                0x0581603D,
                (cmdResult) =>
                {
                    // Null and empty replies fall into one branch, so the callback cannot tell a
                    // missing reply from one without data; both give MsgError and
                    // DateTime.MinValue.
                    if (cmdResult != null && cmdResult.MessageData.Count > 0)
                    {
                        // Unboxing with (DateTime) throws InvalidCastException if the first item
                        // is not a boxed DateTime, unlike the `as` casts elsewhere here; such an
                        // exception would surface inside the handler, not as a result code.
                        resultAction(cmdResult.Head.ResultCode, (DateTime)cmdResult.MessageData[0]);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError, DateTime.MinValue);
                    }
                },
                device.IP);
        }

        /// <summary>
        /// 写入设备时间 
        /// </summary>
        /// <param name="device">连接设备对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x5816001F(MJNetDevice device, Action<YKTResultCode> resultAction)
        {
            string sendLog = string.Format("写入设备时间  设备：{0}，型号：{1}",
                device.Name, device.ObjectType);

            // Only the IP is passed as payload; this method supplies no time value of its own.
            Excute(sendLog,
                0x0581603E,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                device.IP);
        }
        #endregion

        #region 实时监控

        /// <summary>
        /// Sends the whole set of IP strings in one request and expects a per-key result map
        /// alongside the head's result code.
        /// </summary>
        public static void Cmd0x58160020(HashSet<string> ipList, Action<YKTResultCode, Dictionary<string, YKTResultCode>> resultAction)
        {
            // string.Format with no placeholders simply returns the fixed text.
            string sendLog = string.Format("开启实时监控");

            Excute(sendLog,
                0x0581603F,
                (resultMsg) =>
                {
                    // A null reply and an empty one are treated alike, giving MsgError and a null
                    // map.
                    if (resultMsg != null && resultMsg.MessageData.Count > 0)
                    {
                        // The `as` cast gives null when the first item is not a Dictionary<string,
                        // YKTResultCode>, even though the head's code is passed on.
                        resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as Dictionary<string, YKTResultCode>);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError, null);
                    }
                },
                ipList);
        }
        #endregion

        #region 刷卡记录

        /// <summary>
        /// 读取记录指针信息
        /// </summary>
        /// <param name="device">连接设备对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160021(MJNetDevice device, Action<YKTResultCode, List<RecordHandleInfo>> resultAction)
        {
            // Device name and type are logged; only device.IP goes out as the payload.
            string sendLog = string.Format("读取记录指针信息  设备：{0}，型号：{1}",
                device.Name, device.ObjectType);

            Excute(sendLog,
                0x05816040,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            // The first item is cast with `as` to a list of RecordHandleInfo, so a
                            // wrong type reaches the callback as null with the head's code.
                            resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as List<RecordHandleInfo>);
                        }
                        else
                        {
                            resultAction(resultMsg.Head.ResultCode, null);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError, null);
                    }
                },
                device.IP);
        }

        /// <summary>
        /// BH804 清空所有的记录
        /// </summary>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160022(string devIP, Action<YKTResultCode> resultAction)
        {
            // The log text is a fixed literal and the only payload is the IP string.
            Excute("BH804 清空所有记录",
                0x05816041,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                devIP);
        }

        /// <summary>
        /// BH804 清空指定模块的记录
        /// </summary>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160023(string devIP, Action<YKTResultCode> resultAction)
        {
            // Same shape as the clear-all call above, differing only in message ID and log text.
            Excute("BH804 清空指定模块记录",
                0x05816042,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                devIP);
        }

        /// <summary>
        /// BH804 更新记录指针信息(模块)
        /// </summary>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160024(string devIP, RecordModuleType moduleType, RecordHandleInfoV2 handleInfo,
            Action<YKTResultCode> resultAction)
        {
            // The module type and the handle info follow the IP in the payload, in that order;
            // only the result code comes back.
            Excute("BH804 更新记录指针信息",
                0x05816043,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                devIP, moduleType, handleInfo);
        }

        /// <summary>
        /// BH804 更新记录尾号信息(模块)
        /// </summary>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160025(string devIP, RecordModuleType moduleType, 
            Action<YKTResultCode> resultAction)
        {
            // The payload is the IP and the module type; no handle info is sent with this one.
            Excute("BH804 更新记录尾号信息",
                0x05816044,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                devIP, moduleType );
        }
        #endregion

        #region 读取记录

        /// <summary>
        /// 读取记录
        /// </summary>
        /// <param name="device">连接设备对象</param>
        /// <param name="moduleType">记录模块类型</param>
        /// <param name="order">记录序号</param>
        /// <param name="count">记录数量</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160026(MJNetDevice device, RecordModuleType moduleType, int order, int count,
          Action<YKTResultCode, List<BaseRecordHandle>, bool> resultAction)
        {
            string sendLog = string.Format("读取记录  设备：{0}，型号：{1}",
                device.Name, device.ObjectType);

            // order and count go out unchanged after the IP and module type; nothing here checks
            // them, so zero or negative values are sent as given.
            Excute(sendLog,
                0x05816045,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            // HasFollowMsg is handed to the caller as the third argument so it can
                            // see whether further record replies are due.
                            resultAction(resultMsg.Head.ResultCode,
                                resultMsg.MessageData[0] as List<BaseRecordHandle>,
                                resultMsg.Head.HasFollowMsg);
                        }
                        else
                        {
                            // An empty reply still forwards the follow flag from the head, so a
                            // caller can keep waiting even when this batch carried no records.
                            resultAction(resultMsg.Head.ResultCode, null, resultMsg.Head.HasFollowMsg);
                        }
                    }
                    else
                    {
                        // A null reply reports false for the follow flag, so a caller looping on
                        // that flag stops.
                        resultAction(YKTResultCode.MsgError, null, false);
                    }
                },
                device.IP, moduleType, order, count);
        }
        #endregion

        #region 语音播报开关

        /// <summary>
        /// BH804 读取节假日的容量信息
        /// </summary>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160027(string devIP, Action<YKTResultCode, ushort, ushort> resultAction)
        {
            Excute("BH804 读取节假日容量信息",
                0x05816046,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        // Two items are required because both index 0 and index 1 are read; a
                        // reply with zero or one item reports the head code with 0 and 0.
                        if (resultMsg.MessageData.Count > 1)
                        {
                            // Unboxing with (ushort) needs each item to be exactly a boxed ushort;
                            // a boxed int or any other type throws InvalidCastException instead of
                            // converting.
                            ushort maxCount = (ushort)resultMsg.MessageData[0];
                            ushort useCount = (ushort)resultMsg.MessageData[1];
                            resultAction(resultMsg.Head.ResultCode, maxCount, useCount);
                        }
                        else
                        {
                            resultAction(resultMsg.Head.ResultCode, 0, 0);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError, 0, 0);
                    }
                },
                devIP);
        }

        /// <summary>
        /// 读取BH804所有节假日
        /// </summary>
        /// <param name="devIP">连接设备IP</param>
        public static void Cmd0x58160028(string devIP,
            Action<YKTResultCode,
            List<HolidayInfo>, bool> resultAction)
        {
            // Only the IP is sent; the holidays come back in pages marked by the follow flag.
            Excute("BH804 读取所有节假日",
                0x05816047,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            // The list is cast with `as`, so a first item of another type arrives
                            // as null while HasFollowMsg is still forwarded.
                            resultAction(resultMsg.Head.ResultCode,
                                resultMsg.MessageData[0] as List<HolidayInfo>,
                                resultMsg.Head.HasFollowMsg);
                        }
                        else
                        {
                            resultAction(resultMsg.Head.ResultCode, null, resultMsg.Head.HasFollowMsg);
                        }
                    }
                    else
                    {
                        // With no reply the follow flag is false, ending any paging loop the
                        // caller runs on it.
                        resultAction(YKTResultCode.MsgError, null, false);
                    }
                },
                devIP);
        }

        /// <summary>
        /// 清空所有节假日
        /// </summary>
        /// <param name="device">连接设备对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160029(MJNetDevice device,
            Action<YKTResultCode> resultAction)
        {
            string sendLog = string.Format("清空所有节假日  设备：{0}，型号：{1}",
               device.Name, device.ObjectType);

            // Only device.IP is sent and only the result code is reported back.
            Excute(sendLog,
                0x05816048,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                device.IP);
        }

        /// <summary>
        /// 读取语音播报播报开关
        /// </summary>
        /// <param name="device">连接设备对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x5816002A(MJNetDevice device,
            Action<YKTResultCode,
            SpeechSoundSwitchInfo> resultAction)
        {
            string sendLog = string.Format("清空所有节假日  设备：{0}，型号：{1}",
               device.Name, device.ObjectType);

            Excute(sendLog,
                0x05816049,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            // The first item is cast with `as` to SpeechSoundSwitchInfo, giving
                            // null on a type mismatch alongside the head's code.
                            resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as SpeechSoundSwitchInfo);
                        }
                        else
                        {
                            resultAction(resultMsg.Head.ResultCode, null);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError, null);
                    }
                },
                device.IP);
        }

        /// <summary>
        /// 上传语音播报开关
        /// </summary>
        /// <param name="device">连接设备对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x5816002B(MJNetDevice device, 
            SpeechSoundSwitchInfo info,
            Action<YKTResultCode> resultAction)
        {
            string sendLog = string.Format("上传语音播报开关  设备：{0}，型号：{1}",
               device.Name, device.ObjectType);

            Excute("BH804 上传语音播报开关",
                0x0581600A,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                device.IP, info);
        }


        /// <summary>
        /// 初始化设备
        /// </summary>
        /// <param name="device">连接设备对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160030(MJNetDevice device, Action<YKTResultCode> resultAction)
        {
            string sendLog = string.Format("初始化设备  设备：{0}，型号：{1}",
                device.Name, device.ObjectType);

            // Only device.IP is sent, and the outcome is reported solely through the result code.
            Excute(sendLog,
                0x0581604F,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError);
                    }
                },
                device.IP);
        }
        #endregion

        #region 一次性获取所有门参数和设备相关参数

        /// <summary>
        /// 获取设备以及门的所有参数
        /// ( 管理系统 -> 标准门控制设备 )
        /// </summary>
        /// <param name="devObj">设备对象</param>
        /// <param name="doorList">门列表</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160031(CU5816A devObj, List<BHCommDoor> doorList, Action<YKTResultCode, CU5816A, List<BHCommDoor>> resultAction)
        {
            string sendLog = string.Format("获取设备以及门的所有参数  设备：{0}，型号：{1}",
            devObj.Name, devObj.ObjectType);

            // This call alone passes 12000 between the handler and the payload; the payload is the
            // device object followed by the door list.
            Excute(sendLog,
                0x05816050,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        // Both the device and the door list are read, so a reply with fewer than
                        // two items is reported as MsgError with both outputs null instead of
                        // passing the head's result code on.
                        if (resultMsg.MessageData.Count > 1)
                        {
                            // Each item is cast with `as` on its own, so one can be null while the
                            // other is set; the callback must check both.
                            CU5816A device = resultMsg.MessageData[0] as CU5816A;
                            List<BHCommDoor> doors = resultMsg.MessageData[1] as List<BHCommDoor>;
                            resultAction(resultMsg.Head.ResultCode, device, doors);
                        }
                        else
                        {
                            resultAction(YKTResultCode.MsgError, null, null);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError, null, null);
                    }
                },
                12000,
                devObj,doorList);
        }

        /// <summary>
        /// 获取门的所有参数
        /// ( 管理系统 -> 标准门控制设备 )
        /// </summary>
        /// <param name="device">连接设备对象</param>
        /// <param name="doorObj">门对象</param>
        /// <param name="resultAction">结果回调</param>
        public static void Cmd0x58160032(MJNetDevice device, BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            string sendLog = string.Format("获取门的所有参数  设备：{0}，型号：{1}",
            device.Name, device.ObjectType);

            Excute(sendLog,
                0x05816051,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        // An empty reply is reported as MsgError with a null door rather than with
                        // the head's code, matching the full-parameter read above.
                        if (resultMsg.MessageData.Count > 0)
                        {
                            // The returned door is whatever BHCommDoor the reply's first item
                            // holds, or null if that item is of another type.
                            BHCommDoor door = resultMsg.MessageData[0] as BHCommDoor;
                            resultAction(resultMsg.Head.ResultCode, door);
                        }
                        else
                        {
                            resultAction(YKTResultCode.MsgError, null);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.MsgError, null);
                    }
                },
                device.IP,
                doorObj);
        }
        #endregion
    }
}

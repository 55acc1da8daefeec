/*
 * Wraps DK402 and FC8800 device commands for callers that work through callbacks. Each method
 * builds a description string, then calls Excute with that text, a numeric command code, a reply
 * handler and the command's arguments in a fixed order. The handler turns the reply's
 * Head.ResultCode and positional MessageData list into typed arguments for resultAction, so
 * results arrive only through the callback and never as a return value. MessageData items are read
 * by index and cast, so the item order in the reply must match the indexes used here. The DK402
 * holiday add and delete methods send a list one item at a time through
 * CommFunction.AsynForeachList and stop at the first failed reply.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.CustomControl;
using Selnetix.FC8800.Struct;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 一卡通命令封装辅助类
    /// </summary>
    public static partial class YKTCmdHelper
    {
        #region DK402
        /// <summary>
        /// 3.2.0.E DK402 时间校正
        /// </summary>
        /// <param name="sysInfo">DK402系统信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x402000E(DK402SysInfo sysInfo, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            // Only a non-null sysInfo is sent. It goes to Excute as the single command argument
            // after the handler.
            if (sysInfo != null)
            {
                // Captured by the reply handler. It stays null when the reply carries no data, so
                // the callback then gets the result code with a null DK402SysInfo.
                DK402SysInfo resultSysInfo = null;
                // The reply message for command code 0x40224 is handed to this lambda, which
                // forwards the head result code together with whatever system info came back.
                Excute("DK402 时间校正", 0x40224, (resultMsg) =>
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // `as` gives null instead of throwing when the first data item is some
                        // other type. The callback still runs with the result code.
                        resultSysInfo = resultMsg.MessageData[0] as DK402SysInfo;
                    }
                    resultAction(resultMsg.Head.ResultCode, resultSysInfo);
                }, sysInfo);
            }
        }

        /// <summary>
        /// 3.2.0.F DK402 初始化设备
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x402000F(Device device, Action<YKTResultCode> resultAction)
        {
            // device.Name and device.ObjectType are read before anything is sent, so device must
            // not be null here. The same holds for every FC8800 method below that formats its
            // description this way.
            string cmdDesc = string.Format("初始化设备  设备：{0}，型号：{1}",
                device.Name, device.ObjectType);
            Excute(cmdDesc, 0x402FF, (resultMsg) =>
            {
                // A null reply is reported as YKTResultCode.Unkown instead of dereferencing Head.
                // This is the only handler here that checks the reply itself for null.
                if (resultMsg != null)
                    resultAction(resultMsg.Head.ResultCode);
                else
                    resultAction(YKTResultCode.Unkown);
            }, device);
        }

        /// <summary>
        /// 3.2.0.10 DK402 添加节假日
        /// </summary>
        /// <param name="infoList">节假日信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x4020010(List<DK402CommInfo> infoList, Action<YKTResultCode> resultAction)
        {
            // A null or empty list sends nothing and reports OK straight away through the else
            // branch, so callers cannot tell "nothing to add" from "all added".
            if (infoList != null && infoList.Count > 0)
            {
                // The first lambda sends one item and moves on only by calling nextAction after a
                // success, so items go out one at a time in list order. The second lambda reports
                // OK.
                CommFunction.AsynForeachList(infoList, (infoItem, nextAction) =>
                {
                    Excute("DK402 添加节假日", 0x4021C, (resultMsg) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                        {
                            // Puts a 20 ms gap between consecutive successful sends. It blocks
                            // whichever thread runs this reply handler.
                            Thread.Sleep(20);
                            nextAction();
                        }
                        else
                        {
                            // After a failure nextAction is not called, so the remaining items are
                            // never sent. For example, with three holidays where the second is
                            // rejected, the first is added, the second's error code is reported
                            // and the third is never sent.
                            resultAction(resultMsg.Head.ResultCode);
                        }
                    }, infoItem);
                }, () =>
                {
                    resultAction(YKTResultCode.OK);
                });
            }
            else
            {
                resultAction(YKTResultCode.OK);
            }
        }

        /// <summary>
        /// 3.2.0.11 DK402 删除节假日
        /// </summary>
        /// <param name="infoList">节假日信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x4020011(List<DK402CommInfo> infoList, Action<YKTResultCode> resultAction)
        {
            // Same empty-list rule as the add command: a null or empty list sends nothing and
            // reports OK.
            if (infoList != null && infoList.Count > 0)
            {
                // Items are deleted in list order, one per command 0x4021D. Each new send waits
                // for the previous reply.
                CommFunction.AsynForeachList(infoList, (infoItem, nextAction) =>
                {
                    Excute("DK402 删除节假日", 0x4021D, (resultMsg) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                        {
                            // Same 20 ms blocking pause between successful deletions as in the add
                            // command.
                            Thread.Sleep(20);
                            nextAction();
                        }
                        else
                        {
                            // The first rejected deletion ends the walk and its code is reported.
                            // Items earlier in the list have already been deleted on the device.
                            resultAction(resultMsg.Head.ResultCode);
                        }
                    }, infoItem);
                }, () =>
                {
                    resultAction(YKTResultCode.OK);
                });
            }
            else
            {
                resultAction(YKTResultCode.OK);
            }
        }


        /// <summary>
        /// 3.2.0.12 DK402 设置周假日
        /// </summary>
        /// <param name="info">节假日信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x4020012(DK402CommInfo info, Action<YKTResultCode> resultAction)
        {
            // A null info is rejected locally with ParamsError and never reaches Excute. A
            // non-null one is sent as a single command with no list walking.
            if (info != null)
            {
                Excute("DK402 设置周假日", 0x4021F, resultMsg =>
                {
                    // The head result code is forwarded as is. No reply data is read.
                    resultAction(resultMsg.Head.ResultCode);
                }, info);
            }
            else
            {
                resultAction(YKTResultCode.ParamsError);
            }
        }
        #endregion


        #region FC8800
        /// <summary>
        /// 3.1.0.1 FC8800 读取设备所有参数
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040001(MJNetDevice device, Action<YKTResultCode,
            AllFunctionInfo, bool, bool, bool, bool, bool, bool, bool,
            Dictionary<int, List<TimeIntervalInfoV2>>, List<HolidayInfo>>
            resultAction)
        {
            // Builds the description shown for this command. device must be non-null for Name and
            // ObjectType.
            string cmdDesc = string.Format("读取设备所有参数  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            Excute(cmdDesc, 0x804001, resultMsg =>
            {
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    // The reply must carry at least ten items: index 0 is AllFunctionInfo, 1 to 7
                    // are boxed booleans in the order of the callback's flag parameters, 8 is the
                    // time-interval dictionary and 9 is the holiday list.
                    if (resultMsg.MessageData.Count > 9)
                    {
                        AllFunctionInfo allFunction = resultMsg.MessageData[0] as AllFunctionInfo;
                        // The flags use direct unboxing casts, unlike the `as` casts at 0, 8 and
                        // 9. A null or non-bool item at these positions throws instead of becoming
                        // false.
                        bool is485 = (bool)resultMsg.MessageData[1];
                        bool isSurvey = (bool)resultMsg.MessageData[2];
                        bool isCardExpire = (bool)resultMsg.MessageData[3];
                        bool isMonitor = (bool)resultMsg.MessageData[4];
                        bool blacklistAlarm = (bool)resultMsg.MessageData[5];
                        bool mainBoardBuzzer = (bool)resultMsg.MessageData[6];
                        bool isBatteryProtection = (bool)resultMsg.MessageData[7];
                        // The int key groups the time-interval lists. Its meaning comes from
                        // whatever filled the reply, not from this method.
                        Dictionary<int, List<TimeIntervalInfoV2>> timeDic = resultMsg.MessageData[8] as Dictionary<int, List<TimeIntervalInfoV2>>;
                        List<HolidayInfo> holdList = resultMsg.MessageData[9] as List<HolidayInfo>;
                        resultAction(resultMsg.Head.ResultCode, allFunction, is485, isSurvey, isCardExpire,
                            isMonitor, blacklistAlarm, mainBoardBuzzer, isBatteryProtection, timeDic, holdList);
                    }
                }
                else
                {
                    // The failure path fills every value with a default (null objects and false
                    // for all seven flags), so callers must check the result code before trusting
                    // the flags.
                    resultAction(resultMsg.Head.ResultCode, null, false, false, false, false, false, false, false, null, null);
                }
            }, device);
        }

        /// <summary>
        /// 3.1.0.2 FC8800 获取设备运行信息
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040002(MJNetDevice device, Action<YKTResultCode, RunInfo> resultAction)
        {
            // Unlike most FC8800 methods here, a null device is tolerated for the description,
            // which then stays empty. The null device is still passed on to Excute.
            string cmdDesc = string.Empty;
            if (device != null)
            {
                cmdDesc = string.Format("获取设备运行信息  名称：{0}，型号：{1}", device.Name, device.ObjectType);
            }
            // Reads the device's run state (command 0x804002). The reply's first item is expected
            // to be a RunInfo.
            Excute(cmdDesc, 0x804002, resultMsg =>
            {
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // `as` gives null if the first item is not a RunInfo, and the callback
                        // then receives the OK code with a null object.
                        RunInfo runInfo = resultMsg.MessageData[0] as RunInfo;
                        resultAction(resultMsg.Head.ResultCode, runInfo);
                    }
                }
                else
                {
                    // On failure the callback gets the error code and a null RunInfo.
                    resultAction(resultMsg.Head.ResultCode, null);
                }
            }, device);
        }

        /// <summary>
        /// 3.1.0.3 FC8800 上传设备的所有参数
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040003(MJNetDevice device, Action<YKTResultCode, AllFunctionInfo> resultAction)
        {
            // device must be non-null for the description. The reply's first item is expected to
            // be an AllFunctionInfo.
            string cmdDesc = string.Format("读取设备所有参数  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            // Command 0x804003. Only the first data item is used, and it is passed on as an
            // AllFunctionInfo.
            Excute(cmdDesc, 0x804003, resultMsg =>
            {
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        AllFunctionInfo allFunction = resultMsg.MessageData[0] as AllFunctionInfo;
                        resultAction(resultMsg.Head.ResultCode, allFunction);
                    }
                }
                else
                {
                    resultAction(resultMsg.Head.ResultCode, null);
                }
            }, device);
        }

        /// <summary>
        /// 3.1.0.4 FC8800 上传设备功能参数
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="m_SaveRecordMode">保存记录方式</param>
        /// <param name="m_FQHMode">防潮湿模式</param>
        /// <param name="readCardIntervalSec">读卡间隔，范围[4,60]秒</param>
        /// <param name="readCardValidata">%合法性条件设置</param>
        /// <param name="mainBoardBuzzer">开启主板蜂鸣器</param>
        /// <param name="isCardExpire">刷卡后，如果卡已过有效期，则一律以卡过期方式出门</param>
        /// <param name="isMonitor">是否启用对讲功能</param>
        /// <param name="blacklistAlarm">黑名单报警</param>
        /// <param name="isSurvey">是否启用人体红外对射器</param>
        /// <param name="is485">通讯方式：true：TCP、false：485</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040004(MJNetDevice device, SaveRecordMode m_SaveRecordMode,
            FQHMode m_FQHMode, ushort readCardIntervalSec, ReadCardDataValidataMode readCardValidata,
            bool mainBoardBuzzer, bool isCardExpire, bool isMonitor, bool blacklistAlarm, bool isSurvey, bool is485,
            Action<Dictionary<int, YKTResultCode>> resultAction)
        {
            // The ten settings after device are handed to Excute in this exact order. Keep it when
            // adding or reordering parameters, because the arguments are positional.
            string cmdDesc = string.Format("上传设备功能参数  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            Excute(cmdDesc, 0x804004, resultMsg =>
            {
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // One YKTResultCode per int key, as filled in by the reply producer. The
                        // whole dictionary is passed through unchanged.
                        Dictionary<int, YKTResultCode> resultDic = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                        resultAction(resultDic);
                    }
                }
                else
                {
                    // On failure the callback gets null instead of a dictionary, so callers must
                    // null-check before reading per-key codes.
                    resultAction(null);
                }
            }, device, m_SaveRecordMode, m_FQHMode, readCardIntervalSec, readCardValidata, mainBoardBuzzer, isCardExpire,
                isMonitor, blacklistAlarm, isSurvey, is485);
        }

        /// <summary>
        /// BH 下载门禁机配置信息
        /// </summary>
        /// <param name="commDev">设备信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040004(BHCommDevice commDev, Action<Dictionary<int, YKTResultCode>, BHCommDevice> resultAction)
        {
            // This overload is chosen by the BHCommDevice parameter type and sends command
            // 0x804053 rather than 0x804004.
            string cmdDesc = string.Format("下载设备功能参数  名称：{0}，型号：{1}",
                commDev.Name, commDev.ObjectType);
            Excute(cmdDesc, 0x804053, resultMsg =>
            {
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        Dictionary<int, YKTResultCode> resultDic = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                        // The second item is optional. With only one item, or one of another type,
                        // bhComm is null while resultDic is still delivered.
                        BHCommDevice bhComm = resultMsg.MessageData.Count > 1 ? resultMsg.MessageData[1] as BHCommDevice : null;
                        resultAction(resultDic, bhComm);
                    }
                }
                else
                {
                    // Failure delivers null for both the per-key results and the returned device.
                    resultAction(null, null);
                }
            }, commDev);
        }

        /// <summary>
        /// 3.1.0.5 FC8800 上传报警参数
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="fireType">消防火灾模式</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040005(MJNetDevice device, FireFightingAlarmType fireType,
            SmogAlarmType somgType, BanditAlarmType bangitType, Action<Dictionary<int, YKTResultCode>> resultAction)
        {
            // The three alarm settings follow device in Excute's argument list in the order fire,
            // smog, bandit.
            string cmdDesc = string.Format("上传报警参数  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            Excute(cmdDesc, 0x804005, resultMsg =>
            {
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // Per-key result codes, delivered only when the head code is OK. Otherwise
                        // null is delivered.
                        Dictionary<int, YKTResultCode> resultDic = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                        resultAction(resultDic);
                    }
                }
                else
                {
                    resultAction(null);
                }
            }, device, fireType, somgType, bangitType);
        }

        /// <summary>
        /// 3.1.0.6 FC8800 设置开门时间段
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="timeDic">Key：时间段组，Value：时间段信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040006(MJNetDevice device,
            Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> timeDic,
            Action<Dictionary<TimeIntervalGroup, YKTResultCode>> resultAction)
        {
            // timeDic is passed to Excute unchanged, keyed by TimeIntervalGroup.
            string cmdDesc = string.Format("上传开门时段  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            Excute(cmdDesc, 0x804006, resultMsg =>
            {
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // The result dictionary is keyed by TimeIntervalGroup, which lets callers
                        // see a result code for each group.
                        Dictionary<TimeIntervalGroup, YKTResultCode> resultDic =
                            resultMsg.MessageData[0] as Dictionary<TimeIntervalGroup, YKTResultCode>;
                        resultAction(resultDic);
                    }
                }
                else
                {
                    // A failed head code reports null rather than an empty dictionary.
                    resultAction(null);
                }
            }, device, timeDic);
        }

        /// <summary>
        /// 3.1.0.7 FC8800 添加节假日
        /// </summary>
        /// <param name="ip">设备IP</param>
        /// <param name="holidayList">节假日信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040007(string ip, List<HolidayInfo> holidayList, Action<YKTResultCode> resultAction)
        {
            // Addressed by IP string instead of a device object, so the description is fixed text
            // without a device name. Only the head result code comes back.
            Excute("添加节假日", 0x804007, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, ip, holidayList);
        }

        /// <summary>
        /// 3.1.0.8 FC8800 删除节假日
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="holidayList">节假日信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040008(MJNetDevice device, List<HolidayInfo> holidayList, Action<YKTResultCode> resultAction)
        {
            string cmdDesc = string.Format("删除节假日  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            // Sends the device object and holiday list together as one command (0x804008) rather
            // than one command per item as in the DK402 path.
            Excute(cmdDesc, 0x804008, resultMsg =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, holidayList);
        }

        /// <summary>
        /// 3.1.0.9 FC8800 上传设备的其它参数
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="keyboardInfo">键盘信息</param>
        /// <param name="interlockInfo">门互锁信息</param>
        /// <param name="perCountInfo">全局上限人数设置信息</param>
        /// <param name="mainInfo">防盗主机信息</param>
        /// <param name="soundInfo">定时播报信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040009(MJNetDevice device, KeyboardInfo keyboardInfo, InterlockingInfo interlockInfo,
            PersonnelCountInfo perCountInfo, MainEngineInfo mainInfo, ReadCardSoundInfo soundInfo,
            Action<Dictionary<int, YKTResultCode>> resultAction)
        {
            string cmdDesc = string.Format("上传设备的其它参数  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            // The head result code is not checked here. The dictionary is delivered whenever the
            // reply carries data, whatever the overall outcome.
            Excute(cmdDesc, 0x804009, resultMsg =>
            {
                if (resultMsg.MessageData.Count > 0)
                {
                    // Per-key codes for the keyboard, interlock, personnel-count, main-engine and
                    // sound settings sent together in this one command.
                    Dictionary<int, YKTResultCode> resultDic = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                    resultAction(resultDic);
                }
            }, device, keyboardInfo, interlockInfo, perCountInfo, mainInfo, soundInfo);
        }

        /// <summary>
        /// FC8800 触发报警
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x804000A(MJNetDevice device, DeviceAlarmType deviceAlarmType, Action<YKTResultCode> resultAction)
        {
            // Formats the description, then sends device followed by deviceAlarmType to command
            // 0x80400B.
            string cmdDesc = string.Format("触发报警  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            Excute(cmdDesc, 0x80400B, resultMsg =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, deviceAlarmType);
        }

        /// <summary>
        /// FC8800 解除报警
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x804000B(MJNetDevice device, DeviceAlarmType deviceAlarmType, Action<YKTResultCode> resultAction)
        {
            // LanguageManager.GetString puts the localized name of the alarm type into the
            // description.
            string cmdDesc = string.Format("解除报警  名称：{0}，型号：{1}，报警类型：{2}",
                device.Name, device.ObjectType, LanguageManager.GetString(deviceAlarmType));
            Excute(cmdDesc, 0x80400C, resultMsg =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, deviceAlarmType);
        }


        /// <summary>
        /// FC8800 解除报警
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x804000B(MJNetDevice device, AlarmType alarmType, Action<YKTResultCode> resultAction)
        {
            // This overload is chosen by the AlarmType parameter and uses command 0x80404A.
            string cmdDesc = string.Format("解除报警  名称：{0}，型号：{1}，报警类型：{2}",
                device.Name, device.ObjectType, LanguageManager.GetString(alarmType));
            // Unlike the other overloads, the arguments are device.IP, a constant byte 255 and the
            // alarm type, not the device object.
            Excute(cmdDesc, 0x80404A, resultMsg =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device.IP, (byte)255, alarmType);
        }

        /// <summary>
        /// 3.1.0.13 FC8800 下载开门时间段
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x804000D(MJNetDevice device,
            Action<YKTResultCode, Dictionary<int, List<TimeIntervalInfoV2>>> resultAction)
        {
            string cmdDesc = string.Format("下载开门时段  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            // Reads the device's opening time intervals. The reply's first item is expected to be
            // the int-keyed interval dictionary.
            Excute(cmdDesc, 0x80400D, resultMsg =>
            {
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // `as` yields null for an item of another type, so an OK code can arrive
                        // with a null dictionary.
                        Dictionary<int, List<TimeIntervalInfoV2>> timeDic = resultMsg.MessageData[0] as Dictionary<int, List<TimeIntervalInfoV2>>;
                        resultAction(resultMsg.Head.ResultCode, timeDic);
                    }
                }
                else
                {
                    // On failure the callback gets the error code and a null dictionary.
                    resultAction(resultMsg.Head.ResultCode, null);
                }
            }, device);
        }

        /// <summary>
        /// 3.1.0.14 FC8800 设置键盘参数
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="keyboardInfo">键盘信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x804000E(MJNetDevice device, KeyboardInfo keyboardInfo, Action<YKTResultCode> resultAction)
        {
            string cmdDesc = string.Format("设置键盘参数  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            // Sends only keyboardInfo after device. It is the single-setting counterpart of the
            // keyboard part of Cmd0x8040009.
            Excute(cmdDesc, 0x80400E, resultMsg =>
            {
                // Forwards the raw head result code. Reply data is ignored for this and the
                // following single-setting commands.
                resultAction(resultMsg.Head.ResultCode);
            }, device, keyboardInfo);
        }

        /// <summary>
        /// 3.1.0.15 FC8800 设置门互锁参数
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="interlockingInfo">门互锁信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x804000F(MJNetDevice device, InterlockingInfo interlockingInfo, Action<YKTResultCode> resultAction)
        {
            string cmdDesc = string.Format("设置门互锁  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            // Sends interlockingInfo alone after device. Success or failure is known only from the
            // forwarded result code.
            Excute(cmdDesc, 0x80400F, resultMsg =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, interlockingInfo);
        }

        /// <summary>
        /// 3.1.0.16 FC8800 设置全局上限人数
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="personnelCountInfo">全局上限人数设置信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040010(MJNetDevice device, PersonnelCountInfo personnelCountInfo, Action<YKTResultCode> resultAction)
        {
            string cmdDesc = string.Format("设置全局上限人数  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            // Sends personnelCountInfo after device. The reply contributes only its head result
            // code.
            Excute(cmdDesc, 0x804010, resultMsg =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, personnelCountInfo);
        }

        /// <summary>
        /// 3.1.0.17 FC8800 防盗主机控制上传
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="mainEngineInfo">防盗主机信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040011(MJNetDevice device, MainEngineInfo mainEngineInfo, Action<YKTResultCode> resultAction)
        {
            string cmdDesc = string.Format("设置防盗主机参数  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            // Sends mainEngineInfo after device and reports the head result code unchanged.
            Excute(cmdDesc, 0x804011, resultMsg =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, mainEngineInfo);
        }

        /// <summary>
        /// 3.1.0.18 FC8800 定时读卡播报语音消息控制上传
        /// </summary>
        /// <param name="device">设备信息</param>
        /// <param name="readCardSoundInfo">定时播报信息</param>
        /// <param name="resultAction">执行结果事件处理</param>
        public static void Cmd0x8040012(MJNetDevice device, ReadCardSoundInfo readCardSoundInfo, Action<YKTResultCode> resultAction)
        {
            string cmdDesc = string.Format("定时读卡播报语音消息  名称：{0}，型号：{1}",
                device.Name, device.ObjectType);
            // Sends readCardSoundInfo after device, following the same description, send and
            // forward pattern as the other setters in this region.
            Excute(cmdDesc, 0x804012, resultMsg =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, readCardSoundInfo);
        }
        #endregion
    }
}

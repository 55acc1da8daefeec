/*
 * Wraps individual controller commands as static helpers: each one formats a Chinese description
 * naming the command and the target device or door, then calls Excute with that text, a numeric
 * command code, a lambda for the reply and the command's arguments. The lambda turns the reply
 * message into a YKTResultCode, plus any typed payload taken by position from MessageData, and
 * passes them to the caller's resultAction. The 0x8040xxx wrappers check whether the reply itself
 * is null and report YKTResultCode.Timeout in that case. The 0x5816xxxx wrappers instead branch on
 * YKTResultCodeHelper.IsOK of the reply's result code. The code handed to Excute is not always the
 * one in the method name, so the literal passed to Excute is the one to check.
 */
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using IPCameraSDK;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Text;

namespace Selnetix.YKT.Windows
{
    public static partial class YKTCmdHelper
    {
        /// <summary>
        /// 上传组合验证开门
        /// </summary>
        public static void Cmd0x804002C(MJNetDevice device, BHCommDoor doorObj, Action<YKTResultCode> resultAction)
        {
            // The description names the door and the device model only; the door itself is also
            // passed to Excute after the device.
            string soureData = string.Format("上传组合验证开门  门：{0}，型号：{1}", doorObj.Name, device.ObjectType);
            // Command 0x80404D is sent here, not 0x804002C; the lambda only forwards the reply's
            // result code.
            Excute(soureData, 0x80404D, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    // A null reply becomes Timeout, so resultAction is called exactly once on both
                    // branches.
                    resultAction(YKTResultCode.Timeout);
                }
            }, device, doorObj);
        }

        /// <summary>
        /// 下载组合验证开门
        /// </summary>
        public static void Cmd0x804002D(MJNetDevice device, BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            string soureData = string.Format("下载组合验证开门  门：{0}，型号：{1}", doorObj.Name, device.ObjectType);
            Excute(soureData, 0x80404E, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // The downloaded door is expected at MessageData[0]; an empty list still
                    // reports the device's result code but with no door.
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // An as cast gives null rather than throwing if the entry is not a
                        // BHCommDoor.
                        BHCommDoor door = resultMsg.MessageData[0] as BHCommDoor;
                        resultAction(resultMsg.Head.ResultCode, door);
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, null);
                    }
                }
                else
                {
                    // On timeout the caller gets back the same doorObj it passed in, not null, so
                    // callers cannot tell a timeout from the door argument alone and must check
                    // the code.
                    resultAction(YKTResultCode.Timeout, doorObj);
                }
            }, device, doorObj);
        }

        /// <summary>
        /// 设置区域防潜回
        /// </summary>
        public static void Cmd0x804002E(bool isAdd, BHCommDevice mainDev, IdentityGUID mainDoorIdentity, Dictionary<string, List<BHCommDoor>> doorDic, Action<YKTResultCode> resultAction)
        {
            // The description uses mainDev's name and type; the door layout travels only as the
            // doorDic argument.
            string soureData = string.Format("设置区域防潜回  主设备：{0}，型号：{1}", mainDev.Name, mainDev.ObjectType);
            // Arguments go to Excute in the order isAdd, mainDev, mainDoorIdentity, doorDic;
            // Cmd0x804002F uses the same order with code 0x80402F.
            Excute(soureData, 0x80402E, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, isAdd, mainDev, mainDoorIdentity, doorDic);
        }

        /// <summary>
        /// 设置区域互锁
        /// </summary>
        public static void Cmd0x804002F(bool isAdd, BHCommDevice mainDev, IdentityGUID mainDoorIdentity, Dictionary<string, List<BHCommDoor>> doorDic, Action<YKTResultCode> resultAction)
        {
            // Same shape as Cmd0x804002E; only the command code 0x80402F and the description text
            // differ.
            string soureData = string.Format("设置区域互锁  主设备：{0}，型号：{1}", mainDev.Name, mainDev.ObjectType);
            Excute(soureData, 0x80402F, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, isAdd, mainDev, mainDoorIdentity, doorDic);
        }

        /// <summary>
        /// 初始化设备
        /// </summary>
        public static void Cmd0x8040030(MJNetDevice device, Action<YKTResultCode> resultAction)
        {
            string soureData = string.Format("初始化设备  设备：{0}，型号：{1}", device.Name, device.ObjectType);
            // Only device.IP is passed, not the device object, so the command is addressed purely
            // by IP.
            Excute(soureData, 0x80404F, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, device.IP);
        }

        /// <summary>
        /// 获取设备以及门的所有参数
        /// </summary>
        public static void Cmd0x8040031(BHCommDevice devObj, List<BHCommDoor> doorList, Action<YKTResultCode, BHCommDevice, List<BHCommDoor>> resultAction)
        {
            string soureData = string.Format("获取设备以及门的所有参数  设备：{0}，型号：{1}", devObj.Name, devObj.ObjectType);
            // This wrapper puts the number 12000 as the first extra argument, ahead of devObj and
            // doorList, unlike the others in this file.
            Excute(soureData, 0x804050, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // Both the device (index 0) and the door list (index 1) are needed, so at
                    // least two entries are required.
                    if (resultMsg.MessageData.Count > 1)
                    {
                        BHCommDevice tmpDevObj = resultMsg.MessageData[0] as BHCommDevice;
                        List<BHCommDoor> tmpDoorList = resultMsg.MessageData[1] as List<BHCommDoor>;
                        resultAction(resultMsg.Head.ResultCode, tmpDevObj, tmpDoorList);
                    }
                    else
                    {
                        // A reply with fewer than two entries is reported as Timeout with both
                        // payloads null, even though the reply itself arrived.
                        resultAction(YKTResultCode.Timeout, null, null);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, null, null);
                }
            }, 12000, devObj, doorList);
        }

        /// <summary>
        /// 获取门的所有参数
        /// </summary>
        public static void Cmd0x8040032(MJNetDevice device, BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
        {
            string soureData = string.Format("获取门的所有参数  设备：{0}，型号：{1}", device.Name, device.ObjectType);
            // The device is passed by IP, followed by the door whose parameters are read.
            Excute(soureData, 0x804051, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        BHCommDoor tmpDoorObj = resultMsg.MessageData[0] as BHCommDoor;
                        resultAction(resultMsg.Head.ResultCode, tmpDoorObj);
                    }
                    else
                    {
                        // A reply with an empty MessageData is also reported as Timeout, the same
                        // as a missing reply.
                        resultAction(YKTResultCode.Timeout, null);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, null);
                }
            }, device.IP, doorObj);
        }

        /// <summary>
        /// 清空所有授权卡
        /// </summary>
        public static void Cmd0x8040033(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            // string.Format with no arguments just returns the fixed text; the description carries
            // no device details.
            string soureData = string.Format("清空所有授权卡");
            // paramList is forwarded unchanged as Excute's extra arguments, so the caller decides
            // what the command receives.
            Excute(soureData, 0x804034, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, paramList);
        }

        /// <summary>
        /// 预初始化设备
        /// </summary>
        public static void Cmd0x8040034(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            string soureData = string.Format("预初始化设备");
            // Same pattern as Cmd0x8040033, sending code 0x804054 with the caller's paramList.
            Excute(soureData, 0x804054, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, paramList);
        }

        /// <summary>
        /// 读取设备所有参数
        /// </summary>
        public static void Cmd0x58160001(MJNetDevice device, Action<YKTResultCode, AllFunctionInfo, bool, bool, bool, bool, bool, bool, bool, Dictionary<int, List<TimeIntervalInfoV2>>, List<HolidayInfo>> resultAction)
        {
            string soureData = string.Format("读取设备所有参数  名称：{0}，型号：{1}", device.Name, device.ObjectType);
            Excute(soureData, 0x5816001, (resultMsg) =>
            {
                // The reply is read without a null check; the decision rests on whether its result
                // code counts as OK.
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    // The payload is read by position in a fixed order: index 0 is the function
                    // info, indices 1 to 7 are seven state flags, index 8 is door open time
                    // intervals keyed by int and index 9 is the holiday list.
                    if (resultMsg.MessageData.Count > 5)
                    {
                        AllFunctionInfo allFunInfo = resultMsg.MessageData[0] as AllFunctionInfo;
                        // The flags are unboxed with direct casts, so each entry must be a boxed
                        // bool or the cast throws.
                        bool multiModeState = (bool)resultMsg.MessageData[1];
                        bool remoteBanditState = (bool)resultMsg.MessageData[2];
                        bool remoteFireState = (bool)resultMsg.MessageData[3];
                        bool forcedClosingState = (bool)resultMsg.MessageData[4];
                        bool linkageFireAlarmState = (bool)resultMsg.MessageData[5];
                        bool multiModeOpenDoorState = (bool)resultMsg.MessageData[6];
                        bool personnelCollectionState = (bool)resultMsg.MessageData[7];
                        Dictionary<int, List<TimeIntervalInfoV2>> allDoorOpenDic = resultMsg.MessageData[8] as Dictionary<int, List<TimeIntervalInfoV2>>;
                        List<HolidayInfo> allHolidaysList = resultMsg.MessageData[9] as List<HolidayInfo>;
                        // When the code is OK but the entry count check fails, resultAction is not
                        // invoked at all.
                        resultAction(resultMsg.Head.ResultCode, allFunInfo, multiModeState, remoteBanditState, remoteFireState, forcedClosingState, linkageFireAlarmState, multiModeOpenDoorState, personnelCollectionState, allDoorOpenDic, allHolidaysList);
                    }
                }
                else
                {
                    // On a non-OK code the original code is passed on with null objects and every
                    // flag false.
                    resultAction(resultMsg.Head.ResultCode, null, false, false, false, false, false, false, false, null, null);
                }
            }, device);
        }

        /// <summary>
        /// 获取设备运行信息
        /// </summary>
        public static void Cmd0x58160002(MJNetDevice device, Action<YKTResultCode, RunInfo> resultAction)
        {
            string soureData = string.Format("获取设备运行信息  名称：{0}，型号：{1}", device.Name, device.ObjectType);
            Excute(soureData, 0x5816002, (resultMsg) =>
            {
                // An OK code with an empty MessageData leaves resultAction uncalled; a non-OK code
                // yields a null RunInfo.
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        RunInfo mRunInfo = resultMsg.MessageData[0] as RunInfo;
                        resultAction(resultMsg.Head.ResultCode, mRunInfo);
                    }
                }
                else
                {
                    resultAction(resultMsg.Head.ResultCode, null);
                }
            }, device);
        }

        /// <summary>
        /// 上传设备功能参数
        /// </summary>
        public static void Cmd0x58160004(MJNetDevice device, int cmd, Action<YKTResultCode> resultAction)
        {
            string soureData = string.Format("上传设备功能参数  名称：{0}，型号：{1}", device.Name, device.ObjectType);
            // This overload sends 0x5816055 with the device and the caller's cmd integer, and
            // reports only the result code without checking it.
            Excute(soureData, 0x5816055, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, cmd);
        }

        /// <summary>
        /// 下载设备功能参数
        /// </summary>
        public static void Cmd0x58160004(string devIP, Action<AllFunctionInfo64> resultAction)
        {
            // The download overload shares the name Cmd0x58160004 but is told apart by taking just
            // an IP string; it sends 0x5816053.
            string soureData = string.Format("下载设备功能参数  IP：{0}", devIP);
            Excute(soureData, 0x5816053, (resultMsg) =>
            {
                // The callback carries no result code: a non-OK reply yields null, and an OK reply
                // with no data gives no callback.
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        AllFunctionInfo64 allFunInfo64 = resultMsg.MessageData[0] as AllFunctionInfo64;
                        resultAction(allFunInfo64);
                    }
                }
                else
                {
                    resultAction(null);
                }
            }, devIP);
        }

        /// <summary>
        /// 上传报警参数
        /// </summary>
        public static void Cmd0x58160005(MJNetDevice device, FireFightingAlarmType64 fireType, SmogAlarmType somgType, BanditAlarmType bangitType, Action<Dictionary<int, YKTResultCode>> resultAction)
        {
            string soureData = string.Format("上传报警参数  名称：{0}，型号：{1}", device.Name, device.ObjectType);
            // The three alarm settings are passed together, and the reply's MessageData[0] holds a
            // per-item result code dictionary keyed by int.
            Excute(soureData, 0x5816005, (resultMsg) =>
            {
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        Dictionary<int, YKTResultCode> codeDic = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                        resultAction(codeDic);
                    }
                }
                else
                {
                    // A null dictionary signals overall failure, as opposed to a dictionary
                    // holding per-item codes.
                    resultAction(null);
                }
            }, device, fireType, somgType, bangitType);
        }

        /// <summary>
        /// 上传开门时间段
        /// </summary>
        public static void Cmd0x58160006(MJNetDevice device, Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> timeDic, Action<Dictionary<TimeIntervalGroup, YKTResultCode>> resultAction)
        {
            string soureData = string.Format("上传开门时段  名称：{0}，型号：{1}", device.Name, device.ObjectType);
            // Results come back as one code per TimeIntervalGroup, matching the keys of the
            // timeDic that was sent.
            Excute(soureData, 0x5816006, (resultMsg) =>
            {
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        Dictionary<TimeIntervalGroup, YKTResultCode> codeDic = resultMsg.MessageData[0] as Dictionary<TimeIntervalGroup, YKTResultCode>;
                        resultAction(codeDic);
                    }
                }
                else
                {
                    resultAction(null);
                }
            }, device, timeDic);
        }

        /// <summary>
        /// 添加节假日
        /// </summary>
        public static void Cmd0x58160007(string ip, List<HolidayInfo> holidayList, Action<YKTResultCode> resultAction)
        {
            // The description carries no device details, because this overload identifies the
            // device only by the ip string passed on.
            string soureData = string.Format("添加节假日");
            Excute(soureData, 0x5816007, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, ip, holidayList);
        }

        /// <summary>
        /// 删除节假日
        /// </summary>
        public static void Cmd0x58160008(MJNetDevice device, List<HolidayInfo> holidayList, Action<YKTResultCode> resultAction)
        {
            string soureData = string.Format("删除节假日  名称：{0}，型号：{1}", device.Name, device.ObjectType);
            // Removal passes the whole device rather than only its IP, unlike the add overload
            // above.
            Excute(soureData, 0x5816008, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, holidayList);
        }

        /// <summary>
        /// 上传设备的其它参数
        /// </summary>
        public static void Cmd0x58160009(MJNetDevice device, KeyboardInfo keyboardInfo, InterlockingInfo interlockInfo, PersonnelCountInfo perCountInfo, MainEngineInfo mainInfo, ReadCardSoundInfo soundInfo, Action<Dictionary<int, YKTResultCode>> resultAction)
        {
            string soureData = string.Format("上传设备的其它参数  名称：{0}，型号：{1}", device.Name, device.ObjectType);
            // Five parameter groups are sent in one command; the per-group codes come back as an
            // int-keyed dictionary.
            Excute(soureData, 0x5816009, (resultMsg) =>
            {
                // No result code check is done here; resultAction fires only when MessageData has
                // at least one entry.
                if (resultMsg.MessageData.Count > 0)
                {
                    Dictionary<int, YKTResultCode> codeDic = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                    resultAction(codeDic);
                }
            }, device, keyboardInfo, interlockInfo, perCountInfo, mainInfo, soundInfo);
        }

        /// <summary>
        /// 触发报警
        /// </summary>
        public static void Cmd0x5816000A(MJNetDevice device, DeviceAlarmType deviceAlarmType, Action<YKTResultCode> resultAction)
        {
            string soureData = string.Format("触发报警  名称：{0}，型号：{1}", device.Name, device.ObjectType);
            // Triggering sends code 0x581600B, which matches the number in the name of the release
            // method below.
            Excute(soureData, 0x581600B, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, deviceAlarmType);
        }

        /// <summary>
        /// 解除报警
        /// </summary>
        public static void Cmd0x5816000B(MJNetDevice device, DeviceAlarmType deviceAlarmType, Action<YKTResultCode> resultAction)
        {
            // LanguageManager.GetString turns the alarm type into display text for the description
            // only; the enum value itself is sent.
            string soureData = string.Format("解除报警  名称：{0}，型号：{1}，报警类型：{2}", device.Name, device.ObjectType, LanguageManager.GetString(deviceAlarmType));
            // This DeviceAlarmType overload sends 0x5816056 with the whole device.
            Excute(soureData, 0x5816056, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, deviceAlarmType);
        }

        /// <summary>
        /// 解除报警
        /// </summary>
        public static void Cmd0x5816000B(MJNetDevice device, AlarmType alarmType, Action<YKTResultCode> resultAction)
        {
            string soureData = string.Format("解除报警  名称：{0}，型号：{1}，报警类型：{2}", device.Name, device.ObjectType, LanguageManager.GetString(alarmType));
            // The AlarmType overload sends 0x581600C and addresses the device by IP only, so the
            // two release overloads reach different commands.
            Excute(soureData, 0x581600C, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device.IP, alarmType);
        }

        /// <summary>
        ///下载开门时段
        /// </summary>
        public static void Cmd0x5816000D(MJNetDevice device, Action<YKTResultCode, Dictionary<int, List<TimeIntervalInfoV2>>> resultAction)
        {
            string soureData = string.Format("下载开门时段  名称：{0}，型号：{1}", device.Name, device.ObjectType);
            Excute(soureData, 0x581600D, (resultMsg) =>
            {
                // The dictionary maps an int key to that key's list of open time intervals; a
                // non-OK code yields null.
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        Dictionary<int, List<TimeIntervalInfoV2>> cmdDic = resultMsg.MessageData[0] as Dictionary<int, List<TimeIntervalInfoV2>>;
                        resultAction(resultMsg.Head.ResultCode, cmdDic);
                    }
                }
                else
                {
                    resultAction(resultMsg.Head.ResultCode, null);
                }
            }, device);
        }

        /// <summary>
        /// 设置键盘参数
        /// </summary>
        public static void Cmd0x5816000E(MJNetDevice device, KeyboardInfo keyboardInfo, Action<YKTResultCode> resultAction)
        {
            string soureData = string.Format("设置键盘参数  名称：{0}，型号：{1}", device.Name, device.ObjectType);
            // Only the keyboard settings are sent; the reply's result code is forwarded without
            // inspection.
            Excute(soureData, 0x581600E, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, keyboardInfo);
        }

        /// <summary>
        /// 定时读卡播报语音消息
        /// </summary>
        public static void Cmd0x58160012(MJNetDevice device, ReadCardSoundInfo readCardSoundInfo, Action<YKTResultCode> resultAction)
        {
            string soureData = string.Format("定时读卡播报语音消息  名称：{0}，型号：{1}", device.Name, device.ObjectType);
            // The read-card sound settings are sent alone here, while Cmd0x58160009 sends them
            // together with the other parameter groups.
            Excute(soureData, 0x5816012, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, readCardSoundInfo);
        }

        /// <summary>
        /// 设置消防报警模式
        /// </summary>
        public static void Cmd0x58160013(MJNetDevice device, FireFightingAlarmType64 fireFightingAlarmType, Action<YKTResultCode> resultAction)
        {
            // The mode enum is formatted into the description through its ToString, so the log
            // shows the enum member name.
            string soureData = string.Format("设置消防报警模式  名称：{0}，型号：{1}，模式：{2}", device.Name, device.ObjectType, fireFightingAlarmType);
            Excute(soureData, 0x5816013, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, fireFightingAlarmType);
        }

        /// <summary>
        /// 设置烟雾报警模式
        /// </summary>
        public static void Cmd0x58160014(MJNetDevice device, SmogAlarmType smogAlarmType, Action<YKTResultCode> resultAction)
        {
            string soureData = string.Format("设置烟雾报警模式  名称：{0}，型号：{1}，模式：{2}", device.Name, device.ObjectType, smogAlarmType);
            // Mirrors Cmd0x58160013 for the smoke alarm mode, sending code 0x5816014 and
            // forwarding the result code unchanged.
            Excute(soureData, 0x5816014, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, device, smogAlarmType);
        }
    }
}

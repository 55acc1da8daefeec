/*
 * Sends a series of device commands as one-line calls. Each method builds a readable label from
 * the device name and model or the IP, then passes that label, a message ID, a reply callback and
 * its own arguments to the shared Excute helper. The callback reduces the reply to a result code
 * plus, for read commands, the first entry (or first two entries) of MessageData cast to the
 * expected type. A null reply always becomes YKTResultCode.Unkown, with null, zero, false or
 * DateTime.MinValue for any data. No state is kept between calls, and results reach the caller
 * only through the supplied callback.
 */
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Windows
{
    public static partial class YKTCmdHelper
    {
        /// <summary>
        /// Sets the fire-alarm mode with the fixed message ID 8405011. The enum value goes to
        /// Excute after the device, and its text also appears in the label.
        /// </summary>
        public static void Cmd0x8040013(MJNetDevice device, FireFightingAlarmType fireFightingAlarmType,
           Action<YKTResultCode> resultAction)
        {
            // The label only names the command for Excute. The command arguments are passed
            // separately, so changing this text does not change what is sent.
            string cmdName = string.Format("设置消防报警模式  名称：{0}，型号：{1}，模式：{2}", device.Name,
                device.ObjectType, fireFightingAlarmType);
            // The trailing arguments come after the callback in a fixed order, device and then
            // mode. Keep that order when editing.
            Excute(cmdName, 8405011, (resultMsg) =>
            {
                // A null reply is reported as Unknown, like the door and device commands below.
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, device, fireFightingAlarmType);
        }

        /// <summary>
        /// Same shape as the fire-alarm setter, but sets the smoke-alarm mode with message ID
        /// 8405012. Only the result code is reported back.
        /// </summary>
        public static void Cmd0x8040014(MJNetDevice device, SmogAlarmType smogAlarmType,
            Action<YKTResultCode> resultAction)
        {
            string cmdName = string.Format("设置烟雾报警模式  名称：{0}，型号：{1}，模式：{2}", device.Name,
                device.ObjectType, smogAlarmType);
            Excute(cmdName, 8405012, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, device, smogAlarmType);
        }

        /// <summary>
        /// Bandit-alarm counterpart using message ID 8405013. A null reply again becomes Unkown.
        /// </summary>
        public static void Cmd0x8040015(MJNetDevice device, BanditAlarmType banditAlarmType,
            Action<YKTResultCode> resultAction)
        {
            string cmdName = string.Format("设置匪警报警模式  名称：{0}，型号：{1}，模式：{2}", device.Name,
                device.ObjectType, banditAlarmType);

            Excute(cmdName, 8405013, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, device, banditAlarmType);
        }

        /// <summary>
        /// Unlike the alarm setters, this command takes its message ID from the caller. This
        /// overload also hands back a result dictionary typed as object. Only the callback type
        /// separates it from the next overload, so a two-parameter lambda selects this one.
        /// </summary>
        public static void Cmd0x8040016(int msgID, MJNetDevice device, BHCommDoor doorObj,
            Action<YKTResultCode, object> resultAction)
            {
                string cmdName = string.Format("上传门参数  门：{0}，型号：{1}", doorObj.Name,
                device.ObjectType);

            Excute(cmdName, msgID, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // An empty MessageData keeps the device's result code but sends null data.
                    // Callers must therefore handle null even when the code reports success.
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // The as cast yields null if the first entry is not a Dictionary<int,
                        // YKTResultCode>. The callback then sees the same thing as for an empty
                        // reply.
                        Dictionary<int, YKTResultCode> dic = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                        resultAction(resultMsg.Head.ResultCode,dic);
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode,null);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.Unkown,null);
                }
            }, device, doorObj);
        }

        /// <summary>
        /// Same door upload, but it reports only a result code. The one-parameter callback selects
        /// this overload, and any MessageData in the reply is ignored.
        /// </summary>
        public static void Cmd0x8040016(int msgID, MJNetDevice device, BHCommDoor doorObj,
            Action<YKTResultCode> resultAction)
        {
            string cmdName = string.Format("上传门参数  门：{0}，型号：{1}", doorObj.Name,
                device.ObjectType);

            Excute(cmdName, msgID, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, device, doorObj);
        }

        /// <summary>
        /// Reads door parameters. The supplied doorObj is forwarded to Excute as the request
        /// argument, and the door handed to the callback is taken from MessageData[0], not from
        /// doorObj.
        /// </summary>
        public static void Cmd0x8040017(int msgID, MJNetDevice device, BHCommDoor doorObj,
            Action<YKTResultCode, BHCommDoor> resultAction)
        {
            string cmdName = string.Format("下载门参数  门：{0}，型号：{1}", doorObj.Name,
                device.ObjectType);

            Excute(cmdName, msgID, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // as returns null for any other type, so the callback can receive a null
                        // door together with a non-failure result code.
                        BHCommDoor getDoorObj = resultMsg.MessageData[0] as BHCommDoor;
                        resultAction(resultMsg.Head.ResultCode, getDoorObj);
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, null);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.Unkown, null);
                }
            }, device, doorObj);
        }
        
        /// <summary>
        /// Uploads device parameters with a caller-chosen message ID. The whole MJNetDevice is
        /// forwarded, not just its IP.
        /// </summary>
        public static void Cmd0x8040018(int msgID, MJNetDevice device,
            Action<YKTResultCode> resultAction)
        {
            string cmdName = string.Format("上传设备参数  设备：{0}，型号：{1}", device.Name,
                device.ObjectType);

            Excute(cmdName, msgID, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, device);
        }

        /// <summary>
        /// Reads device parameters for a BHCommDevice. doorObj is forwarded to Excute after the
        /// device, although the label names only the device.
        /// </summary>
        public static void Cmd0x8040019(int msgID, BHCommDevice device, BHCommDoor doorObj,
            Action<YKTResultCode, BHCommDevice> resultAction)
        {
            string cmdName = string.Format("下载设备参数  设备：{0}，型号：{1}", device.Name,
                device.ObjectType);

            Excute(cmdName, msgID, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // The device read back comes from the reply, and this method does not copy
                        // it into the device argument.
                        BHCommDevice dev = resultMsg.MessageData[0] as BHCommDevice;
                        resultAction(resultMsg.Head.ResultCode, dev);
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, null);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.Unkown, null);
                }
            }, device, doorObj);
        }

        /// <summary>
        /// Runs a door action with the fixed ID 8405042. buffer and doorAction are forwarded after
        /// the device, in that order.
        /// </summary>
        public static void Cmd0x804001A(BHCommDevice device, List<byte> buffer, DoorAction doorAction,
            Action<YKTResultCode> resultAction)
        {
            // LanguageManager.GetString turns the action into display text for the label only.
            // Excute still receives the raw enum value.
            string cmdName = String.Format("设备：{0}，型号：{1}，执行 {2} 动作", device.Name,
                device.ObjectType,
                LanguageManager.GetString(doorAction));

            Excute(cmdName, 8405042, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, device, buffer, doorAction);
        }
        /// <summary>
        /// Writes TCP parameters addressed by an IP string alone, so no MJNetDevice is needed. The
        /// new settings travel in ipInfo.
        /// </summary>
        public static void Cmd0x804001B(string devIP, IPInfo ipInfo, Action<YKTResultCode> resultAction)
        {
            string cmdName = String.Format("设置Tcp参数  IP：{0} ", devIP);
            Excute(cmdName, 8405050, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, devIP, ipInfo);
        }
        /// <summary>
        /// Sets the communication password with ID 8405051. It shares its name with the
        /// TCP-parameter read below, and the extra string argument makes the compiler pick this
        /// overload. The label shows only the IP, not newPwd.
        /// </summary>
        public static void Cmd0x804001C(string devIP, string newPwd, Action<YKTResultCode> resultAction)
        {
            string cmdName = String.Format("设置通讯密码  IP：{0} ", devIP);
            Excute(cmdName, 8405051, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, devIP,newPwd);
        }

        /// <summary>
        /// Reads TCP parameters with ID 8405052 even though its name matches the password setter.
        /// Calling it with just an IP and a two-parameter callback selects this overload.
        /// </summary>
        public static void Cmd0x804001C(string devIP, Action<YKTResultCode, IPInfo> resultAction)
        {
            string cmdName = String.Format("读取Tcp参数  IP：{0} ", devIP);
            Excute(cmdName, 8405052, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // Tests for an empty payload first. When data is present, MessageData[0] is
                    // cast with as, so an entry that is not an IPInfo also arrives as null.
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
                    resultAction(YKTResultCode.Unkown, null);
                }
            }, devIP);
        }

        /// <summary>
        /// Reads the device clock. Only device.IP reaches Excute; the name and model serve only the
        /// label.
        /// </summary>
        public static void Cmd0x804001E(MJNetDevice device,
            Action<YKTResultCode, DateTime> resultAction)
        {
            string cmdName = String.Format("读取设备时间  设备：{0}，型号：{1}", device.Name,
                device.ObjectType);

            Excute(cmdName, 8405053, (resultMsg) =>
            {
                // Both checks share one branch. A reply with no data is therefore reported as
                // Unkown with DateTime.MinValue, and the device's own result code is not passed
                // on.
                if (resultMsg != null && resultMsg.MessageData.Count > 0)
                {
                    // This is an unboxing cast, not as. The first entry must be a boxed DateTime,
                    // or the cast throws inside the callback.
                    resultAction(resultMsg.Head.ResultCode, (DateTime)resultMsg.MessageData[0]);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown, DateTime.MinValue);
                }
            }, device.IP);
        }
        /// <summary>
        /// Writes the device time. Only device.IP is passed to Excute; the caller supplies no time
        /// value.
        /// </summary>
        public static void Cmd0x804001F(MJNetDevice device,
            Action<YKTResultCode> resultAction)
        {
            string cmdName = String.Format("写入设备时间  设备：{0}，型号：{1}", device.Name,
                device.ObjectType);

            Excute(cmdName, 8405054, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, device.IP);
        }
        /// <summary>
        /// Starts real-time monitoring for several devices in one call. A HashSet holds each IP at
        /// most once, so duplicate addresses are already collapsed when the set reaches Excute.
        /// </summary>
        public static void Cmd0x8040020(HashSet<string> ipList,
           Action<YKTResultCode, Dictionary<string, YKTResultCode>> resultAction)
        {
            // The label names no device because the call covers many IPs. With no placeholders,
            // String.Format just returns the text.
            string cmdName = String.Format("开启实时监控");

            Excute(cmdName, 8405055, (resultMsg) =>
            {
                // Without a payload, the whole call reports Unkown and null, so a missing result
                // dictionary is treated like no reply. When present, outcomes for each device
                // arrive keyed by string.
                if (resultMsg != null  && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as Dictionary<string, YKTResultCode>);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown, null);
                }
            }, ipList);
        }
        /// <summary>
        /// Reads record pointer information as RecordHandleInfo items. The pointer update further
        /// down writes RecordHandleInfoV2 instead.
        /// </summary>
        public static void Cmd0x8040021(MJNetDevice device, Action<YKTResultCode, List<RecordHandleInfo>> resultAction)
        {
            string cmdName = String.Format("读取记录指针信息  设备：{0}，型号：{1}", device.Name, device.ObjectType);
            Excute(cmdName, 8405056, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // An as cast to List<RecordHandleInfo>; any other type in the first entry
                        // reaches the caller as null with the reply's result code.
                        List<RecordHandleInfo> list = resultMsg.MessageData[0] as List<RecordHandleInfo>;
                        resultAction(resultMsg.Head.ResultCode, list);
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, null);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.Unkown, null);
                }
            }, device.IP);
        }

        /// <summary>
        /// Clears all records. This command and the next three pass a fixed label rather than one
        /// built from device fields, and take only an IP string.
        /// </summary>
        public static void Cmd0x8040022(string devIP,
            Action<YKTResultCode> resultAction)
        {
            Excute("BH804 清空所有记录", 8405057, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, devIP);
        }

        /// <summary>
        /// Same reply handling as the clear-all command, using message ID 8405058. Only devIP is
        /// forwarded.
        /// </summary>
        public static void Cmd0x8040023(string devIP,
            Action<YKTResultCode> resultAction)
        {
            Excute("BH804 清空指定模块记录", 8405058, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, devIP);
        }

        /// <summary>
        /// Updates a module's record pointer. moduleType and handleInfo follow devIP, in that
        /// order.
        /// </summary>
        public static void Cmd0x8040024(string devIP,RecordModuleType moduleType,RecordHandleInfoV2 handleInfo,
            Action<YKTResultCode> resultAction)
        {
            Excute("BH804 更新记录指针信息", 8405059, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, devIP, moduleType, handleInfo);
        }

        /// <summary>
        /// Like the pointer update but without handle info, using ID 8405060.
        /// </summary>
        public static void Cmd0x8040025(string devIP, RecordModuleType moduleType,
            Action<YKTResultCode> resultAction)
        {
            Excute("BH804 更新记录尾号信息", 8405060, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, devIP, moduleType);
        }

        /// <summary>
        /// Reads a batch of records from one module. order and count are forwarded unchanged after
        /// device.IP and moduleType, so this method checks neither value.
        /// </summary>
        public static void Cmd0x8040026(MJNetDevice device, RecordModuleType moduleType,int order,int count,
            Action<YKTResultCode, List<BaseRecordHandle>,bool> resultAction)
        {
            string cmdName = String.Format("读取记录  设备：{0}，型号：{1}", device.Name, device.ObjectType);
            Excute(cmdName, 8405061, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        List<BaseRecordHandle> list = resultMsg.MessageData[0] as List<BaseRecordHandle>;
                        // HasFollowMsg is passed as the third argument even when the list is null.
                        // This lets a caller reading records page by page see whether the head
                        // marks further messages.
                        resultAction(resultMsg.Head.ResultCode, list,resultMsg.Head.HasFollowMsg);
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, null, resultMsg.Head.HasFollowMsg);
                    }
                }
                else
                {
                    // With no reply the flag is false, so a caller driven by the flag stops asking
                    // for more.
                    resultAction(YKTResultCode.Unkown, null,false);
                }
            }, device.IP, moduleType, order,count);
        }
        /// <summary>
        /// Identical to Cmd0x8040026 except for message ID 8406101. The callback contract,
        /// including the HasFollowMsg flag, is the same.
        /// </summary>
        public static void Cmd0x8040026V2(MJNetDevice device, RecordModuleType moduleType, int order, int count,
            Action<YKTResultCode, List<BaseRecordHandle>, bool> resultAction)
        {
            string cmdName = String.Format("读取记录  设备：{0}，型号：{1}", device.Name, device.ObjectType);
            Excute(cmdName, 8406101, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        List<BaseRecordHandle> list = resultMsg.MessageData[0] as List<BaseRecordHandle>;
                        resultAction(resultMsg.Head.ResultCode, list, resultMsg.Head.HasFollowMsg);
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, null, resultMsg.Head.HasFollowMsg);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.Unkown, null, false);
                }
            }, device.IP, moduleType, order, count);
        }

        /// <summary>
        /// Reads holiday capacity as two 16-bit numbers. Going by the local names below, total
        /// capacity comes first and used capacity second.
        /// </summary>
        public static void Cmd0x8040027(string devIP, Action<YKTResultCode, UInt16,UInt16> resultAction)
        {
            Excute("BH804 读取节假日容量信息", 8405062, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // Both entries are needed, hence Count > 1. A reply with a single entry falls
                    // to the zero branch, which still keeps the device's result code.
                    if (resultMsg.MessageData.Count > 1)
                    {
                       // These are unboxing casts. Each entry must be a boxed UInt16 exactly; a
                       // boxed int, for example, would make the cast throw.
                       UInt16 totalCap = (UInt16)resultMsg.MessageData[0];
                       UInt16 useCap = (UInt16)resultMsg.MessageData[1];
                        resultAction(resultMsg.Head.ResultCode, totalCap, useCap);
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, 0, 0);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.Unkown, 0, 0);
                }
            }, devIP);
        }
        /// <summary>
        /// Reads all holidays and forwards HasFollowMsg like the record reads. A caller can use it
        /// to collect holidays across several replies.
        /// </summary>
        public static void Cmd0x8040028(string devIP, Action<YKTResultCode, List<HolidayInfo>,bool > resultAction)
        {
            Excute("BH804 读取所有节假日", 8405063, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        List<HolidayInfo> list = resultMsg.MessageData[0] as List<HolidayInfo>;
                        resultAction(resultMsg.Head.ResultCode, list,resultMsg.Head.HasFollowMsg  );
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, null, resultMsg.Head.HasFollowMsg);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.Unkown, null,false);
                }
            }, devIP);
        }

        /// <summary>
        /// Clears all holidays on the device, addressed through device.IP, with ID 8405064.
        /// </summary>
        public static void Cmd0x8040029(MJNetDevice device,
            Action<YKTResultCode> resultAction)
        {
            string cmdName = String.Format("清空所有节假日  设备：{0}，型号：{1}", device.Name, device.ObjectType);

            Excute(cmdName, 8405064, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, device.IP);
        }

        /// <summary>
        /// Reads the voice-announcement switch settings into a SpeechSoundSwitchInfo. Both an empty
        /// payload and an entry of another type yield null.
        /// </summary>
        public static void Cmd0x804002A(MJNetDevice device,
           Action<YKTResultCode, SpeechSoundSwitchInfo> resultAction)
        {
            string cmdName = String.Format("清空所有节假日  设备：{0}，型号：{1}", device.Name, device.ObjectType);

            Excute(cmdName, 8405065, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        SpeechSoundSwitchInfo info = resultMsg.MessageData[0] as SpeechSoundSwitchInfo;
                        resultAction(resultMsg.Head.ResultCode, info);
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode,null);
                    }
                   
                }
                else
                {
                    resultAction(YKTResultCode.Unkown,null);
                }
            }, device.IP);
        }
        /// <summary>
        /// Uploads the voice-announcement switch settings. device.IP and info are passed to Excute
        /// with message ID 8405002.
        /// </summary>
        public static void Cmd0x804002B(MJNetDevice device, SpeechSoundSwitchInfo info,
          Action<YKTResultCode> resultAction)
        {
            string cmdName = String.Format("上传语音播报开关  设备：{0}，型号：{1}", device.Name, device.ObjectType);

            Excute("BH804 上传语音播报开关", 8405002, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Unkown);
                }
            }, device.IP, info);
        }
    }
}

/*
 * Wraps each controller command in a method that calls Excute with a display label, a numeric
 * command code, a callback and the command's inputs, and reports the outcome through the caller's
 * resultAction rather than a return value. The callback gets either a reply message or null. Most
 * methods report null as YKTResultCode.Timeout. Otherwise they pass on the reply header's result
 * code plus any items they cast out of MessageData. The S7 group sends an S7CommInfo, S7SysInfo or
 * controller-parameter object, and the F370–F390 group sends the device IP string plus any
 * payload. The methods share no state, so each call stands on its own and can be issued in any
 * order.
 */
using System;
using System.Collections.Generic;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Communication;
using Selnetix.HCC;
using Selnetix.S7.Struct;
using Selnetix.DataStructure;
using Selnetix.Config;
using Selnetix.Comm;
using System.Windows;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Windows
{
    public static partial class YKTCmdHelper
    {
        #region S7命令

        /// <summary>
        /// The command code's low byte matches the method name's suffix (0x18 here gives 0x60218),
        /// and the S7 codes in this region all share the 0x602 prefix. The caller learns the
        /// outcome only through resultAction: either the reply header's result code or Timeout.
        /// </summary>
        public static void Cmd0xS700018(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            // Excute takes the label, the command code, the reply handler and then the command's
            // inputs. Here the only input is commInfo, so any per-command fields must already be
            // set on it.
            Excute("S7 设置卡当天失效时间", 0x60218,
                resultMsg =>
                {
                    // A null reply is the only case that yields Timeout here. A non-null reply
                    // always forwards its own header code, even when that code reports a
                    // device-side error.
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, commInfo);
        }

        /// <summary>
        /// Takes S7SysInfo instead of S7CommInfo, as 0x6021A and 0x6021C also do. Otherwise it
        /// follows the same reply-to-code mapping as Cmd0xS700018.
        /// </summary>
        public static void Cmd0xS700019(S7SysInfo commInfo, Action<YKTResultCode> resultAction)
        {
            Excute("S7 修改公共开门密码", 0x60219,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, commInfo);
        }

        /// <summary>
        /// Same shape as Cmd0xS700019: it sends an S7SysInfo under code 0x6021A and maps a null
        /// reply to Timeout.
        /// </summary>
        public static void Cmd0xS70001A(S7SysInfo commInfo, Action<YKTResultCode> resultAction)
        {
            Excute("S7 修改控制器编程密码", 0x6021A,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, commInfo);
        }

        /// <summary>
        /// Uses S7CommInfo like Cmd0xS700018. Only the label and the code 0x6021B differ.
        /// </summary>
        public static void Cmd0xS70001B(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            Excute("S7 恢复系统默认参数", 0x6021B,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, commInfo);
        }

        /// <summary>
        /// Sends S7SysInfo under 0x6021C. Callers that switch between this and Cmd0xS70001B must
        /// supply the matching parameter type.
        /// </summary>
        public static void Cmd0xS70001C(S7SysInfo commInfo, Action<YKTResultCode> resultAction)
        {
            Excute("S7 恢复出厂设置", 0x6021C,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, commInfo);
        }

        public static void Cmd0xS70001D(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            Excute("S7 设置用户显示商标", 0x6021D,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, commInfo);
        }

        /// <summary>
        /// Only the header result code reaches the caller. Any status data the reply carries in
        /// MessageData is not read here.
        /// </summary>
        public static void Cmd0xS70001E(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            Excute("S7 读取OS-S7状态", 0x6021E,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, commInfo);
        }

        /// <summary>
        /// As with Cmd0xS70001E, the callback receives just the result code. Nothing from
        /// MessageData is passed on.
        /// </summary>
        public static void Cmd0xS700020(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            Excute("S7 读取OS-S7产品信息", 0x60220,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, commInfo);
        }

        public static void Cmd0xS700021(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            Excute("S7 远程控制开锁", 0x60221,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, commInfo);
        }

        public static void Cmd0xS700022(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            Excute("S7 紧急工作状态", 0x60222,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, commInfo);
        }

        public static void Cmd0xS700023(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            Excute("S7 删除单个卡资料", 0x60223,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, commInfo);
        }

        /// <summary>
        /// Unlike the other S7 methods, the outcome comes from MessageData rather than the header.
        /// Item 0 is cast to bool and item 1 to YKTResultCode. Instead of one commInfo object, it
        /// sends the controller parameters and a password string.
        /// </summary>
        public static void Cmd0xS700024(BaseControllerParams m_BaseControllerParams, string pwd, Action<bool, YKTResultCode> resultAction)
        {
            Excute(" S7 测试S7/G7通讯连接是否正常", 0x60224,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        // Both items are needed, so a non-null reply with fewer than two
                        // MessageData entries ends without invoking resultAction at all. Callers
                        // should not wait on a callback in that case.
                        if (resultMsg.MessageData.Count > 1)
                        {
                            // These are explicit casts, so an item of a different runtime type
                            // throws InvalidCastException inside the handler instead of reaching
                            // the caller.
                            resultAction((bool)resultMsg.MessageData[0], (YKTResultCode)resultMsg.MessageData[1]);
                        }                        
                    }
                    else
                    {
                        // Timeout is reported as the pair (false, Timeout), which keeps the bool
                        // false whenever there was no reply.
                        resultAction(false, YKTResultCode.Timeout);
                    }
                }, m_BaseControllerParams, pwd);
        }
        #endregion

        #region F370/F380/F390蜂鸣设备
        /// <summary>
        /// The F370–F390 commands address the device only by its IP string. The codes run as
        /// 0x39xxxx, with the low bytes again matching the method name's suffix.
        /// </summary>
        public static void Cmd0xF3900001(string ip, Action<YKTResultCode> resultAction)
        {
            Excute("F370 ~ F390 锁定屏幕", 0x390001,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, ip);
        }

        public static void Cmd0xF3900002(string ip, Action<YKTResultCode> resultAction)
        {
            Excute("F370 ~ F390 解锁屏幕", 0x390002,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, ip);
        }        

        /// <summary>
        /// The device time comes back in MessageData item 0.
        /// </summary>
        public static void Cmd0xF3900003(string ip, Action<YKTResultCode, DateTime> resultAction)
        {
            Excute("F370 ~ F390 查询设备时间", 0x390003,
                resultMsg =>
                {
                    // DateTime.MinValue is the fallback, so a reply with no data still delivers
                    // the header code, paired with MinValue. Callers should check the code before
                    // trusting the time.
                    DateTime resultValue = DateTime.MinValue;
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            resultValue = (DateTime)resultMsg.MessageData[0];
                        }
                        resultAction(resultMsg.Head.ResultCode, resultValue);
                    }
                    else
                    {
                        // On timeout the same MinValue sentinel is sent, so MinValue alone cannot
                        // tell a timeout apart from an empty reply.
                        resultAction(YKTResultCode.Timeout, DateTime.MinValue);
                    }
                }, ip);
        }

        /// <summary>
        /// The DateTime to set is passed to Excute after the IP. The reply yields only a result
        /// code.
        /// </summary>
        public static void Cmd0xF3900004(string ip, DateTime dtime, Action<YKTResultCode> resultAction)
        {
            Excute("F370 ~ F390 设置设备时间", 0x390004,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, ip, dtime);
        }

        /// <summary>
        /// The alarm list is decoded from a raw byte array only when the header code passes
        /// YKTResultCodeHelper.IsOK and at least one item exists. Otherwise the list stays null.
        /// </summary>
        public static void Cmd0xF3900005(string ip, Action<YKTResultCode, List<AlarmClockF390Record>> resultAction)
        {
            Excute("F370 ~ F390 查询闹钟", 0x390005,
                resultMsg =>
                {
                    List<AlarmClockF390Record> resultValue = null;
                    if (resultMsg != null)
                    {
                        if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode) && resultMsg.MessageData.Count > 0)
                        {
                            byte[] barry = (byte[])resultMsg.MessageData[0];
                            // AlarmClockF390Record.Read turns the raw bytes into records, and the
                            // same class's Write builds the upload buffer in Cmd0xF3900006.
                            resultValue = AlarmClockF390Record.Read(barry);
                        }
                        // A failure code is still delivered, together with a null list. Callers
                        // must therefore handle a null list even on a non-timeout reply.
                        resultAction(resultMsg.Head.ResultCode, resultValue);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, resultValue);
                    }
                }, ip);
        }

        /// <summary>
        /// The records are turned into bytes by AlarmClockF390Record.Write before Excute is called.
        /// Any exception from that step therefore surfaces directly to the caller, not through
        /// resultAction.
        /// </summary>
        public static void Cmd0xF3900006(string ip, List<AlarmClockF390Record> recordList, Action<YKTResultCode> resultAction)
        {
            byte[] buffer = null;
            buffer = AlarmClockF390Record.Write(recordList);

            Excute("F370 ~ F390 设置闹钟", 0x390006,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, ip, buffer);
        }

        /// <summary>
        /// The callback receives no separate result code. Results are a dictionary keyed by result
        /// code, whose values map each GetAmountType to an int, and the requested type is sent
        /// after the IP.
        /// </summary>
        public static void Cmd0xF3900007(string ip, GetAmountType m_GetAmountType, Action<Dictionary<YKTResultCode, Dictionary<GetAmountType, int>>> resultAction)
        {
            Excute("F370 ~ F390 获取容量信息", 0x390007,
                resultMsg =>
                {
                    Dictionary<YKTResultCode, Dictionary<GetAmountType, int>> resultValue = null;
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            // The `as` cast yields null rather than throwing when item 0 is of
                            // another type. A null dictionary is then all the caller sees.
                            resultValue = resultMsg.MessageData[0] as Dictionary<YKTResultCode, Dictionary<GetAmountType, int>>;
                        }
                        resultAction(resultValue);
                    }
                    else
                    {
                        // Timeout is not reported as a code here. A null dictionary covers no
                        // reply, an empty reply and a mistyped reply alike.
                        resultAction(resultValue);
                    }
                }, ip, m_GetAmountType);
        }

        /// <summary>
        /// The value read is a string, and string.Empty is what callers get when the reply has no
        /// data or none arrived.
        /// </summary>
        public static void Cmd0xF3900008(string ip, Action<YKTResultCode, string> resultAction)
        {
            Excute("F370 ~ F390 获取密码或卡号", 0x390008,
                resultMsg =>
                {
                    string resultValue = string.Empty;
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            resultValue = (string)resultMsg.MessageData[0];
                        }
                        resultAction(resultMsg.Head.ResultCode, resultValue);
                    }
                    else
                    {
                        // The Timeout code is paired with the empty-string default, so callers
                        // should branch on the code, not on the string.
                        resultAction(YKTResultCode.Timeout, resultValue);
                    }
                }, ip);
        }

        /// <summary>
        /// tmpValue is sent as-is after the IP. Only the header code comes back.
        /// </summary>
        public static void Cmd0xF3900009(string ip, string tmpValue, Action<YKTResultCode> resultAction)
        {
            Excute("F370 ~ F390 设置密码或卡号", 0x390009,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, ip, tmpValue);
        }

        /// <summary>
        /// The fingerprint bytes are taken from MessageData item 0 by direct cast. They stay null
        /// on timeout or when the reply has no items.
        /// </summary>
        public static void Cmd0xF390000A(string ip, Action<YKTResultCode, byte[]> resultAction)
        {
            Excute("F370 ~ F390 获取指纹", 0x39000A,
                resultMsg =>
                {
                    byte[] resultValue = null;
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            resultValue = (byte[])resultMsg.MessageData[0];
                        }
                        resultAction(resultMsg.Head.ResultCode, resultValue);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, resultValue);
                    }
                }, ip);
        }

        /// <summary>
        /// Uploads a caller-built byte buffer under 0x39000B. No encoding is applied here, so the
        /// buffer must already be in the device's format.
        /// </summary>
        public static void Cmd0xF390000B(string ip, byte[] buffer, Action<YKTResultCode> resultAction)
        {
            Excute("F370 ~ F390 设置指纹", 0x39000B,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, ip, buffer);
        }

        /// <summary>
        /// Same handling as Cmd0xF390000A but under 0x39000C. The face data arrives as a byte array
        /// from item 0, or null when absent.
        /// </summary>
        public static void Cmd0xF390000C(string ip, Action<YKTResultCode, byte[]> resultAction)
        {
            Excute("F370 ~ F390 获取人脸", 0x39000C,
                resultMsg =>
                {
                    byte[] resultValue = null;
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            resultValue = (byte[])resultMsg.MessageData[0];
                        }
                        resultAction(resultMsg.Head.ResultCode, resultValue);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, resultValue);
                    }
                }, ip);
        }

        /// <summary>
        /// Shares its label with Cmd0xF390000B but sends 0x39000D. The buffer is forwarded
        /// untouched, and only the header code is returned.
        /// </summary>
        public static void Cmd0xF390000D(string ip, byte[] buffer, Action<YKTResultCode> resultAction)
        {
            Excute("F370 ~ F390 设置指纹", 0x39000D,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, ip, buffer);
        }

        /// <summary>
        /// count is sent with the request. The reply is read as a record plus a more-data flag, and
        /// both are taken only when at least two items exist.
        /// </summary>
        public static void Cmd0xF390000E(string ip, int count, Action<YKTResultCode, DevToPersonnelRecord, bool> resultAction)
        {
            Excute("F370 ~ F390 查询人员信息（包括姓名）", 0x39000E,
                resultMsg =>
                {
                    // The defaults are a fresh empty record and hasMoreData = true. A short reply
                    // or a timeout therefore reports more data pending. A loop driven by this flag
                    // has to check the result code to avoid repeating forever.
                    DevToPersonnelRecord resultValue = new DevToPersonnelRecord();
                    bool hasMoreData = true;
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 1)
                        {
                            // The `as` cast can make the record null even though the default was
                            // non-null, for example when item 0 is of another type.
                            resultValue = resultMsg.MessageData[0] as DevToPersonnelRecord;
                            hasMoreData = (bool)resultMsg.MessageData[1];
                        }
                        resultAction(resultMsg.Head.ResultCode, resultValue, hasMoreData);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, resultValue, hasMoreData);
                    }
                }, ip, count);
        }

        /// <summary>
        /// The ReadMark mode is sent as its int value. The reply's dictionary maps an int key to
        /// lists of CardRecord.
        /// </summary>
        public static void Cmd0xF3900010(string ip, ReadMark mode, Action<YKTResultCode, Dictionary<int, List<CardRecord>>, bool> resultAction)
        {
            Excute("F370 ~ F390 读取通行记录", 0x390010,
                resultMsg =>
                {
                    Dictionary<int, List<CardRecord>> resultValue = null;
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            resultValue = resultMsg.MessageData[0] as Dictionary<int, List<CardRecord>>;
                        }
                        // The bool here means finished, not more-data: it is the negation of
                        // HasFollowMsg. A reply with HasFollowMsg = true sends false, and the
                        // final reply sends true. This is the opposite sense to the flag in
                        // Cmd0xF390000E.
                        resultAction(resultMsg.Head.ResultCode, resultValue, !resultMsg.HasFollowMsg);
                    }
                    else
                    {
                        // On timeout the flag is false (not finished) and the dictionary is null.
                        // A caller waiting for true must also stop on the Timeout code.
                        resultAction(YKTResultCode.Timeout, resultValue, false);
                    }
                }, ip, (int)mode);
        }

        /// <summary>
        /// Returns a flat list of unread records from item 0. There is no follow-message flag, so
        /// only this one reply is handed to the caller.
        /// </summary>
        public static void Cmd0xF3900011(string ip, Action<YKTResultCode, List<CardRecord>> resultAction)
        {
            Excute("F370 ~ F390 读取未读普通通行记录", 0x390011,
                resultMsg =>
                {
                    List<CardRecord> resultValue = null;
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            resultValue = resultMsg.MessageData[0] as List<CardRecord>;
                        }
                        resultAction(resultMsg.Head.ResultCode, resultValue);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, resultValue);
                    }
                }, ip);
        }

        /// <summary>
        /// Sends only the IP. The header code is the whole result, and Cmd0xF3900013 and
        /// Cmd0xF3900014 follow the same pattern with their own codes.
        /// </summary>
        public static void Cmd0xF3900012(string ip, Action<YKTResultCode> resultAction)
        {
            Excute("F370 ~ F390 清除管理员", 0x390012,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, ip);
        }

        public static void Cmd0xF3900013(string ip, Action<YKTResultCode> resultAction)
        {
            Excute("F370 ~ F390 清除所有用户", 0x390013,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, ip);
        }

        public static void Cmd0xF3900014(string ip, Action<YKTResultCode> resultAction)
        {
            Excute("F370 ~ F390 清除所有记录", 0x390014,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, ip);
        }

        /// <summary>
        /// The DoorState value is passed to Excute as the command input. Only a result code comes
        /// back.
        /// </summary>
        public static void Cmd0xF3900015(string ip, DoorState state, Action<YKTResultCode> resultAction)
        {
            Excute("F370 ~ F390 执行门指令", 0x390015,
                resultMsg =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, ip, state);
        }

        /// <summary>
        /// Uploads intervals keyed by int and gets back one result code per key, again with no
        /// overall code.
        /// </summary>
        public static void Cmd0xF3900016(string ip, Dictionary<int, NoEntryTimeInterval> timeIntervalDic, Action<Dictionary<int, YKTResultCode>> resultAction)
        {
            Excute("F370 ~ F390 上传禁行时段", 0x390016,
                resultMsg =>
                {
                    // It starts as an empty dictionary, so a timeout or a reply with no items
                    // delivers an empty map rather than null.
                    Dictionary<int, YKTResultCode> resultValue = new Dictionary<int, YKTResultCode>();
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            // The `as` cast replaces the empty default with null if item 0 is not
                            // the expected dictionary type, so callers should still guard against
                            // null.
                            resultValue = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                        }
                        resultAction(resultValue);
                    }
                    else
                    {
                        resultAction(resultValue);
                    }
                }, ip, timeIntervalDic);
        }

        /// <summary>
        /// The groups to fetch come as a HashSet, so a repeated group number is sent once. The
        /// reply maps each key to its NoEntryTimeInterval.
        /// </summary>
        public static void Cmd0xF3900017(string ip, HashSet<int> groupList, Action<YKTResultCode, Dictionary<int, NoEntryTimeInterval>> resultAction)
        {
            Excute("F370 ~ F390 下载禁行时段", 0x390017,
                resultMsg =>
                {
                    Dictionary<int, NoEntryTimeInterval> resultValue = null;
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            resultValue = resultMsg.MessageData[0] as Dictionary<int, NoEntryTimeInterval>;
                        }
                        resultAction(resultMsg.Head.ResultCode, resultValue);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, resultValue);
                    }
                }, ip, groupList);
        }

        /// <summary>
        /// Sends a personnel record and a FeatureType. The callback gets the header code plus the
        /// record read back from item 0, which is null on timeout, on an empty reply or on a type
        /// mismatch.
        /// </summary>
        public static void Cmd0xF3900018(string ip, DevToPersonnelRecord record, FeatureType m_FeatureType, Action<YKTResultCode, DevToPersonnelRecord> resultAction)
        {
            Excute("F370 ~ F390 下载人员", 0x390018,
                resultMsg =>
                {
                    DevToPersonnelRecord resultValue = null;
                    if (resultMsg != null)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            resultValue = resultMsg.MessageData[0] as DevToPersonnelRecord;
                        }
                        resultAction(resultMsg.Head.ResultCode, resultValue);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, resultValue);
                    }
                }, ip, record, m_FeatureType);
        }
        #endregion
    }
}

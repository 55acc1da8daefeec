/*
 * Wraps individual controller commands as static methods. Each one hands Excute a descriptive
 * label, a numeric command code, a result callback and the command's parameters. It then turns the
 * returned result message into typed values for the caller's resultAction. No method returns a
 * value, and results reach the caller only through the callback. A null result message is mapped
 * to YKTResultCode.Timeout, and payload items are read from resultMsg.MessageData by position with
 * as casts, so a missing or mistyped item becomes null rather than an exception. Query commands
 * that can span several replies also pass a last-message flag derived from HasFollowMsg; no fields
 * are touched here, and each call builds its own callback closure.
 */
using System;
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Protocol;
using Selnetix.Communication;
using Selnetix.FC8800.Struct;
using Selnetix.S7.Struct;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 梯控器命令帮助类
    /// 专用于YKT相关操作
    /// </summary>
    public static partial class YKTCmdHelper
    {
        #region 门 U私有命令-清空授权卡信息

        /// <summary>
        /// 命令：清空授权卡信息
        /// </summary>
        /// <remarks>
        /// 清空该控制器中保存的所有授权卡
        /// </remarks>
        public static void Cmd0x58160033( Action<YKTResultCode> resultAction, params object[] paramList)
        {
            // Sends the clear-all-cards command with the caller's params forwarded unchanged; the
            // callback reads only the header result code from the reply.
            Excute("清空所有授权卡", 92364852, (resultMsg) =>
            {
                // A null message is the only case treated as a timeout; any non-null reply,
                // successful or failing, passes its own header code through.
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

        #endregion

        #region 门 U私有命令-预初始化设备信息

        /// <summary>
        /// 命令：预初始化设备信息
        /// </summary>
        /// <remarks>
        /// 预初始化设备信息，将设备信息改为无效状态，用于实现设备上线的手动添加功能
        /// </remarks>
        public static void Cmd0x58160034(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            // Same shape as the clear-cards command: a label, a command code, a code-only callback
            // and the forwarded parameter list.
            Excute("预初始化设备", 92364884, (resultMsg) =>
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

        #endregion

        #region 门 U私有命令-修改设置开锁时间

        /// <summary>
        /// 命令：修改设置开锁时间
        /// </summary>
        /// <remarks>
        /// 修改所有继电器接口的任务时长，1s~255s
        /// </remarks>
        public static void Cmd0x58160035(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            // The remarks give a 1s~255s range for the unlock duration, but this method does not
            // inspect the values; paramList goes to Excute as is.
            Excute("设置开锁时长", 92364887, (resultMsg) =>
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

        #endregion

        #region 门 U私有命令-修改继电器参数

        /// <summary>
        /// 命令：修改继电器参数
        /// </summary>
        /// <remarks>
        /// 修改8个继电器口的锁/常开的设置
        /// </remarks>
        public static void Cmd0x58160036(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            // Relay lock/normally-open settings in paramList are forwarded unchanged, and the
            // callback reports only the header result code.
            Excute("设置继电器参数", 92364888, (resultMsg) =>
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

        #endregion
        
        #region 门 U私有命令-获取设备状态信息和开门时长

        /// <summary>
        /// 命令：获取设备状态信息和开门时长
        /// </summary>
        /// <remarks>
        /// 获取设备状态信息和开门时长
        /// </remarks>
        public static void Cmd0x58160037(Action<YKTResultCode, PortStatusInfo64, List<ushort>> resultAction, params object[] paramList)
        {
            // Unlike the code-only commands, this callback unpacks two payload items in a fixed
            // order: port status in slot 0 and door-open times in slot 1.
            Excute("获取设备状态信息+开门时长", 92364889, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // Both outputs start null, so the caller receives null for any item the reply
                    // does not carry.
                    PortStatusInfo64 statusInfo = null;
                    List<ushort> doorOpenTime = null;

                    // Both items are required, so a reply with zero or one item gives null for
                    // both while the header code is still passed on; for example, Count == 1 skips
                    // this block entirely.
                    if (resultMsg.MessageData.Count > 1)
                    {
                        // as returns null instead of throwing when slot 0 holds another type, so a
                        // malformed reply shows up as a null status and not as an exception.
                        statusInfo = resultMsg.MessageData[0] as PortStatusInfo64;
                        // Slot 1 must be a List<ushort>; any other type also becomes null here.
                        doorOpenTime = resultMsg.MessageData[1] as List<ushort>;
                    }

                    resultAction(resultMsg.Head.ResultCode, statusInfo, doorOpenTime);
                }
                else
                {
                    // On a null message both data arguments are null alongside Timeout, so callers
                    // must null-check them before use.
                    resultAction(YKTResultCode.Timeout, null, null);
                }
            }, paramList);

        }

        #endregion
        
        #region 门 U私有命令-上传门的工作方式-梯控

        /// <summary>
        /// 命令：上传门的工作方式-梯控
        /// </summary>
        /// <remarks>
        /// 上传门的工作方式-梯控
        /// </remarks>
        public static void Cmd0x58160038(Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction, params object[] paramList)
        {
            // Upload command for the elevator-control door mode; the callback expects a
            // Dictionary<int, YKTResultCode> of per-entry result codes in slot 0 of the reply.
            Excute("上传门的工作方式-梯控", 92364826, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    Dictionary<int, YKTResultCode> resultData = null;
                    // Only slot 0 is read, and an empty MessageData leaves resultData null while
                    // the header code is still reported.
                    if (resultMsg.MessageData.Count > 0)
                    {
                        resultData = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                    }
                    // The header code is passed even when resultData is null, so a success code
                    // alone does not guarantee a dictionary.
                    resultAction(resultMsg.Head.ResultCode, resultData);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, null);
                }

            }, paramList);

        }

        #endregion

        #region 门 U私有命令-下载门的工作方式-梯控

        /// <summary>
        /// 命令：下载门的工作方式-梯控
        /// </summary>
        /// <remarks>
        /// 下载门的工作方式-梯控
        /// </remarks>
        public static void Cmd0x58160039(Action<YKTResultCode, List<CU5816ADoor>> resultAction, params object[] paramList)
        {
            // Download counterpart of the door-mode upload, with the same unpacking, but slot 0 is
            // expected to hold a List<CU5816ADoor>.
            Excute("下载门的工作方式-梯控", 92364827, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    List<CU5816ADoor> resultData = null;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // A payload of another type and an empty MessageData both leave resultData
                        // null.
                        resultData = resultMsg.MessageData[0] as List<CU5816ADoor>;
                    }
                    resultAction(resultMsg.Head.ResultCode, resultData);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, null);
                }

            }, paramList);

        }

        #endregion

        #region 门 U私有命令-上传定时锁定门-梯控

        /// <summary>
        /// 命令：上传定时锁定门-梯控
        /// </summary>
        /// <remarks>
        /// 上传定时锁定门-梯控
        /// </remarks>
        public static void Cmd0x5816003A(Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction, params object[] paramList)
        {
            // Same upload pattern as the door-mode upload, differing only in label and command
            // code; the reply dictionary is read from slot 0.
            Excute("上传定时锁定门-梯控", 92364828, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    Dictionary<int, YKTResultCode> resultData = null;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        resultData = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                    }
                    resultAction(resultMsg.Head.ResultCode, resultData);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, null);
                }

            }, paramList);

        }

        #endregion

        #region 门 U私有命令-下载定时锁定门-梯控

        /// <summary>
        /// 命令：下载定时锁定门-梯控
        /// </summary>
        /// <remarks>
        /// 下载定时锁定门-梯控
        /// </remarks>
        public static void Cmd0x5816003B(Action<YKTResultCode, List<CU5816ADoor>> resultAction, params object[] paramList)
        {
            // Download pattern with List<CU5816ADoor> in slot 0; only the label and command code
            // differ from the other downloads.
            Excute("下载定时锁定门-梯控", 92364829, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    List<CU5816ADoor> resultData = null;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        resultData = resultMsg.MessageData[0] as List<CU5816ADoor>;
                    }
                    resultAction(resultMsg.Head.ResultCode, resultData);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, null);
                }

            }, paramList);

        }

        #endregion

        #region 门 U私有命令-上传出门开关-梯控

        /// <summary>
        /// 命令：上传出门开关-梯控
        /// </summary>
        /// <remarks>
        /// 上传出门开关-梯控
        /// </remarks>
        public static void Cmd0x5816003C(Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction, params object[] paramList)
        {
            // Upload pattern again: slot 0 as a per-entry result dictionary, null when absent or
            // of another type.
            Excute("上传出门开关-梯控", 92364830, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    Dictionary<int, YKTResultCode> resultData = null;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        resultData = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                    }
                    resultAction(resultMsg.Head.ResultCode, resultData);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, null);
                }

            }, paramList);

        }

        #endregion

        #region 门 U私有命令-下载出门开关-梯控

        /// <summary>
        /// 命令：下载出门开关-梯控
        /// </summary>
        /// <remarks>
        /// 下载出门开关-梯控
        /// </remarks>
        public static void Cmd0x5816003D(Action<YKTResultCode, List<CU5816ADoor>> resultAction, params object[] paramList)
        {
            // Download pattern again: slot 0 as a door list, null when absent or of another type,
            // with the header code always passed.
            Excute("下载出门开关-梯控", 92364831, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    List<CU5816ADoor> resultData = null;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        resultData = resultMsg.MessageData[0] as List<CU5816ADoor>;
                    }
                    resultAction(resultMsg.Head.ResultCode, resultData);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, null);
                }

            }, paramList);

        }

        #endregion

        #region OS-S7 设置设备时间-60.通行控制器IP修改

        /// <summary>
        /// S7 设置设备时间
        /// </summary>
        /// <remarks>
        /// 设置设备时间
        /// </remarks>
        public static void Cmd0xS700001(S7CommInfo baseInfo, Action<YKTResultCode, S7CommInfo> resultAction)
        {
            // A null baseInfo skips the command entirely, so resultAction is never invoked for
            // that call.
            if (baseInfo != null)
            {
                // Declared outside the lambda and captured by it, so it stays null unless the
                // reply carries an S7CommInfo in slot 0.
                S7CommInfo commInfo = null;
                // baseInfo is passed as the only parameter to Excute, in place of a
                // caller-supplied params array.
                Excute("OS-S7 设置设备时间", 393729, (resultMsg) =>
                {
                    if (resultMsg != null && resultMsg.MessageData.Count > 0)
                    {
                        commInfo = resultMsg.MessageData[0] as S7CommInfo;
                    }


                    // A null message and an empty payload are handled separately. A non-null reply
                    // with no data still reports its own header code with a null commInfo, and
                    // only a null message becomes Timeout.
                    resultAction(resultMsg != null ? resultMsg.Head.ResultCode : YKTResultCode.Timeout, commInfo);
                }, baseInfo);
            }
        }

        #endregion

        #region OS-S7 查询控制器的日期、时间-60.通行控制器IP修改

        /// <summary>
        /// S7 查询控制器的日期、时间
        /// </summary>
        /// <remarks>
        /// 查询控制器的日期、时间
        /// </remarks>
        public static void Cmd0xS700002(S7CommInfo baseInfo, Action<YKTResultCode, S7CommInfo> resultAction)
        {
            // Same guard-and-unpack pattern as the set-time command, differing only in label and
            // command code.
            if (baseInfo != null)
            {
                S7CommInfo commInfo = null;
                Excute("OS-S7 查询控制器的日期、时间", 393730, (resultMsg) =>
                {
                    if (resultMsg != null && resultMsg.MessageData.Count > 0)
                    {
                        commInfo = resultMsg.MessageData[0] as S7CommInfo;
                    }


                    resultAction(resultMsg != null ? resultMsg.Head.ResultCode : YKTResultCode.Timeout, commInfo);
                }, baseInfo);
            }
        }

        #endregion

        #region OS-S7 时间校正-111.S7访梯接口通讯协议

        /// <summary>
        /// S7 时间校正
        /// </summary>
        /// <remarks>
        /// 时间校正
        /// </remarks>
        public static void Cmd0xS700003(S7SysInfo sysInfo, Action<YKTResultCode, S7SysInfo> resultAction)
        {
            // Uses S7SysInfo in place of S7CommInfo for both input and output; a null sysInfo
            // again means no Excute call and no callback.
            if (sysInfo != null)
            {
                S7SysInfo commInfo = null;
                Excute("OS-S7 时间校正", 393731, (resultMsg) =>
                {
                    if (resultMsg != null && resultMsg.MessageData.Count > 0)
                    {
                        commInfo = resultMsg.MessageData[0] as S7SysInfo;
                    }


                    resultAction(resultMsg != null ? resultMsg.Head.ResultCode : YKTResultCode.Timeout, commInfo);
                }, sysInfo);
            }
        }

        #endregion

        #region 添加卡（主卡，用户卡，次数卡）

        /// <summary>
        /// 添加卡:
        /// </summary>
        public static void Cmd0xS700025(string ip, CardAuthorize m_CardAuthorize, Action<YKTResultCode> resultAction)
        {
            // The parameter list is 3000, then ip, then m_CardAuthorize, so whatever reads these
            // parameters sees them in that order; the callback reports only the header code.
            Excute("添加卡（主卡，用户卡，次数卡）", 393765, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }

            }, 3000, ip, m_CardAuthorize);
        }

        #endregion

        #region OS-S7 根据卡号查询卡号集合
        /// <summary>
        /// S7 根据卡号查询卡号集合
        /// </summary>
        /// <remarks>
        /// 根据卡号查询卡号集合
        /// </remarks>
        public static void Cmd0xS700005(S7CommInfo commInfo, Action<YKTResultCode, List<CardInfo>, bool> resultAction)
        {
            // The bool handed to the caller is true when the reply has no follow-up message,
            // meaning this reply ends the result set.
            Excute("S7 根据卡号查询卡号集合", 393733, (resultMsg) =>
            {
                // Unlike the S7 set-time commands, an empty MessageData here is reported as
                // Timeout even when a reply arrived, and its header code is dropped.
                if (resultMsg != null
                    && resultMsg.MessageData.Count > 0)
                {
                    // For example, a reply with HasFollowMsg true gives false as the third
                    // argument, signalling that more results follow.
                    resultAction(resultMsg.Head.ResultCode,
                            resultMsg.MessageData[0] as List<CardInfo>, !resultMsg.HasFollowMsg);
                }
                else
                {
                    // The last flag is true here, marking the sequence as finished with a null
                    // list.
                    resultAction(YKTResultCode.Timeout, null, true);
                }

            }, commInfo);
        }

        #endregion

        #region OS-S7 根据姓名查询卡号集合-92.根据姓名查询卡号集合, 符合格式"L5234[SQL通配符%]"

        /// <summary>
        /// S7 根据姓名查询卡号集合
        /// </summary>
        /// <remarks>
        /// 根据姓名查询卡号集合, 符合格式"L5234[SQL通配符%]"
        /// </remarks>
        public static void Cmd0xS700006(S7CommInfo commInfo, Action<YKTResultCode, List<S7CommInfo>> resultAction)
        {
            // Name-based lookup; the remarks describe a name pattern with an SQL % wildcard,
            // carried inside commInfo and forwarded unchanged.
            Excute("S7 根据姓名查询卡号集合", 393734, (resultMsg) =>
            {
                // This query has no last-message flag, and an empty payload again maps to Timeout
                // with a null list.
                if (resultMsg != null
                    && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode,
                            resultMsg.MessageData[0] as List<S7CommInfo>);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, null);
                }

            }, commInfo);
        }

        #endregion

        #region OS-S7 删除全部用户卡资料-93.S7删除全部用户卡资料

        /// <summary>
        /// S7 删除全部用户卡资料
        /// </summary>
        /// <remarks>
        /// 删除全部用户卡资料
        /// </remarks>
        public static void Cmd0xS700007(S7SysInfo commInfo, Action<YKTResultCode> resultAction)
        {
            // Takes S7SysInfo in place of S7CommInfo; only the header code is reported back.
            Excute("S7 删除全部用户卡资料", 393735, (resultMsg) =>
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

        #endregion

        #region OS-S7 查询通行记录"L52008[SQL通配符_]"+操作类别

        /// <summary>
        /// S7 查询通行记录
        /// </summary>
        /// <remarks>
        /// 查询通行记录"L52008[SQL通配符_]"+操作类别
        /// </remarks>
        public static void Cmd0xS700008(S7CommInfo commInfo, Action<YKTResultCode, List<S7CommInfo>, bool> resultAction)
        {
            // Record query that returns a list plus a last-message flag, with separate handling
            // for failing codes.
            Excute("S7 查询通行记录", 393736, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // Data is used only when the header code passes YKTResultCodeHelper.IsOK and
                    // slot 0 exists.
                    if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode)
                        && resultMsg.MessageData.Count > 0)
                    {
                        resultAction(resultMsg.Head.ResultCode,
                              resultMsg.MessageData[0] as List<S7CommInfo>, !resultMsg.HasFollowMsg);
                        // Without this return the fallback call below would fire a second callback
                        // for the same reply.
                        return;
                    }
                    // A failing code or empty payload gives an empty, non-null list and true for
                    // last, so only a null message yields a null list from this method.
                    resultAction(resultMsg.Head.ResultCode,
                                  new List<S7CommInfo>(), true);

                }
                else
                {
                    // Timeout also sets last to true, so the caller sees the sequence as ended.
                    resultAction(YKTResultCode.Timeout, null, true);
                }
            }, commInfo);
        }

        #endregion

        #region OS-S7 删除全部记录

        /// <summary>
        /// S7 删除全部记录
        /// </summary>
        /// <remarks>
        /// 删除全部记录
        /// </remarks>
        public static void Cmd0xS700009(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            // Deletes all records on the device side, with code-only reply handling.
            Excute("S7 删除全部记录", 393737, (resultMsg) =>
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

        #endregion

        #region OS-S7 删除某日以前的记录

        /// <summary>
        /// S7 删除某日以前的记录
        /// </summary>
        /// <remarks>
        /// 删除某日以前的记录
        /// </remarks>
        public static void Cmd0xS70000A(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            // The cutoff date travels inside commInfo, and the callback reports only the header
            // code.
            Excute("S7 删除某日以前的记录", 393738, (resultMsg) =>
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

        #endregion

        #region OS-S7 设置禁行时段

        /// <summary>
        /// S7 设置禁行时段
        /// </summary>
        /// <remarks>
        /// 设置禁行时段
        /// </remarks>
        public static void Cmd0xS70000B(List<S7CommInfo> commInfoList, Action<YKTResultCode> resultAction)
        {
            // Takes a whole List<S7CommInfo> and passes it to Excute as one parameter, so several
            // periods go in a single call.
            Excute("S7 设置禁行时段", 393739, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, commInfoList);
        }

        #endregion

        #region OS-S7 删除禁行时段

        /// <summary>
        /// S7 删除禁行时段
        /// </summary>
        /// <remarks>
        /// 删除禁行时段
        /// </remarks>
        public static void Cmd0xS70000C(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            // Code-only handling; the period to delete is identified by the contents of commInfo.
            Excute("S7 删除禁行时段", 393740, (resultMsg) =>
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

        #endregion

        #region OS-S7 查询禁行时段

        /// <summary>
        /// S7 查询禁行时段
        /// </summary>
        /// <remarks>
        /// 查询禁行时段
        /// </remarks>
        public static void Cmd0xS70000D(S7CommInfo commInfo, Action<YKTResultCode, List<S7CommInfo>> resultAction)
        {
            // Query without a last flag; an empty payload keeps the header code and gives a null
            // list.
            Excute("S7 查询禁行时段", 393741, (resultMsg) =>
            {
                if (resultMsg != null
                    && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode,
                            resultMsg.MessageData[0] as List<S7CommInfo>);
                }
                else
                {
                    // Keeps the device's own code when the reply has no data, unlike the
                    // card-number query, which turns that case into Timeout.
                    resultAction(resultMsg != null ? resultMsg.Head.ResultCode : YKTResultCode.Timeout, null);
                }

            }, commInfo);
        }

        #endregion

        #region OS-S7 节假日功能设置

        /// <summary>
        /// S7 节假日功能设置
        /// </summary>
        /// <remarks>
        /// 节假日功能设置
        /// </remarks>
        public static void Cmd0xS70000E(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            // Code-only handling of the holiday-function setting carried in commInfo.
            Excute("S7 节假日功能设置", 393742, (resultMsg) =>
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

        #endregion

        #region OS-S7 增加节假日

        /// <summary>
        /// S7 增加节假日
        /// </summary>
        /// <remarks>
        /// 增加节假日
        /// </remarks>
        public static void Cmd0xS70000F(List<S7CommInfo> commInfoList, Action<YKTResultCode> resultAction)
        {
            // Holidays are added as a list in one Excute call, like the no-entry period setting.
            Excute("S7 增加节假日", 393743, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, commInfoList);
        }

        #endregion

        #region OS-S7 删除节假日

        /// <summary>
        /// S7 删除节假日
        /// </summary>
        /// <remarks>
        /// 删除节假日
        /// </remarks>
        public static void Cmd0xS700010(List<S7CommInfo> commInfoList, Action<YKTResultCode> resultAction)
        {
            // The holidays to delete also go as one list; only the header code comes back.
            Excute("S7 删除节假日", 393744, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, commInfoList);
        }

        #endregion

        #region OS-S7 查询节假日

        /// <summary>
        /// S7 查询节假日
        /// </summary>
        /// <remarks>
        /// 查询节假日
        /// </remarks>
        public static void Cmd0xS700011(S7CommInfo commInfo, Action<YKTResultCode, List<S7CommInfo>> resultAction)
        {
            // Same split as the period query: data from slot 0 when present, otherwise the header
            // code, or Timeout for a null message, with a null list.
            Excute("S7 查询节假日", 393745, (resultMsg) =>
            {
                if (resultMsg != null
                    && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode,
                            resultMsg.MessageData[0] as List<S7CommInfo>);
                }
                else
                {
                    resultAction(resultMsg != null ? resultMsg.Head.ResultCode : YKTResultCode.Timeout, null);
                }

            }, commInfo);
        }


        #endregion

        #region OS-S7 设置周假日

        /// <summary>
        /// S7 设置周假日
        /// </summary>
        /// <remarks>
        /// 设置周假日
        /// </remarks>
        public static void Cmd0xS700012(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            // Weekly holidays are set from a single commInfo, with code-only reply handling.
            Excute("S7 设置周假日", 393746, (resultMsg) =>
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

        #endregion

        #region OS-S7 修改用户通信密码

        /// <summary>
        /// S7 修改用户通信密码
        /// </summary>
        /// <remarks>
        /// 修改用户通信密码
        /// </remarks>
        public static void Cmd0xS700013(S7SysInfo commInfo, Action<YKTResultCode> resultAction)
        {
            // Takes S7SysInfo; the callback reports only the header code.
            Excute("S7 修改用户通信密码", 393747, (resultMsg) =>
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

        #endregion

        #region OS-S7 修改系统密码

        /// <summary>
        /// S7 修改系统密码
        /// </summary>
        /// <remarks>
        /// 修改系统密码
        /// </remarks>
        public static void Cmd0xS700014(S7SysInfo commInfo, Action<YKTResultCode> resultAction)
        {
            // Same code-only handling as the communication-password change, with its own label and
            // command code.
            Excute("S7 修改系统密码", 393748, (resultMsg) =>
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

        #endregion

        #region OS-S7 重置系统密码

        /// <summary>
        /// S7 重置系统密码
        /// </summary>
        /// <remarks>
        /// 重置系统密码
        /// </remarks>
        public static void Cmd0xS700015(S7SysInfo commInfo, Action<YKTResultCode, S7SysInfo> resultAction)
        {
            // Reset returns an S7SysInfo from slot 0; a cast mismatch yields null while the header
            // code is kept.
            Excute("S7 重置系统密码", 393749, (resultMsg) =>
            {
                if (resultMsg != null
                    && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode,
                            resultMsg.MessageData[0] as S7SysInfo);
                }
                else
                {
                    // A null message gives Timeout, and an empty payload keeps the reply's own
                    // code; both pass a null S7SysInfo.
                    resultAction(resultMsg != null ? resultMsg.Head.ResultCode : YKTResultCode.Timeout, null);
                }

            }, commInfo);
        }

        #endregion

        #region OS-S7 参数设置（单个）

        /// <summary>
        /// S7 参数设置（单个）
        /// </summary>
        /// <remarks>
        /// 参数设置（单个）
        /// </remarks>
        public static void Cmd0xS700016(S7CommInfo commInfo, Action<YKTResultCode> resultAction)
        {
            // A single parameter is carried in S7CommInfo; compare the S7SysInfo form below for
            // several parameters.
            Excute("S7 单个参数设置", 393750, (resultMsg) =>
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

        #endregion 

        #region OS-S7 参数设置（多个）

        /// <summary>
        /// S7 参数设置（多个）
        /// </summary>
        /// <remarks>
        /// 参数设置（多个）
        /// </remarks>
        public static void Cmd0xS700017(S7SysInfo sysInfo, Action<YKTResultCode> resultAction)
        {
            // Several parameters go in one S7SysInfo, and the reply handling is identical to the
            // single-parameter form.
            Excute("S7 多个参数设置", 393751, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, sysInfo);
        }

        #endregion


    }
}

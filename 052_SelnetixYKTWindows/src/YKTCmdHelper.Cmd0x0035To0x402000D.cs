/*
 * Wraps device and server commands as static methods. Each one calls Excute with a log text, a
 * message ID, a completion callback and its parameters. The callback turns the reply message into
 * a result code and, for queries, a typed payload read from MessageData[0]. Many callbacks turn a
 * null reply into YKTResultCode.MsgError. The DK402 methods that touch several settings nest
 * Excute calls inside each other's callbacks, so each request starts only after the previous reply
 * passes YKTResultCodeHelper.IsOK, and the chain stops at the first failure by reporting that
 * code. Methods that set a list of items send them one at a time through
 * CommFunction.AsynForeachList.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Threading;

using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.HCC;
using System.Windows;

namespace Selnetix.YKT.Windows
{
    public static partial class YKTCmdHelper
    {
        #region 命令 0x0035 巡更计划记录的添加/删除/修改

        /// <summary>
        /// 命令 0x0035 巡更计划记录的添加/删除/修改
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="paramList">参数列表</param>
        public static void Cmd0x0035(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            // Sends message ID 0x34 with the caller's parameters unchanged. The callback reports
            // only the reply's head result code, or MsgError when it receives null instead of a
            // message.
            Excute("添加/删除/修改 ，巡更计划记录", 0x34, (resultMsg) =>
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
            paramList);
        }

        #endregion

        #region 命令 0x0036 巡更签到记录的添加/删除/修改

        /// <summary>
        /// 命令 0x0036 巡更签到记录的添加/删除/修改
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="paramList">参数列表</param>
        public static void Cmd0x0036(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            // Same reply handling as Cmd0x0035 but with message ID 0x35: a null reply becomes
            // MsgError, otherwise the head result code is passed on unchanged.
            Excute("添加/删除/修改 ，巡更签到记录", 0x35, (resultMsg) =>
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
            paramList);
        }

        #endregion

        #region 命令 0x0037 添加 CU5816A 设备

        /// <summary>
        /// 命令 0x0037 添加 CU5816A 设备
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="paramList">参数列表</param>
        public static void Cmd0x0037(Action<YKTMessageBag> resultAction, params object[] paramList)
        {
            // The log text gets a name and type only when at least two parameters are given, and
            // both are read from the first parameter, which must then be a BaseObject. For
            // example, an object named A of type T appends "名称：A，类型：T" after the base text.
            string msgStr = "添加CU5816A设备";
            if (null != paramList && paramList.Length > 1)
            {
                msgStr += string.Format("   名称：{0}，类型：{1}",
                    (paramList[0] as BaseObject).Name,
                    (paramList[0] as BaseObject).ObjectType);
            }
            // The reply message is handed to the caller as is, with no null check and no
            // result-code extraction, so the caller receives a possibly null message and reads
            // Head.ResultCode itself.
            Excute(msgStr, 0x36, (resultMsg) =>
            {
                resultAction(resultMsg);
            },
            paramList);
        }

        #endregion

        #region 命令 0x0038 新增考勤数据到住建委

        /// <summary>
        /// 命令 0x0038 新增考勤数据到住建委
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="paramList">参数列表</param>
        public static void Cmd0x0038(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            // Message ID 0x37. A null reply becomes MsgError, otherwise the head result code is
            // reported.
            Excute("新增考勤数据到住建委", 0x37, (resultMsg) =>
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
            paramList);
        }

        #endregion

        #region 命令 0x0039 修改考勤数据到住建委

        /// <summary>
        /// 命令 0x0039 修改考勤数据到住建委
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="paramList">参数列表</param>
        public static void Cmd0x0039(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            // Message ID 0x38, with the same null-to-MsgError mapping as the neighbouring add and
            // delete commands.
            Excute("修改考勤数据到住建委", 0x38, (resultMsg) =>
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
            paramList);
        }

        #endregion

        #region 命令 0x003A 删除考勤数据到住建委

        /// <summary>
        /// 命令 0x003A 删除考勤数据到住建委
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="paramList">参数列表</param>
        public static void Cmd0x003A(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            // Message ID 0x39. Only the result code reaches the caller; any data in the reply is
            // ignored.
            Excute("删除考勤数据到住建委", 0x39, (resultMsg) =>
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
            paramList);
        }

        #endregion

        #region 命令 0x003B 查询考勤数据

        /// <summary>
        /// 命令 0x003B 查询考勤数据
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="paramList">参数列表</param>
        public static void Cmd0x003B(Action<YKTResultCode, List<HCCKQRecord>> resultAction, params object[] paramList)
        {
            Excute("查询考勤数据", 0x3A, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // The payload is taken whenever MessageData has an entry, without checking the
                    // result code. The as-cast gives null if that entry is not a
                    // List<HCCKQRecord>, so a null list can arrive with an OK code.
                    if (resultMsg.MessageData.Count > 0)
                    {
                        var returnData = resultMsg.MessageData[0] as List<HCCKQRecord>;
                        resultAction(resultMsg.Head.ResultCode, returnData);
                        return;
                    }
                    // A reply without data still passes its code through, paired with a null list.
                    // Callers must therefore treat a null list as "no records" as well as "error".
                    resultAction(resultMsg.Head.ResultCode, null);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, null);
                }
            },
            paramList);
        }

        #endregion

         #region 命令 0x003C 请假记录的添加/删除/修改

        /// <summary>
        /// 命令 0x003C 请假记录的添加/删除/修改
        /// </summary>
        /// <param name="cmdType">命令类型</param>
        /// <param name="holidayList">请假对象 列表</param>
        /// <param name="resultAction">操作结果回调</param>
        public static void Cmd0x003C(CmdType cmdType, List<CommHoliday> holidayList
            , Action<YKTResultCode> resultAction)
        {
            // Message ID 0x3B. The reply handling matches the other add/delete/modify commands.
            Excute("添加/删除/修改 ，请假记录", 0x3B, (resultMsg) =>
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
            new object[] { cmdType, holidayList });
        }

        #endregion

        #region 命令 0x00FD 搜索设备

        /// <summary>
        /// 命令 0x00FD 搜索设备
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="paramList">参数列表</param>
        public static void Cmd0x00FD(Action<YKTResultCode, Dictionary<string, BaseControllerParams>> resultAction, params object[] paramList)
        {
            Excute("搜索设备", 0xFD, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // The device dictionary is read only when the head reports success and data is
                    // present, so a failure code always comes with a null dictionary.
                    if (resultMsg.Head.IsSucceeded && resultMsg.MessageData.Count > 0)
                    {
                        var returnData = resultMsg.MessageData[0] as Dictionary<string, BaseControllerParams>;
                        resultAction(resultMsg.Head.ResultCode, returnData);
                        return;
                    }
                    resultAction(resultMsg.Head.ResultCode, null);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, null);
                }
            },
            paramList);
        }

        #endregion

        #region 命令 0x00FE 根据人员ID获取人员头像

        /// <summary>
        /// 命令 0x00FE 根据人员ID获取人员头像
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="paramList">参数列表</param>
        public static void Cmd0x00FE(Action<Dictionary<int, byte[]>> resultAction, params object[] paramList)
        {
            Excute("根据人员ID获取人员头像", 0xFE, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // Only the dictionary is returned, keyed by int with byte arrays as values. A
                    // null reply, a failed head and an empty MessageData all give null, so null is
                    // the only failure signal the caller sees.
                    if (resultMsg.Head.IsSucceeded)
                    {
                        if (resultMsg.MessageData.Count > 0)
                        {
                            var returnData = resultMsg.MessageData[0] as Dictionary<int, byte[]>;
                            resultAction(returnData);
                            return;
                        }
                        resultAction(null);
                    }
                    else
                    {
                        resultAction(null);
                        return;
                    }                  
                }
                else
                {
                    resultAction(null);
                }
            },
            paramList);
        }

        #endregion

        #region DK402专用命令

        #region 命令 0x4020001 设置系统参数

        /// <summary>
        /// 命令 0x4020001 设置系统参数
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="sysInfo">系统基本参数对象</param>
        public static void Cmd0x4020001(Action<YKTResultCode> resultAction, DK402SysInfo sysInfo)
        {
            // Four requests go out in order, all carrying the same sysInfo: 0x40220, then 0x40225,
            // 0x40221 and 0x40222. Each is sent only from the previous step's callback, after that
            // step's code passes IsOK. The first null reply gives MsgError and the first non-OK
            // code is reported as is, and each path through the chain ends in a single call to
            // resultAction.
            Excute("DK402 设置系统参数", 0x40220, (resultMsg) =>
            {
                if (resultMsg == null) { resultAction(YKTResultCode.MsgError); return; }
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    Excute("DK402 修改公共开门密码", 0x40225, (resultMsg2) =>
                    {
                        if (resultMsg2 == null) { resultAction(YKTResultCode.MsgError); return; }
                        if (YKTResultCodeHelper.IsOK(resultMsg2.Head.ResultCode))
                        {
                            Excute("DK402 设置系统功能选项", 0x40221,  (resultMsg3) =>
                            {
                                if (resultMsg3 == null) { resultAction(YKTResultCode.MsgError); return; }
                                if (YKTResultCodeHelper.IsOK(resultMsg3.Head.ResultCode))
                                {
                                    Excute("DK402 设置保存通行记录",  0x40222, (resultMsg4) =>
                                    {
                                        if (resultMsg4 == null) { resultAction(YKTResultCode.MsgError); return; }
                                        // The last step reports its own code whatever it is, so an
                                        // OK here means all four steps passed IsOK.
                                        resultAction(resultMsg4.Head.ResultCode);
                                    },
                                    sysInfo);
                                }
                                else
                                {
                                    resultAction(resultMsg3.Head.ResultCode);
                                }
                            },
                            sysInfo);
                        }
                        else
                        {
                            resultAction(resultMsg2.Head.ResultCode);
                        }
                    },
                    sysInfo);
                }
                else
                {
                    // The first step failed, so none of the three later requests is sent.
                    resultAction(resultMsg.Head.ResultCode);
                }
            },
            sysInfo);
        }

        #endregion

        #region 命令 0x4020002 查询通行信息

        /// <summary>
        /// 命令 0x4020002 查询通行信息
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="baseInfo">设备基本参数对象</param>
        public static void Cmd0x4020002(Action<YKTResultCode, Dictionary<ThroughType, List<DK402CommInfo>>> resultAction, DevBaseInfo baseInfo)
        {
            // throughDic is created fresh on each call and shared by the three nested callbacks.
            // It collects one entry per query that succeeded and is handed to the caller even on
            // failure, so it may hold fewer than three keys.
            Dictionary<ThroughType, List<DK402CommInfo>> throughDic = new Dictionary<ThroughType, List<DK402CommInfo>>();
            // excuteAction wraps one query against baseInfo. It turns a null reply into MsgError
            // with a null list, and reads MessageData[0] as the list only when the code passes
            // IsOK and data is present.
            Action<string, int, ThroughType, Action<YKTResultCode, List<DK402CommInfo>>> excuteAction = (cmdStr, msgID, type, finishAction) =>
            {
                Excute(cmdStr, msgID, (resultMsg) =>
                {
                    if (resultMsg == null) { finishAction(YKTResultCode.MsgError, null); return; }
                    List<DK402CommInfo> dataList = null;
                    if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode) && resultMsg.MessageData.Count > 0)
                    {
                        dataList = resultMsg.MessageData[0] as List<DK402CommInfo>;
                    }
                    finishAction(resultMsg.Head.ResultCode, dataList);
                },
                baseInfo);
            };

            // The queries run strictly in order: normally open, then normally closed, then
            // manager-card periods. Each next query starts only inside the previous callback after
            // an OK code. Example: if the second query fails, the caller receives that code and a
            // dictionary holding only the NormallyOpen list.
            excuteAction("DK402 查询常开时段", 0x4020D, ThroughType.NormallyOpen, (resultCode, resultList) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // Dictionary.Add throws on a duplicate key, but each key is added at most once
                    // per call because throughDic is new for every invocation.
                    throughDic.Add(ThroughType.NormallyOpen, resultList);
                    excuteAction("DK402 查询禁行时段", 0x40210, ThroughType.NormallyClose, (resultCode2, resultList2) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode2))
                        {
                            throughDic.Add(ThroughType.NormallyClose, resultList2);

                            excuteAction("DK402 查询主卡管理时段", 0x40217, ThroughType.ManagerCard, (resultCode3, resultList3) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode3))
                                {
                                    throughDic.Add(ThroughType.ManagerCard, resultList3);
                                }
                                // The final code is reported whether or not it is OK; the
                                // ManagerCard entry exists only when it is.
                                resultAction(resultCode3, throughDic);
                            });

                            // The return keeps the outer callback from also reporting, since the
                            // nested callback reports instead.
                            return;
                        }
                        resultAction(resultCode2, throughDic);
                    });
                    // Same reason: the second query's callback owns the report, so the outer path
                    // must not call resultAction again.
                    return;
                }
                resultAction(resultCode, throughDic);
            });
        }

        #endregion

        #region 命令 0x4020003 设置通行信息

        /// <summary>
        /// 命令 0x4020003 设置通行信息
        /// </summary>
        /// <param name="infoList">参数 列表</param>
        /// <param name="resultAction">操作结果回调</param>
        public static void Cmd0x4020003(List<DK402CommInfo> infoList, Action<YKTResultCode> resultAction)
        {
            // A null or empty list sends nothing, and in that case resultAction is not called by
            // this method.
            if (null != infoList && infoList.Count > 0)
            {
                CommFunction.AsynForeachList<DK402CommInfo>(infoList, (infoItem, nextAction) =>
                {
                    int msgID = 0;
                    // The item's State is read as the ThroughType that selects both the message ID
                    // and the log text below.
                    ThroughType tempThroughType = (ThroughType)infoItem.State;
                    // Group is shifted by 0x30 on the item object before sending; for example,
                    // group 2 is sent as 0x32. The object keeps the shifted value after the call.
                    infoItem.Group = (byte)(infoItem.Group + 0x30);

                    // A State that is none of the three listed cases leaves msgID at 0.
                    switch (tempThroughType)
                    {
                        case ThroughType.NormallyOpen:
                            msgID = 0x4020B;
                            break;
                        case ThroughType.NormallyClose:
                            msgID = 0x4020E;
                            break;
                        case ThroughType.ManagerCard:
                            msgID = 0x40214;
                            break;
                    }
                    
                    // The log text is built from the language manager's string for the
                    // ThroughType, so each item's entry names its own period kind.
                    Excute(string.Format("DK402 设置{0}", LanguageManager.GetString(tempThroughType)), msgID, (resultMsg) =>
                    {
                        if (resultMsg == null) { resultAction(YKTResultCode.MsgError); return; }
                        // Success calls nextAction to move on. The first failure reports its code
                        // and does not call nextAction, so this callback sends no further items.
                        if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                        {
                            nextAction();
                        }
                        else
                        {
                            resultAction(resultMsg.Head.ResultCode);
                        }
                    },
                    infoItem);
                },
                () =>
                {
                    // This completion callback, given to AsynForeachList, reports OK without
                    // consulting any reply itself.
                    resultAction(YKTResultCode.OK);
                });
            }
        }

        #endregion

        #region 命令 0x4020004 查询模式时段

        /// <summary>
        /// 命令 0x4020004 查询模式时段
        /// </summary>
        /// <param name="baseInfo">设备基本参数对象</param>
        /// <param name="resultAction">操作结果回调</param>
        public static void Cmd0x4020004(DevBaseInfo baseInfo, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            // Single query against baseInfo. A null reply gives MsgError and a null list;
            // otherwise the list is read only when the code passes IsOK and MessageData has an
            // entry.
            Excute("DK402 查询模式时段", 0x40213, (resultMsg) =>
            {
                if (resultMsg == null) { resultAction(YKTResultCode.MsgError, null); return; }
                List<DK402CommInfo> dataList = null;
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode) && resultMsg.MessageData.Count > 0)
                {
                    dataList = resultMsg.MessageData[0] as List<DK402CommInfo>;
                }
                resultAction(resultMsg.Head.ResultCode, dataList);
            },
            baseInfo);
        }

        #endregion

        #region 命令 0x4020005 设置模式时段

        /// <summary>
        /// 命令 0x4020005 设置模式时段
        /// </summary>
        /// <param name="infoList">参数 列表</param>
        /// <param name="resultAction">操作结果回调</param>
        public static void Cmd0x4020005(List<DK402CommInfo> infoList, Action<YKTResultCode> resultAction)
        {
            if (null != infoList && infoList.Count > 0)
            {
                // Same item-by-item pattern as Cmd0x4020003, but every item uses message ID
                // 0x40211, with no Group shift and no State-based choice of ID.
                CommFunction.AsynForeachList<DK402CommInfo>(infoList, (infoItem, nextAction) =>
                {
                    Excute("DK402 设置模式时段", 0x40211, (resultMsg) =>
                    {
                        // The reply's head is read directly in this callback; an OK code advances
                        // to the next item, and any other code is reported.
                        if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                        {
                            nextAction();
                        }
                        else
                        {
                            resultAction(resultMsg.Head.ResultCode);
                        }
                    },
                    infoItem);
                },
                () =>
                {
                    resultAction(YKTResultCode.OK);
                });
            }
        }

        #endregion

        #region 命令 0x4020006 查询组合时段

        /// <summary>
        /// 命令 0x4020006 查询组合时段
        /// </summary>
        /// <param name="baseInfo">设备基本参数对象</param>
        /// <param name="resultAction">操作结果回调</param>
        public static void Cmd0x4020006(DevBaseInfo baseInfo, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            // Message ID 0x4021A. The list stays null unless the code passes IsOK and data is
            // present, and the code is passed through either way.
            Excute("DK402 查询组合时段", 0x4021A, (resultMsg) =>
            {
                List<DK402CommInfo> dataList = null;
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode) && resultMsg.MessageData.Count > 0)
                {
                    dataList = resultMsg.MessageData[0] as List<DK402CommInfo>;
                }
                resultAction(resultMsg.Head.ResultCode, dataList);
            },
            baseInfo);
        }

        #endregion

        #region 命令 0x4020007 设置组合时段

        /// <summary>
        /// 命令 0x4020007 设置组合时段
        /// </summary>
        /// <param name="infoList">参数 列表</param>
        /// <param name="resultAction">操作结果回调</param>
        public static void Cmd0x4020007(List<DK402CommInfo> infoList, Action<YKTResultCode> resultAction)
        {
            if (null != infoList && infoList.Count > 0)
            {
                // Each combination-period item goes out as its own 0x40218 request, and the next
                // item is sent only after an OK code.
                CommFunction.AsynForeachList<DK402CommInfo>(infoList, (infoItem, nextAction) =>
                {
                    Excute("DK402 设置组合时段", 0x40218, (resultMsg) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                        {
                            nextAction();
                        }
                        else
                        {
                            resultAction(resultMsg.Head.ResultCode);
                        }
                    },
                    infoItem);
                },
                () =>
                {
                    // Reported once the item callbacks have finished, through the completion
                    // callback given to AsynForeachList.
                    resultAction(YKTResultCode.OK);
                });
            }
        }

        #endregion

        #region 命令 0x4020008 查询节假日

        /// <summary>
        /// 命令 0x4020008 查询节假日
        /// </summary>
        /// <param name="baseInfo">设备基本参数对象</param>
        /// <param name="resultAction">操作结果回调</param>
        public static void Cmd0x4020008(DevBaseInfo baseInfo, Action<YKTResultCode, List<DK402CommInfo>> resultAction)
        {
            // Message ID 0x4021E, read like the other period queries: the list is taken only on an
            // IsOK code with data present.
            Excute("DK402 查询节假日", 0x4021E, (resultMsg) =>
            {
                List<DK402CommInfo> dataList = null;
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode) && resultMsg.MessageData.Count > 0)
                {
                    dataList = resultMsg.MessageData[0] as List<DK402CommInfo>;
                }
                resultAction(resultMsg.Head.ResultCode, dataList);
            },
            baseInfo);
        }

        #endregion

        #region 命令 0x4020009 设置节假日功能

        /// <summary>
        /// 命令 0x4020009 设置节假日功能
        /// </summary>
        /// <param name="info">节假日信息</param>
        /// <param name="resultAction">操作结果回调</param>
        public static void Cmd0x4020009(DK402CommInfo info, Action<YKTResultCode> resultAction)
        {
            // A null info is rejected locally with LackParamsError and nothing is sent. Otherwise
            // the reply's head code is passed through unchanged.
            if (null != info)
            {
                Excute("DK402 设置节假日功能", 0x4021B, (resultMsg) =>
                {
                    resultAction(resultMsg.Head.ResultCode);
                },
                info);
            }
            else
            {
                resultAction(YKTResultCode.LackParamsError);
            }
        }

        #endregion

        #region 命令 0x402000A DK402 查询全部同行记录

        /// <summary>
        /// 命令 0x402000A DK402 查询全部同行记录
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="baseInfo">设备基础参数</param>
        public static void Cmd0x402000A(DevBaseInfo baseInfo, Action<YKTResultCode, List<DK402CommInfo>, bool> resultAction)
        {
            // A null baseInfo sends nothing, and the callback is not called.
            if (null != baseInfo)
            {
                // infoList starts empty, so a reply without MessageData gives the caller an empty
                // list rather than null. The as-cast can still replace it with null when the entry
                // has another type.
                List<DK402CommInfo> infoList = new List<DK402CommInfo>();
                Excute("DK402 查询全部同行记录", 0x40206, (resultMsg) =>
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        infoList = resultMsg.MessageData[0] as List<DK402CommInfo>;
                    }
                    // The head's HasFollowMsg flag is passed unchanged as the bool argument, next
                    // to the code and whatever list was read.
                    resultAction(resultMsg.Head.ResultCode, infoList, resultMsg.Head.HasFollowMsg);
                },
                baseInfo);
            }
        }

        #endregion

        #region 命令 0x402000B DK402 获取设备时间

        /// <summary>
        /// 命令 0x402000B DK402 获取设备时间
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="baseInfo">设备基础参数</param>
        public static void Cmd0x402000B(DevBaseInfo baseInfo, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            // Same guard as the record query: a null baseInfo sends nothing and no callback runs.
            if (null != baseInfo)
            {
                // commInfo stays null unless MessageData has an entry of type DK402CommInfo. The
                // code is passed on regardless of success.
                DK402CommInfo commInfo = null;
                Excute("DK402 获取设备时间", 0x4022D, (resultMsg) =>
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        commInfo = resultMsg.MessageData[0] as DK402CommInfo;
                    }
                    resultAction(resultMsg.Head.ResultCode, commInfo);
                },
                baseInfo);
            }
        }

        #endregion

        #region 命令 0x402000C DK402 设置设备时间

        /// <summary>
        /// 命令 0x402000C DK402 设置设备时间
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="baseInfo">设备基础参数</param>
        public static void Cmd0x402000C(DevBaseInfo baseInfo, Action<YKTResultCode, DK402CommInfo> resultAction)
        {
            if (null != baseInfo)
            {
                DK402CommInfo commInfo = null;
                // Setting the time reads the reply the same way as the time query, with message ID
                // 0x4022C, so the caller may also get back the DK402CommInfo the reply carries.
                Excute("DK402 设置设备时间", 0x4022C, (resultMsg) =>
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        commInfo = resultMsg.MessageData[0] as DK402CommInfo;
                    }
                    resultAction(resultMsg.Head.ResultCode, commInfo);
                },
                baseInfo);
            }
        }

        #endregion

        #region 命令 0x402000D DK402 设置输出信号

        /// <summary>
        /// 命令 0x402000D DK402 设置输出信号
        /// </summary>
        /// <param name="resultAction">操作结果回调</param>
        /// <param name="sysInfo">DK402 系统信息</param>
        public static void Cmd0x402000D(DK402SysInfo sysInfo, Action<YKTResultCode, DK402SysInfo> resultAction)
        {
            if (null != sysInfo)
            {
                // The reply's first data entry, cast to DK402SysInfo, is returned with the head
                // code. It is null when there is no entry or the entry has another type.
                DK402SysInfo commInfo = null;
                Excute("DK402 设置输出信号", 0x40223, (resultMsg) =>
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        commInfo = resultMsg.MessageData[0] as DK402SysInfo;
                    }
                    resultAction(resultMsg.Head.ResultCode, commInfo);
                },
                sysInfo);
            }
        }

        #endregion

        #endregion
    }
}

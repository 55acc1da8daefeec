/*
 * Wraps F395–F398 and F396 device commands in static methods that each pass a descriptive label, a
 * numeric command code, a reply callback and an ordered argument array to YKTCmdHelper.Excute. The
 * reply callback turns the returned message into typed values for the caller's resultAction. On a
 * null message it reports YKTResultCode.MsgError with default values; the log query reports null
 * and true instead. Otherwise it forwards the header's ResultCode with items read by index from
 * MessageData, but only when Count exceeds a fixed threshold, so a short reply yields defaults. No
 * method stores anything, and the order of items in each argument array and in MessageData is
 * positional.
 */
using Selnetix.Communication;
using Selnetix.F396.Struct;
using Selnetix.F398.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 一卡通指令调用帮助类
    /// </summary>
    public static partial class YKTCmdHelper
    {
        #region Function

        #region F398指令

        /// <summary>
        /// F395 ~ F398 获取过闸流水日志
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="dbType">dbType</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF398000A(
            string ip
            , int dbType
            , Action<List<FaceRecord>, bool> resultAction)
        {
            // The callback forwards only the list and the flag; Head.ResultCode is never passed on
            // for this command, unlike the others here.
            YKTCmdHelper.Excute("F395 ~ F398 获取过闸流水日志", 0x39800A, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // isPassGate defaults to true and keeps that value whenever fewer than two
                    // items were unpacked.
                    var
                    isPassGate = true;
                    List<FaceRecord>
                    list = null;

                    // Both items are needed, so Count must be at least two; with a Count of 1
                    // neither is read and the caller gets (null, true).
                    if (resultMsg.MessageData.Count > 1)
                    {
                        // `as` yields null when item 0 is not a List<FaceRecord>, so a type
                        // mismatch reaches the caller as a null list rather than an exception.
                        list = resultMsg.MessageData[0] as List<FaceRecord>;
                        // Unboxing item 1 needs a boxed bool: a null item throws
                        // NullReferenceException and any other type throws InvalidCastException,
                        // both inside the callback.
                        isPassGate = (bool)resultMsg.MessageData[1];
                    }

                    resultAction(list, isPassGate);
                }
                else
                {
                    // These are the same values the defaults above produce, so a null reply and a
                    // reply with fewer than two items give the caller identical arguments.
                    resultAction(null, true);
                }
            }
            , new object[] { ip, dbType });
        }

        /// <summary>
        /// F395 ~ F398 删除过闸流水日志
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="queryTime">queryTime</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF398000B(
            string ip
            , DateTime queryTime
            , Action<YKTResultCode> resultAction)
        {
            // Only ip and queryTime go into the argument array; the callback reduces the reply to
            // a single result code.
            YKTCmdHelper.Excute("F395 ~ F398 删除过闸流水日志", 0x39800B, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // The header's ResultCode is passed through unchanged, and no MessageData is
                    // read for this command.
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    // A null reply is reported as MsgError so the callback always
                    // receives a code, even when no message came back.
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip, queryTime });
        }

        /// <summary>
        /// F395 ~ F398 设置过闸数据自动上传的URL
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="useUploadPhoto">是否使用原图上传</param>
        /// <param name="useRetainUploaded">是否使用保留已上传的数据</param>
        /// <param name="url">url</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF398000C(
            string ip
            , bool useUploadPhoto
            , bool useRetainUploaded
            , string url
            , Action<YKTResultCode> resultAction)
        {
            // The array is ordered ip, url, useUploadPhoto, useRetainUploaded, which differs from
            // the parameter order; values are taken by index, so reordering the array changes
            // which value lands in which slot.
            YKTCmdHelper.Excute("F395 ~ F398 设置过闸数据自动上传的URL", 0x39800C, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip, url, useUploadPhoto, useRetainUploaded });
        }

        /// <summary>
        /// F395 ~ F398 获取过闸数据自动上传的URL
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF398000D(
            string ip
            , Action<YKTResultCode, string, bool, bool> resultAction)
        {
            // Reads back the three values Cmd0xF398000C sends, in the same order as that method's
            // array after ip: url, then useUploadPhoto, then useRetainUploaded.
            YKTCmdHelper.Excute("F395 ~ F398 获取过闸数据自动上传的URL", 0x39800D, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    string
                      url = null;
                    // Both flags start false, so a reply with too few items reports them as off
                    // together with a null url.
                    bool
                    useUploadPhoto = false
                    , useRetainUploaded = false;

                    // All three items must be present (Count of at least three); a reply carrying
                    // exactly two items still yields null, false, false.
                    if (resultMsg.MessageData.Count > 2)
                    {
                        // A direct cast: a null item 0 passes through as null, but an item of
                        // another type throws InvalidCastException.
                        url = (string)resultMsg.MessageData[0];
                        // Items 1 and 2 must be boxed bools; a null or differently typed item
                        // throws during unboxing rather than falling back to false.
                        useUploadPhoto = (bool)resultMsg.MessageData[1];
                        useRetainUploaded = (bool)resultMsg.MessageData[2];
                    }

                    // ResultCode is forwarded whether or not the three values were unpacked, so a
                    // null url alone does not show whether the header code was an error.
                    resultAction(resultMsg.Head.ResultCode, url, useUploadPhoto, useRetainUploaded);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, null, false, false);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F395 ~ F398  重启终端设备
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF398000E(
            string ip
            , Action<YKTResultCode> resultAction)
        {
            // Like every code-only command here, only ip goes out and the caller receives the
            // header code, or MsgError when no reply came back.
            YKTCmdHelper.Excute("F395 ~ F398  重启终端设备", 0x39800E, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F395 ~ F398  开闸
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF398000F(
            string ip
            , Action<YKTResultCode> resultAction)
        {
            YKTCmdHelper.Excute("F395 ~ F398  开闸", 0x39800F, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F395 ~ F398  配置心跳URL
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="keepalive">keepalive</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3980010(
            string ip
            , Keepalive keepalive
            , Action<YKTResultCode> resultAction)
        {
            // As with every method here, the code passed differs from the hex in the method name:
            // Cmd0xF3980010 sends 0x398010, and Cmd0xF398000A sent 0x39800A. The Keepalive object
            // is placed in the array as given, with no null check.
            YKTCmdHelper.Excute("F395 ~ F398  配置心跳URL", 0x398010, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip, keepalive });
        }

        /// <summary>
        /// F395 ~ F398  获取心跳URL
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3980011(
            string ip
            , Action<YKTResultCode, Keepalive> resultAction)
        {
            YKTCmdHelper.Excute("F395 ~ F398  获取心跳URL", 0x398011, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // keepalive stays null when the reply has no items or when item 0 is not a
                    // Keepalive, because `as` turns a type mismatch into null.
                    Keepalive
                    keepalive = null;

                    if (resultMsg.MessageData.Count > 0)
                    {
                        keepalive = resultMsg.MessageData[0] as Keepalive;
                    }

                    // The code and a possibly null Keepalive arrive together, so a caller needs to
                    // check both before using the object.
                    resultAction(resultMsg.Head.ResultCode, keepalive);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, null);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F395 ~ F398  更新终端
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="url">url</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3980012(
            string ip
            , string url
            , Action<YKTResultCode> resultAction)
        {
            // Sends ip and url in that order and reports only the result code.
            YKTCmdHelper.Excute("F395 ~ F398  更新终端", 0x398012, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip, url });
        }

        /// <summary>
        /// F395 ~ F398  检查照片是否可用、重复
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="photo">photo</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3980013(
            string ip
            , string photo
            , Action<YKTResultCode, PhotoCheck> resultAction)
        {
            // The photo string is put into the array unchanged; this method neither inspects nor
            // checks it.
            YKTCmdHelper.Excute("F395 ~ F398  检查照片是否可用、重复", 0x398013, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    PhotoCheck
                    photoCheck = null;

                    if (resultMsg.MessageData.Count > 0)
                    {
                        // PhotoCheck comes from item 0 via `as`, so a missing or mistyped item
                        // gives null rather than an exception.
                        photoCheck = resultMsg.MessageData[0] as PhotoCheck;
                    }

                    resultAction(resultMsg.Head.ResultCode, photoCheck);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, null);
                }
            }
            , new object[] { ip, photo });
        }

        /// <summary>
        /// F395 ~ F398  拍照
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="tipsBefore">tipsBefore</param>
        /// <param name="tipsAfter">tipsAfter</param>
        /// <param name="count">count</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3980014(
            string ip
            , string tipsBefore
            , string tipsAfter
            , int count
            , Action<YKTResultCode, string> resultAction)
        {
            // The array carries ip, tipsBefore, tipsAfter and count in parameter order; count is
            // boxed as an int and is not range-checked here, so zero or a negative value goes to
            // Excute as is.
            YKTCmdHelper.Excute("F395 ~ F398  拍照", 0x398014, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    string
                    outputPath = null;

                    if (resultMsg.MessageData.Count > 0)
                    {
                        // A direct string cast: a null item stays null, but an item of any other
                        // type throws InvalidCastException inside the callback.
                        outputPath = (string)resultMsg.MessageData[0];
                    }

                    // outputPath is null when the reply had no items, and ResultCode is forwarded
                    // either way.
                    resultAction(resultMsg.Head.ResultCode, outputPath);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, null);
                }
            }
            , new object[] { ip, tipsBefore, tipsAfter, count });
        }

        /// <summary>
        /// F395 ~ F398  恢复出厂设置(未启用)
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3980015(
            string ip
            , Action<YKTResultCode> resultAction)
        {
            // Handled like the other code-only commands: ip goes out, and the header code or
            // MsgError comes back.
            YKTCmdHelper.Excute("F395 ~ F398  恢复出厂设置(未启用)", 0x398015, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F395 ~ F398  设置访客模式
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3980016(
            string ip
            , VisitorConfig m_VisitorConfig
            , Action<YKTResultCode> resultAction)
        {
            // The VisitorConfig is passed as the second array element without a null check; the
            // reply is reduced to its code.
            YKTCmdHelper.Excute("F395 ~ F398  设置访客模式", 0x398016, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip, m_VisitorConfig });
        }

        /// <summary>
        /// F395 ~ F398  获取访客模式配置信息
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3980017(
            string ip
            , Action<YKTResultCode, VisitorConfig> resultAction)
        {
            YKTCmdHelper.Excute("F395 ~ F398  获取访客模式配置信息", 0x398017, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    VisitorConfig
                    visitorConfig = null;

                    if (resultMsg.MessageData.Count > 0)
                    {
                        // Unlike most reads here, this is a direct cast: a null item stays null,
                        // but a non-null item of another type throws InvalidCastException instead
                        // of becoming null.
                        visitorConfig = (VisitorConfig)resultMsg.MessageData[0];
                    }

                    resultAction(resultMsg.Head.ResultCode, visitorConfig);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, null);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F395 ~ F398  设置设备信息
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="setNetInfo">setNetInfo</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3980018(
            string ip
            , SetNetInfo setNetInfo
            , Action<YKTResultCode> resultAction)
        {
            // Forwards the SetNetInfo object as given after ip and reports only the result code.
            YKTCmdHelper.Excute("F395 ~ F398  设置设备信息", 0x398018, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip, setNetInfo });
        }

        /// <summary>
        /// F395 ~ F398  设置语言
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="setLanguageInfo">setLanguageInfo</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3980019(
            string ip
            , SetLanguageInfo setLanguageInfo
            , Action<YKTResultCode> resultAction)
        {
            // Same pattern for SetLanguageInfo: the object follows ip in the array, and only the
            // code comes back.
            YKTCmdHelper.Excute("F395 ~ F398  设置语言", 0x398019, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip, setLanguageInfo });
        }

        /// <summary>
        /// F395 ~ F398 获取所有过闸人员信息（F395）
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="count">count</param>
        /// <param name="offset">offset</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF398001A(
            string ip
            , int count
            , int offset
            , Action<YKTResultCode, int, int, int, List<PersonnelInfo>> resultAction)
        {
            // count is placed before offset in the array; swapping them would send each value in
            // the other's slot.
            YKTCmdHelper.Excute("F395 ~ F398 获取所有过闸人员信息（F395）", 0x39801A, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // All three counters default to 0, which is also what a null reply reports.
                    int
                    total = 0
                    , start = 0
                    , end = 0;
                    List<PersonnelInfo>
                    list = null;

                    // Four items are required (Count of at least four); with only three, the
                    // counters stay 0 and the list null even though those items arrived.
                    if (resultMsg.MessageData.Count > 3)
                    {
                        // Items 0 to 2 must be boxed ints: unboxing a boxed long, a short or a
                        // null throws, so these slots must hold int values exactly.
                        total = (int)resultMsg.MessageData[0];
                        start = (int)resultMsg.MessageData[1];
                        end = (int)resultMsg.MessageData[2];
                        // The list uses `as`, so a type mismatch here yields null while the
                        // counters read above are kept. For example, items (120, 0, 49,
                        // someOtherObject) give total 120, start 0, end 49 and a null list.
                        list = resultMsg.MessageData[3] as List<PersonnelInfo>;
                    }

                    // ResultCode is forwarded with the counters even when they were left at 0.
                    resultAction(resultMsg.Head.ResultCode, total, start, end, list);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, 0, 0, 0, null);
                }
            }
            , new object[] { ip, count, offset });
        }

        #endregion //F398指令

        #region F396指令

        /// <summary>
        /// F396 获取设备基本信息
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3960001(
            string ip
            , Action<YKTResultCode, DevBaseInfoRecordF396> resultAction)
        {
            // Only ip is sent; the reply is expected to carry a single device-info record in item
            // 0.
            YKTCmdHelper.Excute("F396 获取设备基本信息", 0x396001, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    DevBaseInfoRecordF396
                    record = null;

                    if (resultMsg.MessageData.Count > 0)
                    {
                        // `as` gives null for a missing or mistyped record, and the code is still
                        // forwarded.
                        record = resultMsg.MessageData[0] as DevBaseInfoRecordF396;
                    }

                    resultAction(resultMsg.Head.ResultCode, record);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, null);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F396 获取已注册人员列表
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3960002(string ip, Action<YKTResultCode, Dictionary<string, string>, bool> resultAction)
        {
            YKTCmdHelper.Excute("F396 获取已注册人员列表", 0x396002, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // The flag defaults to true and keeps that value on a null reply as well.
                    var
                    isRecord = true;
                    Dictionary<string, string>
                    list = null;

                    if (resultMsg.MessageData.Count > 0)
                    {
                        // `as` turns a non-dictionary item 0 into a null dictionary.
                        list = resultMsg.MessageData[0] as Dictionary<string, string>;
                        // Item 1 must be a boxed bool for this unboxing to succeed.
                        isRecord = (bool)resultMsg.MessageData[1];
                    }

                    resultAction(resultMsg.Head.ResultCode, list, isRecord);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, null, true);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F396 上传人员到设备
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="recordList">recordList</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3960003(
            string ip
            , List<PersonnelRecordF396> recordList
            , Action<YKTResultCode, bool> resultAction)
        {
            // The record list is sent as one array element; its entries are not counted or checked
            // here, so an empty or null list is handed on unchanged.
            YKTCmdHelper.Excute("F396 上传人员到设备", 0x396003, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // isSuccess defaults to true, so a reply with no items and a null reply both
                    // report true; only an explicit false in item 0 reports false.
                    var
                    isSuccess = true;

                    if (resultMsg.MessageData.Count > 0)
                    {
                        isSuccess = (bool)resultMsg.MessageData[0];
                    }

                    resultAction(resultMsg.Head.ResultCode, isSuccess);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, true);
                }
            }
            , new object[] { ip, recordList });
        }

        /// <summary>
        /// F396 下载人员
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="machineIDList">machineIDList</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3960004(
            string ip
            , List<string> machineIDList
            , Action<YKTResultCode, List<PersonnelRecordF396>, bool> resultAction)
        {
            // machineIDList is sent as a single array element, null or empty included.
            YKTCmdHelper.Excute("F396 下载人员", 0x396004, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    var
                    isRecord = true;
                    List<PersonnelRecordF396>
                    list = null;

                    // Two items are needed; item 0 is read with `as`, while item 1 must be a boxed
                    // bool.
                    if (resultMsg.MessageData.Count > 1)
                    {
                        list = resultMsg.MessageData[0] as List<PersonnelRecordF396>;
                        isRecord = (bool)resultMsg.MessageData[1];
                    }

                    resultAction(resultMsg.Head.ResultCode, list, isRecord);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, null, true);
                }
            }
            , new object[] { ip, machineIDList });
        }

        /// <summary>
        /// F396  删除人员（全部）
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="machineIDList">machineIDList</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3960005(
            string ip
            , List<string> machineIDList
            , Action<YKTResultCode> resultAction)
        {
            // Although a list of IDs is sent, the callback reports only a code, so the caller gets
            // no per-entry outcome.
            YKTCmdHelper.Excute("F396  删除人员（全部）", 0x396005, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip, machineIDList });
        }

        /// <summary>
        /// F396  采集记录
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="m_GetLogDataRecord">m_GetLogDataRecord</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3960006(
            string ip
            , GetLogDataRecord m_GetLogDataRecord
            , Action<YKTResultCode, List<LogDataInfoRecord>, bool> resultAction)
        {
            // The GetLogDataRecord is forwarded as given; the reply is unpacked like the other
            // list-plus-flag commands.
            YKTCmdHelper.Excute("F396  采集记录", 0x396006, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    var
                    isSuccess = true;
                    List<LogDataInfoRecord>
                    list = null;

                    // Count must reach two before either value is read; otherwise the caller gets
                    // a null list and true.
                    if (resultMsg.MessageData.Count > 1)
                    {
                        list = resultMsg.MessageData[0] as List<LogDataInfoRecord>;
                        isSuccess = (bool)resultMsg.MessageData[1];
                    }

                    resultAction(resultMsg.Head.ResultCode, list, isSuccess);
                }
                else
                {
                    // On a null reply, isSuccess is reported as true alongside MsgError, so the
                    // code has to be checked before the flag.
                    resultAction(YKTResultCode.MsgError, null, true);
                }
            }
            , new object[] { ip, m_GetLogDataRecord });
        }

        /// <summary>
        /// F396  删除所有记录数据
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3960007(
            string ip
            , Action<YKTResultCode> resultAction)
        {
            YKTCmdHelper.Excute("F396  删除所有记录数据", 0x396007, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F396  同步时间
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3960008(
            string ip
            , Action<YKTResultCode> resultAction)
        {
            // Only ip is sent; this method puts no time value into the argument array.
            YKTCmdHelper.Excute("F396  同步时间", 0x396008, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F396  重启设备
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3960009(
            string ip
            , Action<YKTResultCode> resultAction)
        {
            // Code-only pattern: ip alone goes out, and the header code or MsgError comes back.
            YKTCmdHelper.Excute("F396  重启设备", 0x396009, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F396  清楚设备管理员
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF396000A(
            string ip
            , Action<YKTResultCode> resultAction)
        {
            YKTCmdHelper.Excute("F396  清楚设备管理员", 0x39600A, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F396  远程进入注册界面
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="m_EnterEnrollRecord">m_EnterEnrollRecord</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF396000B(
            string ip
            , EnterEnrollRecord m_EnterEnrollRecord
            , Action<YKTResultCode> resultAction)
        {
            // The EnterEnrollRecord is placed after ip in the array, and the outcome is reported
            // only through the result code.
            YKTCmdHelper.Excute("F396  远程进入注册界面", 0x39600B, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip, m_EnterEnrollRecord });
        }

        /// <summary>
        /// F396  设置设备参数
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="m_DevParamsInfoRecordF396">m_DevParamsInfoRecordF396</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF396000C(
            string ip
            , DevParamsInfoRecordF396 m_DevParamsInfoRecordF396
            , Action<YKTResultCode> resultAction)
        {
            // The parameter record is sent as given; Cmd0xF396000D reads the same record type
            // back.
            YKTCmdHelper.Excute("F396  设置设备参数", 0x39600C, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip, m_DevParamsInfoRecordF396 });
        }

        /// <summary>
        /// F396  获取设备参数
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF396000D(
            string ip
            , Action<YKTResultCode, DevParamsInfoRecordF396> resultAction)
        {
            YKTCmdHelper.Excute("F396  获取设备参数", 0x39600D, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    DevParamsInfoRecordF396
                    record = null;

                    if (resultMsg.MessageData.Count > 0)
                    {
                        // `as` gives null when item 0 is absent or not a DevParamsInfoRecordF396,
                        // and ResultCode is forwarded regardless.
                        record = resultMsg.MessageData[0] as DevParamsInfoRecordF396;
                    }

                    resultAction(resultMsg.Head.ResultCode, record);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, null);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F396  恢复出厂设置
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF396000E(
            string ip
            , Action<YKTResultCode> resultAction)
        {
            YKTCmdHelper.Excute("F396  恢复出厂设置", 0x39600E, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip });
        }

        /// <summary>
        /// F396  设置继电器状态
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="m_DoorStatus">m_DoorStatus</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF396000F(
            string ip
            , DoorStatus m_DoorStatus
            , Action<YKTResultCode> resultAction)
        {
            // Sends the DoorStatus after ip and reports only the result code.
            YKTCmdHelper.Excute("F396  设置继电器状态", 0x39600F, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip, m_DoorStatus });
        }

        /// <summary>
        /// F396  采集分页记录
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="m_GetPageLogDataRecord">m_GetPageLogDataRecord</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3960010(
            string ip
            , GetPageLogDataRecord m_GetPageLogDataRecord
            , Action<YKTResultCode, List<LogDataInfoRecord>> resultAction)
        {
            // Unlike Cmd0xF3960006, this paged read returns no flag: one item is enough, and only
            // the list is delivered.
            YKTCmdHelper.Excute("F396  采集分页记录", 0x396010, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    List<LogDataInfoRecord>
                    list = null;

                    if (resultMsg.MessageData.Count > 0)
                    {
                        // `as` yields null for a mistyped item, so a null list can come with any
                        // result code.
                        list = resultMsg.MessageData[0] as List<LogDataInfoRecord>;
                    }

                    resultAction(resultMsg.Head.ResultCode, list);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError, null);
                }
            }
            , new object[] { ip, m_GetPageLogDataRecord });
        }

        /// <summary>
        /// F396  设置用户门禁时段
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="m_SetUsersTimeGroupsRecord">m_SetUsersTimeGroupsRecord</param>
        /// <param name="resultAction">返回动作</param>
        public static void Cmd0xF3960011(
            string ip
            , SetUsersTimeGroupsRecord m_SetUsersTimeGroupsRecord
            , Action<YKTResultCode> resultAction)
        {
            // Sends the time-group record after ip and maps the reply to its header code, or to
            // MsgError when none came back.
            YKTCmdHelper.Excute("F396  设置用户门禁时段", 0x396011, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.MsgError);
                }
            }
            , new object[] { ip, m_SetUsersTimeGroupsRecord });
        }

        #endregion //F396指令

        #endregion //Function
    }
}

/*
 * Wraps device protocol commands for F396 devices, LED displays, U20C card tools and an SDK layer
 * as static methods of the partial YKTCmdHelper class. Each method calls Excute with a log label,
 * a numeric command code, a callback and the command arguments, and returns void, so the outcome
 * reaches the caller only through resultAction. The callback turns a null YKTMessageBag into
 * YKTResultCode.Timeout with default payload values, and otherwise passes Head.ResultCode along
 * with values read by position from MessageData. resultAction is invoked without a null check, so
 * callers must supply one.
 */
using Selnetix.DataStructure;
using Selnetix.F396.Struct;
using Selnetix.FC8800.Struct;
using Selnetix.U20C.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 协议指令类
    /// </summary>
    public static partial class YKTCmdHelper
    {
        #region F396命令

        /// <summary>
        /// Sends command 0x396012 for the given ip and machine ID list and reports a result code, a
        /// failed user ID and a flag. The ID starts as null and the flag as true, and both are
        /// replaced only when MessageData holds at least two items; item 0 must then be a string
        /// and item 1 a boxed bool, or the casts throw InvalidCastException.
        /// </summary>
        public static void Cmd0xF3960012(string ip, List<string> machineIDList, Action<YKTResultCode, string, bool> resultAction)
        {
            Excute("F396  删除人员（单个）", 0x396012, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    bool flag = true;
                    string failedUserID = null; ;
                    // A reply with exactly one item reads neither item, so the defaults null and
                    // true are reported.
                    if (resultMsg.MessageData.Count > 1)
                    {
                        failedUserID = (string)resultMsg.MessageData[0];
                        flag = (bool)resultMsg.MessageData[1];
                    }

                    resultAction.Invoke(resultMsg.Head.ResultCode, failedUserID, flag);
                }
                else
                {
                    // Here the ID is string.Empty rather than the null given for a short reply, so
                    // callers testing the ID must treat both null and string.Empty as no ID.
                    resultAction.Invoke(YKTResultCode.Timeout, string.Empty, true);
                }

            }), ip, machineIDList);
        }

        /// <summary>
        /// Requests one personnel record for machineID; the as cast yields null when MessageData is
        /// empty or item 0 is not a PersonnelRecordF396, so a success code can still arrive with a
        /// null record.
        /// </summary>
        public static void Cmd0xF3960013(string ip, string machineID, Action<YKTResultCode, PersonnelRecordF396> resultAction)
        {
            Excute("F396 下载人员", 0x396013, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    PersonnelRecordF396 @record = null;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        @record = resultMsg.MessageData[0] as PersonnelRecordF396;
                    }
                    resultAction.Invoke(resultMsg.Head.ResultCode, @record);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout, null);
                }
            }), ip, machineID);
        }

        /// <summary>
        /// Uploads one record together with its card authorization and reports only the result
        /// code; 6000 is passed ahead of ip, record and cardAuthorize, a position no other method
        /// here uses.
        /// </summary>
        public static void Cmd0xF3960014(string ip, PersonnelRecordF396 @record, CardAuthorize cardAuthorize, Action<YKTResultCode> resultAction)
        {
            Excute("F396 上传人员到设备（单个）", 0x396014, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction.Invoke(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }), 6000, ip, @record, cardAuthorize);
        }
        #endregion

        #region LED命令

        /// <summary>
        /// The five LED methods, 0x3001 to 0x3005, share one shape: paramList goes to Excute
        /// unchanged and only the result code comes back, with Timeout when the message is null.
        /// Nothing here checks the count or types in paramList.
        /// </summary>
        public static void Cmd0x3001(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            Excute("LED 发送文字矩阵", 0x3001, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction.Invoke(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }), paramList);
        }

        /// <summary>
        /// Same forwarding shape as Cmd0x3001, with command code 0x3002.
        /// </summary>
        public static void Cmd0x3002(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            Excute("LED 校正时间", 0x3002, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction.Invoke(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }), paramList);
        }

        /// <summary>
        /// Same forwarding shape as Cmd0x3001, with command code 0x3003.
        /// </summary>
        public static void Cmd0x3003(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            Excute("LED 设置电源", 0x3003, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction.Invoke(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }), paramList);
        }

        /// <summary>
        /// Same forwarding shape as Cmd0x3001, with command code 0x3004.
        /// </summary>
        public static void Cmd0x3004(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            Excute("LED 设置亮度", 0x3004, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction.Invoke(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }), paramList);
        }

        /// <summary>
        /// Same forwarding shape as Cmd0x3001, with command code 0x3005.
        /// </summary>
        public static void Cmd0x3005(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            Excute("LED 发送刷卡统计数据", 0x3005, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction.Invoke(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }), paramList);
        }
        #endregion

        #region U20C命令

        /// <summary>
        /// Connects to a U20C device and reports four values read from MessageData items 0 to 3: an
        /// int, two strings and a bool. Count &gt; 3 requires at least four items, so a three-item
        /// reply falls through to 0, two empty strings and lockState true, the same values the
        /// timeout path gives. The unboxing casts need exact types: for example, a boxed long at
        /// item 0 throws InvalidCastException instead of converting.
        /// </summary>
        public static void Cmd0x5001(Action<YKTResultCode, int, string, string, bool> resultAction, params object[] paramList)
        {
            Excute("连接U20C设备", 0x5001, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 3)
                    {
                        int cardPower = (int)resultMsg.MessageData[0];
                        string country = (string)resultMsg.MessageData[1];
                        string productIssue = (string)resultMsg.MessageData[2];
                        bool lockState = (bool)resultMsg.MessageData[3];
                        resultAction.Invoke(resultMsg.Head.ResultCode, cardPower, country, productIssue, lockState);
                        // Without this return, the fallback call below would invoke resultAction a
                        // second time with default values.
                        return;
                    }
                    resultAction.Invoke(resultMsg.Head.ResultCode, 0, string.Empty, string.Empty, true);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout, 0, string.Empty, string.Empty, true);
                }
            }), paramList);
        }

        /// <summary>
        /// Creates a user card and reports its uint card ID; item 0 must be a boxed uint, since
        /// unboxing a boxed int as uint throws. An empty reply or a timeout gives ID 0, so the
        /// result code is needed to tell that apart from a real ID of 0.
        /// </summary>
        public static void Cmd0x5002(Action<YKTResultCode, uint> resultAction, params object[] paramList)
        {
            Excute("U20C创建用户卡", 0x5002, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        uint cardId = (uint)resultMsg.MessageData[0];
                        resultAction.Invoke(resultMsg.Head.ResultCode, cardId);
                        // Without this return, resultAction would be called twice, once with the
                        // ID and once with 0.
                        return;
                    }
                    resultAction.Invoke(resultMsg.Head.ResultCode, 0);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout, 0);
                }
            }), paramList);
        }

        /// <summary>
        /// Commands 0x5003, 0x5004 and 0x5007 report only the result code and forward paramList
        /// unchanged, like the LED methods.
        /// </summary>
        public static void Cmd0x5003(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            Excute("U20C创建配置卡", 0x5003, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction.Invoke(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }), paramList);
        }

        public static void Cmd0x5004(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            Excute("U20C创建空白卡", 0x5004, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction.Invoke(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }), paramList);
        }

        /// <summary>
        /// Reads a user card ID under the same rules as Cmd0x5002, but presets 0 instead of
        /// returning early.
        /// </summary>
        public static void Cmd0x5005(Action<YKTResultCode, uint> resultAction, params object[] paramList)
        {
            Excute("U20C读取用户卡", 0x5005, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    uint cardId = 0;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        cardId = (uint)resultMsg.MessageData[0];
                    }
                    resultAction.Invoke(resultMsg.Head.ResultCode, cardId);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout, 0);
                }
            }), paramList);
        }

        /// <summary>
        /// Reads configuration into a U20CParamInfo; the as cast gives null on an empty reply or
        /// another item type, so check for null even when the code reports success.
        /// </summary>
        public static void Cmd0x5006(Action<YKTResultCode, U20CParamInfo> resultAction, params object[] paramList)
        {
            Excute("U20C读取配置卡", 0x5006, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    U20CParamInfo setInfo = null;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        setInfo = resultMsg.MessageData[0] as U20CParamInfo;
                    }
                    resultAction.Invoke(resultMsg.Head.ResultCode, setInfo);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout, null);
                }
            }), paramList);
        }

        public static void Cmd0x5007(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            Excute("U20C强制还原卡", 0x5007, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction.Invoke(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }), paramList);
        }

        /// <summary>
        /// Reports a byte read from MessageData item 0, or 0 on an empty reply or timeout; item 0
        /// must be a boxed byte, because a boxed int throws on unboxing.
        /// </summary>
        public static void Cmd0x5008(Action<YKTResultCode, byte> resultAction, params object[] paramList)
        {
            Excute("U20C设置IC卡发卡扇区", 0x5008, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    byte cardSetor = 0;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        cardSetor = (byte)resultMsg.MessageData[0];
                    }
                    resultAction.Invoke(resultMsg.Head.ResultCode, cardSetor);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout, 0);
                }
            }), paramList);
        }
        #endregion

        #region SDK命令
        /// <summary>
        /// The SDK methods use command codes 0x1001 to 0x1008, which do not match the digits in
        /// their names. This one passes no command arguments and reports only the result code.
        /// </summary>
        public static void Cmd0xSDK00001(Action<YKTResultCode> resultAction)
        {
            Excute("SDK 获取设备", 0x1001, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction.Invoke(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }));
        }

        /// <summary>
        /// Looks up one device by IdentityGUID; item 0 goes through an as cast to IPInfo, so the
        /// callback gets null on an empty reply, a mismatched type or a timeout.
        /// </summary>
        public static void Cmd0xSDK00002(IdentityGUID devIdentity, Action<YKTResultCode, IPInfo> resultAction)
        {
            Excute("SDK 获取某个设备", 0x1002, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        resultAction.Invoke(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as IPInfo);
                    }
                    else
                    {
                        resultAction.Invoke(resultMsg.Head.ResultCode, null);
                    }
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout, null);
                }
            }), devIdentity);
        }

        /// <summary>
        /// Same null rules as Cmd0xSDK00002, with item 0 cast to a List of IdentityGUID; null can
        /// mean a missing reply, while an empty list comes only from the reply itself.
        /// </summary>
        public static void Cmd0xSDK00003(IdentityGUID devIdentity, Action<YKTResultCode, List<IdentityGUID>> resultAction)
        {
            Excute("SDK 获取设备下的所有门标识", 0x1003, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        resultAction.Invoke(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as List<IdentityGUID>);
                    }
                    else
                    {
                        resultAction.Invoke(resultMsg.Head.ResultCode, null);
                    }
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout, null);
                }
            }), devIdentity);
        }

        /// <summary>
        /// Reports a RunInfo dictionary keyed by IdentityGUID, which is null on an empty reply, a
        /// wrong type or a timeout.
        /// </summary>
        public static void Cmd0xSDK00004(IdentityGUID devIdentity, Action<YKTResultCode, Dictionary<IdentityGUID, RunInfo>> resultAction)
        {
            Excute("SDK 获取多个设备运行信息", 0x1004, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        resultAction.Invoke(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as Dictionary<IdentityGUID, RunInfo>);
                    }
                    else
                    {
                        resultAction.Invoke(resultMsg.Head.ResultCode, null);
                    }
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout, null);
                }
            }), devIdentity);
        }

        /// <summary>
        /// Sends the whole devList as one argument and reports port status per IdentityGUID; the
        /// fully qualified FC8800.Struct.PortStatusInfo name fixes which PortStatusInfo type is
        /// meant.
        /// </summary>
        public static void Cmd0xSDK00005(List<IdentityGUID> devList, Action<YKTResultCode, Dictionary<IdentityGUID, FC8800.Struct.PortStatusInfo>> resultAction)
        {
            Excute("SDK 获取多个设备的门状态信息", 0x1005, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        resultAction.Invoke(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as Dictionary<IdentityGUID, FC8800.Struct.PortStatusInfo>);
                    }
                    else
                    {
                        resultAction.Invoke(resultMsg.Head.ResultCode, null);
                    }
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout, null);
                }
            }), devList);
        }

        /// <summary>
        /// Single-device form of Cmd0xSDK00005, reporting one PortStatusInfo or null.
        /// </summary>
        public static void Cmd0xSDK00006(IdentityGUID devIdentity, Action<YKTResultCode, FC8800.Struct.PortStatusInfo> resultAction)
        {
            Excute("SDK 获取指定设备的门状态信息", 0x1006, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        resultAction.Invoke(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as FC8800.Struct.PortStatusInfo);
                    }
                    else
                    {
                        resultAction.Invoke(resultMsg.Head.ResultCode, null);
                    }
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout, null);
                }
            }), devIdentity);
        }

        /// <summary>
        /// Every command argument is fixed in the code: a BHCommDevice IdentityGUID built from 1
        /// and 0, two bytes, a fixed string and two fixed time strings. Each call therefore sends
        /// the same request, and only the result code comes back.
        /// </summary>
        public static void Cmd0xSDK00007(Action<YKTResultCode> resultAction)
        {
            Excute("SDK 读取数据库记录", 0x1007, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction.Invoke(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }), new IdentityGUID(ObjectType.BHCommDevice, 1, 0), (byte)1, (byte)0, "??????????", "2018-01-01 00:00:00" , "2019-01-01 00:00:00");
        }

        /// <summary>
        /// Sends DoorAction.OpenDoor with a fixed list of four ones and a fixed BHCommDevice
        /// IdentityGUID built from 3 and 0, so callers cannot choose the device or the byte values.
        /// </summary>
        public static void Cmd0xSDK00008(Action<YKTResultCode> resultAction)
        {
             Excute("SDK 开门", 0x1008, new Action<YKTMessageBag>((resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction.Invoke(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.Timeout);
                }
            }), DoorAction.OpenDoor , new List<byte>{ 1,1,1,1}, new IdentityGUID(ObjectType.BHCommDevice, 3,0));
        }
        #endregion
    }
}

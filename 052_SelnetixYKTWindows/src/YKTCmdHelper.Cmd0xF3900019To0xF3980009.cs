/*
 * Wraps commands for two families of access-control controllers as static methods on a partial
 * class. Each method hands Excute a log label, a protocol ID, a callback, the target IP and its
 * own arguments in a fixed order. The callback unpacks the reply. When the result message is null,
 * the caller's action gets YKTResultCode.Timeout with default values. Otherwise most methods
 * report the message head's result code with items read by position from MessageData, while the
 * person upload, delete-mark and privilege calls take their code from the data itself. Some calls
 * also pass 4000, 5000 or 6000 ahead of the IP; the rest pass no such number. The methods share no
 * state, and a caller learns the outcome only through the action it supplies.
 */
using System;
using System.Collections.Generic;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Windows
{
    public static partial class YKTCmdHelper
    {
        #region 对外公开静态方法
        #region F370到F390系统
        /// <summary>
        /// 01.上传人员 [0xF3900019]            协议ID:  3735577
        ///    设置门禁系统识别头的内部人员数据库通行权限
        /// </summary>
        public static void Cmd0xF3900019(string ip, List<DevToPersonnelRecord> recordList, FeatureType m_FeatureType, Action<int, YKTResultCode, bool> resultAction)
        {
            // Sends the upload through Excute with an explicit 5000 ms timeout; the callback may
            // run once per result message, and its third value tells the caller whether the batch
            // has finished.
            Excute("F370 ~ F390 上传人员", 3735577, (resultMsg) =>
            {
                // Defaults are reported when the reply is missing or empty: result 0, Timeout
                // and isFinished true, so "no data" ends the caller's batch.
                int machinePerID = 0;
                YKTResultCode resultCode = YKTResultCode.Timeout;
                bool isFinished = true;
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // Index 0 is unboxed as the personnel ID on the device, index 1 as the
                        // result code and index 2 as the finished flag; this call never looks at
                        // the message head's result code.
                        machinePerID = (int)resultMsg.MessageData[0];
                        resultCode = (YKTResultCode)resultMsg.MessageData[1];
                        isFinished = (bool)resultMsg.MessageData[2];
                    }
                    resultAction(machinePerID, resultCode, isFinished);
                }
                else
                {
                    // A null message means no reply arrived, and the caller gets the same defaults
                    // as for an empty reply: 0, Timeout, true.
                    resultAction(machinePerID, resultCode, isFinished);
                }
            }, 5000, ip, recordList, m_FeatureType);
        }

        /// <summary>
        /// 01_v2.下载人员到识别头 [0xF3900019]  协议ID:  3735596
        ///    设置门禁系统识别头的内部人员数据库通行权限
        /// </summary>
        public static void Cmd0xF3900019V2(string ip, DevToPersonnelRecord record, FeatureType m_FeatureType, CardAuthorize cardAuthorize, Action<int, YKTResultCode> resultAction)
        {
            // Same log label as the list upload, but protocol 3735596 takes one record plus a
            // CardAuthorize and reports no finished flag.
            Excute("F370 ~ F390 上传人员", 3735596, (resultMsg) =>
            {
                int machinePerID = 0;
                YKTResultCode resultCode = YKTResultCode.Timeout;
                // Only a null message counts as no reply here; any non-null message, even one with
                // no data, is treated as answered.
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // As in the list upload, the code comes from index 1 of the data rather
                        // than from the head, so an empty reply reaches the caller as (0, Timeout)
                        // even though a message did arrive.
                        machinePerID = (int)resultMsg.MessageData[0];
                        resultCode = (YKTResultCode)resultMsg.MessageData[1];
                    }
                    resultAction(machinePerID, resultCode);
                }
                else
                {
                    resultAction(machinePerID, resultCode);
                }
            }, 5000, ip, record, m_FeatureType,cardAuthorize);
        }
        /// <summary>
        /// 02.获取组合开门时间信息 [0xF390001A] 协议ID:  3735578
        /// <param name="groupList">组数集合，取所有值范围  1 ～ 50</param>
        /// </summary>
        public static void Cmd0xF390001A(string ip, HashSet<int> groupList, Action<YKTResultCode, Dictionary<int, TimeIntervalF390GroupRecord>> resultAction)
        {
            // Requests the groups named in groupList; being a HashSet, it can hold each group
            // number only once, and no number is passed ahead of the IP here.
            Excute("F370 ~ F390 下载时间组", 3735578, (resultMsg) =>
            {
                Dictionary<int, TimeIntervalF390GroupRecord> record = null;
                // The head's result code is forwarded whenever a message exists, independent of
                // whether any data came with it.
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // The `as` cast yields null when item 0 is not a Dictionary<int,
                        // TimeIntervalF390GroupRecord>, so the caller can receive the head's code
                        // together with a null dictionary and should check both.
                        record = resultMsg.MessageData[0] as Dictionary<int, TimeIntervalF390GroupRecord>;
                    }

                    resultAction(resultMsg.Head.ResultCode, record);
                }
                else
                {
                    // On no reply the dictionary stays null, never empty, so a caller iterating it
                    // must test for null first.
                    resultAction(YKTResultCode.Timeout, record);
                }
            }, ip,groupList);
        }

        /// <summary>
        /// 03.配置组合开门时间信息 [0xF390001B] 协议ID:  3735579
        /// <param name="groupList">由于门禁端一次接收的参数太长导致出现数据传输和数据接收异常bug,这里将发送的数据做成一百字符,支持50组的发送,key表示组号,value表示发送的值</param> 
        /// </summary>
        public static void Cmd0xF390001B(string ip, Dictionary<int, TimeIntervalF390GroupRecord> groupList, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            // Uploads the group records keyed by int; the reply's dictionary holds a YKTResultCode
            // per int key, alongside the overall code from the message head.
            Excute("F370 ~ F390 上传时间组", 3735579, (resultMsg) =>
            {
                Dictionary<int, YKTResultCode> record = null;
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // Same `as` pattern as the downloads: an item of another type gives null
                        // rather than an exception.
                        record = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                    }

                    resultAction(resultMsg.Head.ResultCode, record);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, record);
                }
            }, ip, groupList);
        }

        /// <summary>
        /// 05.下载用户时间段配置数据 [0xF390001C]协议ID:  3735580
        /// <param name="groupList">用户的个数最大为50个，用户ID递增从1～50，这里使用HashSet是为了去重处理,key表示需要获取的用户ID,value是用户基础信息实体</param>
        /// </summary>
        public static void Cmd0xF390001C(string ip, HashSet<int> groupList, Action<YKTResultCode, Dictionary<int, TimeIntervalF390UserRecord>> resultAction)
        {
            // Asks for the time-segment records of the user IDs in groupList and expects one
            // dictionary keyed by int in item 0 of the reply.
            Excute("F370 ~ F390 下载用户时间段", 3735580, (resultMsg) =>
            {
                Dictionary<int, TimeIntervalF390UserRecord> record = null;
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // A type mismatch in item 0 leaves record null even when the head reports
                        // a code.
                        record = resultMsg.MessageData[0] as Dictionary<int, TimeIntervalF390UserRecord>;
                    }

                    resultAction(resultMsg.Head.ResultCode, record);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, record);
                }
            }, ip, groupList);
        }

        /// <summary>
        /// 06.上传用户时间段配置数据 [0xF390001D] 协议ID:  3735581
        /// <param name="groupList">由于门禁端一次接收的参数太长导致出现数据传输和数据接收异常bug,这里将发送的数据做成一百字符,支持50组的发送,key表示组号,value表示发送的值</param> 
        /// </summary>
        public static void Cmd0xF390001D(string ip, Dictionary<int, TimeIntervalF390UserRecord> groupList, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            // Mirrors the group upload for user time segments: the same reply shape of per-key
            // codes and the same Timeout-with-null handling.
            Excute("F370 ~ F390 上传用户时间段", 3735581, (resultMsg) =>
            {
                Dictionary<int, YKTResultCode> record = null;
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        record = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                    }

                    resultAction(resultMsg.Head.ResultCode, record);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, record);
                }
            }, ip, groupList);
        }

        /// <summary>
        /// 07.下载组合开门 [0xF390001E]   协议ID: 3735582
        /// </summary>
        public static void Cmd0xF390001E(string ip, Action<YKTResultCode, Dictionary<int, TimeIntervalF390AssembleRecord>> resultAction)
        {
            // Takes only the IP; the whole set of combined-open records comes back as one
            // dictionary in item 0.
            Excute("F370 ~ F390 下载组合开门", 3735582, (resultMsg) =>
            {
                // Null both on timeout and on a reply without data, so the code is the only way to
                // tell the two apart.
                Dictionary<int, TimeIntervalF390AssembleRecord> record = null;
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        record = resultMsg.MessageData[0] as Dictionary<int, TimeIntervalF390AssembleRecord>;
                    }

                    resultAction(resultMsg.Head.ResultCode, record);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, record);
                }
            }, ip);
        }
        /// <summary>
        /// 08.上传组合开门 [0xF390001F] 协议ID: 3735583
        /// </summary>
        public static void Cmd0xF390001F(string ip, List<TimeIntervalF390AssembleRecord> groupList, Action<YKTResultCode> resultAction)
        {
            // Only the head's result code is used; any data items in the reply are ignored.
            Excute("F370 ~ F390 上传组合开门", 3735583, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, ip, groupList);
        }
        /// <summary>
        /// 09.获取系统参数 [0xF3900020]  协议ID: 3735584
        /// </summary>
        public static void Cmd0xF3900020(string ip, DeviceInfoIndex m_DeviceInfoIndex, Action<YKTResultCode, int> resultAction)
        {
            // Reads the single system parameter selected by m_DeviceInfoIndex; the value arrives
            // boxed as an int in item 0.
            Excute("F370 ~ F390 获取系统参数", 3735584, (resultMsg) =>
            {
                // 0 stands both for a missing reply and for a reply without data, so the code, not
                // the value, shows whether a read happened; for example, a timeout arrives as
                // (Timeout, 0).
                int paramValue = 0;
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        paramValue = (int)resultMsg.MessageData[0];
                    }

                    resultAction(resultMsg.Head.ResultCode, paramValue);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, paramValue);
                }

            }, ip, m_DeviceInfoIndex);
        }
        /// <summary>
        /// 10.设置系统参数 [0xF3900021] 协议ID: 3735585
        /// </summary>
        public static void Cmd0xF3900021(string ip, DeviceInfoIndex m_DeviceInfoIndex, int tmpValue, Action<YKTResultCode> resultAction)
        {
            // Writes tmpValue to the parameter chosen by m_DeviceInfoIndex; no reply data is read,
            // only the head code.
            Excute("F370 ~ F390 设置系统参数", 3735585, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }

            }, ip, m_DeviceInfoIndex, tmpValue);
        }
        /// <summary>
        /// 11.获取服务器信息 [0xF3900022]  协议ID: 3735586
        /// </summary>
        public static void Cmd0xF3900022(string ip, Action<YKTResultCode, string, int, int> resultAction)
        {
            Excute("F370 ~ F390 获取服务器信息", 3735586, (resultMsg) =>
            {
                // Defaults of an empty address, port 0 and mode 0 reach the caller whenever the
                // reply is missing or too short.
                string dstIP = string.Empty;
                int port = 0;
                int mode = 0;
                if (resultMsg != null)
                {
                    // All three items are required, so a reply with one or two items is treated
                    // like an empty one; for example, Count 2 yields ("", 0, 0) together with the
                    // head's code.
                    if (resultMsg.MessageData.Count > 2)
                    {
                        // Items are read by position: address string first, then port, then mode.
                        dstIP = (string)resultMsg.MessageData[0];
                        port = (int)resultMsg.MessageData[1];
                        mode = (int)resultMsg.MessageData[2];
                    }

                    resultAction(resultMsg.Head.ResultCode, dstIP, port, mode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, dstIP, port, mode);
                }

            }, ip);
        }
        /// <summary>
        /// 12.设置服务器信息 [0xF3900023] 协议ID: 3735587
        /// </summary>
        public static void Cmd0xF3900023(string ip, string dstIP, int port, int mode, Action<YKTResultCode> resultAction)
        {
            // Sends the destination address, port and mode in the same order in which
            // Cmd0xF3900022 returns them.
            Excute("F370 ~ F390 设置系统参数", 3735587, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, ip, dstIP, port, mode);
        }
        /// <summary>
        /// 13.导入文件 [0xF3900024] 协议ID: 3735588
        /// <param name="path">TXT文件路径</param>
        /// </summary>
        public static void Cmd0xF3900024(string ip, string path, Action<YKTResultCode, Dictionary<int, DevToPersonnelRecord>> resultAction)
        {
            // Passes a file path with the IP; item 0 of the reply is taken as a dictionary of
            // personnel records keyed by int.
            Excute("F370 ~ F390 导入文件", 3735588, (resultMsg) =>
            {
                Dictionary<int, DevToPersonnelRecord> record = null;
                // Unlike the queries above, the result starts as an empty dictionary, so a timeout
                // or an empty reply gives the caller an empty collection instead of null.
                record = new Dictionary<int, DevToPersonnelRecord>();
                if (resultMsg != null)
                {
                    // 如果返回值至少有一个
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // The `as` cast can still replace that empty dictionary with null when
                        // item 0 has another type, so null remains possible on this path.
                        record = resultMsg.MessageData[0] as Dictionary<int, DevToPersonnelRecord>;
                    }

                    resultAction(resultMsg.Head.ResultCode, record);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, record);
                }
            }, ip, path);
        }
        /// <summary>
        /// 14.导出文件 [0xF3900025] 协议ID: 3735589
        /// </summary>
        public static void Cmd0xF3900025(string ip, string filePath, List<DevToPersonnelRecord> recordList, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            // Sends the target file path and the records to write; the reply maps int keys to
            // per-entry result codes.
            Excute("F370 ~ F390 导出文件", 3735589, (resultMsg) =>
            {
                Dictionary<int, YKTResultCode> record = null;
                // Empty-dictionary default as in the import, so a timeout reaches the caller as
                // (Timeout, empty dictionary).
                record = new Dictionary<int, YKTResultCode>();
                if (resultMsg != null)
                {
                    // 如果返回值至少有一个
                    if (resultMsg.MessageData.Count > 0)
                    {
                        record = resultMsg.MessageData[0] as Dictionary<int, YKTResultCode>;
                    }

                    resultAction(resultMsg.Head.ResultCode, record);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, record);
                }
            }, ip, filePath, recordList);
        }
        /// <summary>
        /// 15.清空所有人员/出入记录 [0xF3900026] 协议ID:  3735590
        /// </summary>
        public static void Cmd0xF3900026(string ip, Action<YKTResultCode> resultAction)
        {
            // Takes only the IP and reports only the head code; no data from the reply is read.
            Excute("F370 ~ F390 清空所有人员/出入记录", 3735590, (resultMsg) =>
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
        /// 16.删除人员标记 [0xF3900027] 协议ID: 3735591
        /// </summary>
        public static void Cmd0xF3900027(string ip, List<DevToPersonnelRecord> recordList, RemoveBackupNumber m_RemoveBackupNumber, Action<int, YKTResultCode, bool> resultAction)
        {
            // RemoveBackupNumber is cast to int before it is handed on, so Excute receives a plain
            // number rather than the enum.
            Excute("F370 ~ F390 删除人员标记", 3735591, (resultMsg) =>
            {
                int machinePerID = 0;
                YKTResultCode resultCode = YKTResultCode.Timeout;
                bool isFinished = true;
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // Same three-part reply as the upload: personnel ID, code and finished flag, with
                        // the same short-reply exception risk.
                        machinePerID = (int)resultMsg.MessageData[0];
                        resultCode = (YKTResultCode)resultMsg.MessageData[1];
                        isFinished = (bool)resultMsg.MessageData[2];
                    }
                    // The finished flag is forwarded exactly as received; this lambda keeps no
                    // count of how many replies have arrived.
                    resultAction(machinePerID, resultCode, isFinished);
                }
                else
                {
                    resultAction(machinePerID, resultCode, isFinished);
                }
            }, ip, recordList, (int)m_RemoveBackupNumber);
        }
        /// <summary>
        /// 17.修改人员权限 [0xF3900028] 协议ID: 3735592
        /// </summary>
        public static void Cmd0xF3900028(string ip, List<DevToPersonnelRecord> recordList, MachinePrivilege m_MachinePrivilege, Action<int, YKTResultCode, bool> resultAction)
        {
            // MachinePrivilege travels as an int; the callback may fire per record with a finished
            // flag.
            Excute("F370 ~ F390 修改人员权限", 3735592, (resultMsg) =>
            {
                int machinePerID = 0;
                YKTResultCode resultCode = YKTResultCode.Timeout;
                bool isFinished = true;
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // Unpacked exactly like the upload and delete-mark replies, with ID, code
                        // and finished flag taken by index and the head code not consulted.
                        machinePerID = (int)resultMsg.MessageData[0];
                        resultCode = (YKTResultCode)resultMsg.MessageData[1];
                        isFinished = (bool)resultMsg.MessageData[2];
                    }
                    resultAction(machinePerID, resultCode, isFinished);
                }
                else
                {
                    resultAction(machinePerID, resultCode, isFinished);
                }
            }, ip, recordList, (int)m_MachinePrivilege);
        }
        /// <summary>
        /// 28.导入通行记录文件 [0xF3900029] 协议ID: 3735593
        /// </summary>
        public static void Cmd0xF3900029(string ip, string path, Action<YKTResultCode, List<SwingCardInfo>> resultAction)
        {
            // Sends the path; item 0 of the reply is taken as a List<SwingCardInfo>.
            Excute("F370 ~ F390 导入通行记录文件", 3735593, (resultMsg) =>
            {
                List<SwingCardInfo> record = null;
                // Starts as an empty list, so a timeout reaches the caller as (Timeout, empty
                // list); the `as` cast below may still turn it into null.
                record = new List<SwingCardInfo>();
                if (resultMsg != null)
                {
                    // 如果返回值至少有一个
                    if (resultMsg.MessageData.Count > 0)
                    {
                        record = resultMsg.MessageData[0] as List<SwingCardInfo>;
                    }

                    resultAction(resultMsg.Head.ResultCode, record);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, record);
                }
            }, ip, path);
        }
        /// <summary>
        /// 设置F370A参数 [0xF390002A] 协议ID: 3735594
        /// </summary>
        public static void Cmd0xF390002A(string ip, string json, Action<YKTResultCode> resultAction)
        {
            // Passes the JSON string on unchanged; the outcome is judged by the head code alone.
            Excute("F370A 上传F370A门禁控制参数", 3735594, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }
            }, ip, json);
        }
        /// <summary>
        /// 获取F370A参数 [0xF390002B] 协议ID: 3735595
        /// </summary>
        public static void Cmd0xF390002B(string ip, string json, Action<YKTResultCode, string> resultAction)
        {
            // Also takes a json string along with the IP, and returns the configuration text found
            // in item 0 of the reply.
            Excute("F370A 下载F370A门禁控制参数", 3735595, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // An empty string covers both no reply and an empty reply, so unlike the
                    // dictionary queries a missing reply never produces null here.
                    string configJson = string.Empty;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // A direct cast rather than `as`: a null item passes through as null.
                        configJson = (string)resultMsg.MessageData[0];
                    }

                    resultAction(resultMsg.Head.ResultCode, configJson);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, string.Empty);
                }

            }, ip, json);
        }
        #endregion

        #region F395到F398系统
        /// <summary>
        /// 设置F398秘钥 [0xF3980001] 协议ID: 3768321
        /// </summary>
        public static void Cmd0xF3980001(string ip, Action<YKTResultCode> resultAction)
        {
            // No argument but the IP goes to Excute, and the outcome is the head code alone.
            Excute("F395 ~ F398 设置协议的秘钥", 3768321, (resultMsg) =>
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
        /// 设置设备基础信息 [0xF3980002] 协议ID: 3768322
        /// </summary>
        public static void Cmd0xF3980002(string ip, Selnetix.F398.Struct.DeviceInfo devInfo, Action<YKTResultCode> resultAction)
        {
            // Sends the F398 DeviceInfo object as the only argument after the IP; the reply is
            // reduced to its head code.
            Excute("F395 ~ F398 设置设备基础信息", 3768322, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }

            }, ip, devInfo);
        }
        /// <summary>
        /// 读取设备基础信息 [0xF3980003] 协议ID: 3768323
        /// </summary>
        public static void Cmd0xF3980003(string ip, Action<YKTResultCode, Selnetix.F398.Struct.DeviceInfo> resultAction)
        {
            Excute("F395 ~ F398 获取设备基础信息", 3768323, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // devInfo stays null when the reply has no data, the same value a timeout
                    // produces.
                    Selnetix.F398.Struct.DeviceInfo devInfo = null;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // A direct cast rather than the `as` used by the personnel lookups below.
                        devInfo = (Selnetix.F398.Struct.DeviceInfo)resultMsg.MessageData[0];
                    }

                    resultAction(resultMsg.Head.ResultCode, devInfo);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, null);
                }

            }, ip);
        }
        /// <summary>
        /// 设置设备时间 [0xF3980004] 协议ID: 3768324
        /// </summary>
        public static void Cmd0xF3980004(string ip, DateTime dtime, Action<YKTResultCode> resultAction)
        {
            // dtime is passed exactly as given; this method does no conversion of the value.
            Excute("F395 ~ F398 设置设备时间", 3768324, (resultMsg) =>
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
        /// 读取设备时间 [0xF3980005] 协议ID: 3768325
        /// </summary>
        public static void Cmd0xF3980005(string ip, Action<YKTResultCode, DateTime> resultAction)
        {
            Excute("F395 ~ F398 获取设备时间", 3768325, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // DateTime.MinValue marks "no time read" for both an empty reply and a
                    // timeout, so test the code before trusting dtime; for example, a timeout
                    // arrives as (Timeout, DateTime.MinValue).
                    DateTime dtime = DateTime.MinValue;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        dtime = (DateTime)resultMsg.MessageData[0];
                    }

                    resultAction(resultMsg.Head.ResultCode, dtime);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, DateTime.MinValue);
                }

            }, ip);
        }
        /// <summary>
        /// 创建过闸人员信息 [0xF3980006] 协议ID: 3768326
        /// </summary>
        public static void Cmd0xF3980006(string ip, Selnetix.F398.Struct.PersonnelInfo personnelInfo,CardAuthorize cardAuthorize, Action<YKTResultCode> resultAction)
        {
            // Sends the F398 PersonnelInfo with its CardAuthorize and passes 6000 ahead of the IP,
            // more than the 5000 of the F370–F390 person upload.
            Excute("F395 ~ F398 创建过闸人员信息", 3768326, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout);
                }

            }, 6000, ip, personnelInfo,cardAuthorize);
        }
        /// <summary>
        /// 根据ID查询过闸人员 [0xF3980007] 协议ID: 3768327
        /// </summary>
        public static void Cmd0xF3980007(string ip, string personnelID, Action<YKTResultCode, Selnetix.F398.Struct.PersonnelInfo> resultAction)
        {
            Excute("F395 ~ F398 根据ID获取过闸人员信息", 3768327, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    Selnetix.F398.Struct.PersonnelInfo personnelInfo = null;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // `as` gives null for an unexpected item type, so a null personnelInfo can
                        // come from an empty reply or a mismatched item as well as from a timeout.
                        personnelInfo = resultMsg.MessageData[0] as Selnetix.F398.Struct.PersonnelInfo;
                    }

                    resultAction(resultMsg.Head.ResultCode, personnelInfo);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, null);
                }

            }, ip, personnelID);
        }
        /// <summary>
        /// 查询所有过闸人员 [0xF3980008] 协议ID: 3768328
        /// </summary>
        public static void Cmd0xF3980008(string ip, Action<YKTResultCode, List<Selnetix.F398.Struct.PersonnelInfo>> resultAction)
        {
            // Takes only the IP; every personnel entry is expected as one list in item 0.
            Excute("F395 ~ F398 获取所有过闸人员信息", 3768328, (resultMsg) =>
            {
                if (resultMsg != null)
                {
                    // Null rather than an empty list on an empty reply or a timeout, unlike the
                    // list default in Cmd0xF3900029.
                    List<Selnetix.F398.Struct.PersonnelInfo> personnelInfo = null;
                    if (resultMsg.MessageData.Count > 0)
                    {
                        personnelInfo = resultMsg.MessageData[0] as List<Selnetix.F398.Struct.PersonnelInfo>;
                    }

                    resultAction(resultMsg.Head.ResultCode, personnelInfo);
                }
                else
                {
                    resultAction(YKTResultCode.Timeout, null);
                }

            }, ip);
        }
        /// <summary>
        /// 根据ID删除过闸人员 [0xF3980009] 协议ID: 3768348
        /// </summary>
        public static void Cmd0xF3980009(string ip, List<string> personnelID, Action<YKTResultCode> resultAction)
        {
            // Takes a list of personnel ID strings and passes 4000 before the IP; the outcome is
            // the head code only.
            Excute("F395 ~ F398 根据ID删除过闸人员信息", 3768348,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        resultAction(resultMsg.Head.ResultCode);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }

                }, 4000, ip, personnelID);
        }

        /// <summary>
        /// 根据ID删除过闸人员 [0xF3980009V2] 协议ID: 3768349
        /// </summary>
        public static void Cmd0xF3980009V2(string ip, List<string> personnelID, Action<YKTResultCode, bool,string> resultAction)
        {
            // Same arguments and the same 4000 as Cmd0xF3980009, but under its own protocol ID and
            // with a reply that adds a flag and a text.
            Excute("F395 ~ F398 根据ID删除过闸人员信息（F395删除多人专用指令）", 3768349,
                (resultMsg) =>
                {
                    if (resultMsg != null)
                    {
                        // With fewer than two items, the head code is reported with true and an
                        // empty string for the two extra values.
                        if (resultMsg.MessageData.Count>1)
                        {
                            // Item 0 is unboxed as a bool and item 1 as a string, both by direct
                            // cast, and passed on alongside the head's code.
                            resultAction(resultMsg.Head.ResultCode,(bool)resultMsg.MessageData[0],(string)resultMsg.MessageData[1]);
                        }
                        else
                        {
                            resultAction(resultMsg.Head.ResultCode, true, string.Empty);
                        }
                    }
                    else
                    {
                        // A timeout still passes true for the flag, so the code has to be checked
                        // first; for example, no reply gives (Timeout, true, "").
                        resultAction(YKTResultCode.Timeout,true, string.Empty);
                    }

                }, 4000, ip, personnelID);
        }
        #endregion
        #endregion
    }
}

/*
 * Sends numbered commands to a server over one shared YKTCommunication connection and returns each
 * reply to the caller through a callback. Each CmdXXXX wrapper builds a log description, picks a
 * command number (for authorization commands, from the device type) and calls Excute. Excute packs
 * the parameters into a YKTMessageBag, sends it, logs failed replies and then calls the wrapper's
 * callback. Communication must be set and open before any command is issued. The database query in
 * Cmd0x0008 joins multi-part replies into one table, and the Cmd0x000F lookups build on it.
 * LoadSysConfigComplete is a lock-free event for listeners that wait for the system configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataBase;
using System.Data;
using Selnetix.Mellatro.Struct;
using Selnetix.F396.Struct;
using Selnetix.U20C.Struct;
using Selnetix.FC8800.Struct;
using Selnetix.S7.Struct;
using Selnetix.Mellatro.Protocol;
using Selnetix.Cloud.Protocol;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public static partial class YKTCmdHelper
    {
        /// <summary>
        /// Every command goes through this connection. If it is null or not open, Excute only
        /// writes an error log, nothing is sent, and the caller's callback is never run.
        /// </summary>
        public static YKTCommunication Communication { get; set; }

        public static RemoteInfo Remote { get; set; }

        public static DataBaseType DBType { get; set; }

        public static List<TypeEx> ExDataList = new List<TypeEx>();

        #region SystemSettingConfig系统配置文件
        public static SystemSettingConfig SysConfig { get; private set; }

        public static YKTServiceConfig YKTConfig { get; private set; }

        /// <summary>
        /// Backing delegate for LoadSysConfigComplete. The custom accessors below read and replace
        /// it only through Interlocked.CompareExchange.
        /// </summary>
        private static EventHandler lscEvent;
        public static event EventHandler LoadSysConfigComplete
        {
            // Compare-and-swap loop: combine the new handler with a snapshot and store the result
            // only if the field still holds that snapshot. If another thread changed it in
            // between, retry with the newer value, so neither subscription is lost.
            add
            {
                EventHandler seen;
                EventHandler handler = lscEvent;
                do
                {
                    seen = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(seen, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref lscEvent, combined, seen);
                }
                while ((object)handler != (object)seen);
            }
            // Same loop with Delegate.Remove. Removing a handler that was never added leaves the
            // list as it was, and the loop ends after one pass.
            remove
            {
                EventHandler seen;
                EventHandler handler = lscEvent;
                do
                {
                    seen = handler;
                    EventHandler remaining = (EventHandler)Delegate.Remove(seen, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref lscEvent, remaining, seen);
                }
                while ((object)handler != (object)seen);
            }
        }

        /// <summary>
        /// The config is passed as the sender argument, not inside the EventArgs, so handlers must
        /// cast sender to read it.
        /// </summary>
        static void OnLoadSysConfigComplete(SystemSettingConfig config)
        {
            if (lscEvent != null)
            {
                lscEvent(config, new EventArgs());
            }
        }
        #endregion

        #region 核心操作方法
        /// <summary>
        /// Core send path. The reply callback logs a failure using the reply's result code, but
        /// still calls resultAction with the reply, so callers must check the result code
        /// themselves.
        /// </summary>
        public static void Excute(string msgDecript, int msgID, Action<YKTMessageBag> resultAction, params object[] paramList)
        {
            if (Communication != null && Communication.IsOpen)
            {
                YKTMessageBag msgSend = new YKTMessageBag(msgID);
                // Parameters are added to MessageData in the order given, and the receiver reads
                // them by position. A null paramList sends a message with no data.
                if (paramList != null)
                {
                    foreach (var item in paramList)
                    {
                        msgSend.MessageData.Add(item);
                    }
                }

                Communication.SendMessageBag(msgSend, (comm, msgRnd, msgRst) =>
                {
                    if (msgRnd.IsFailed)
                    {
                        Log.WriteLog(string.Format("执行{0}命令失败 原因：{1}", msgDecript, LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }
                    resultAction(msgRnd);
                });
            }
            else
            {
                Log.WriteLog(string.Format("执行{0}命令失败 原因：通讯对象为空或未连接", msgDecript), LogLevel.Error);
            }
        }
        /// <summary>
        /// Same as the overload above, but it passes a null third argument and timeOut to
        /// SendMessageBag. timeOut defaults to 100000 when left out.
        /// </summary>
        public static void Excute(string msgDecript, int msgID, Action<YKTMessageBag> resultAction,int timeOut=100000, params object[] paramList)
        {
            if (Communication != null && Communication.IsOpen)
            {
                YKTMessageBag msgSend = new YKTMessageBag(msgID);
                if (paramList != null)
                {
                    foreach (var item in paramList)
                    {
                        msgSend.MessageData.Add(item);
                    }
                }

                Communication.SendMessageBag(msgSend, (comm, msgRnd, msgRst) =>
                {
                    if (msgRnd.IsFailed)
                    {
                        Log.WriteLog(string.Format("执行{0}命令失败 原因：{1}", msgDecript, LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Error);
                    }
                    resultAction(msgRnd);
                },null,timeOut);
            }
            else
            {
                Log.WriteLog(string.Format("执行{0}命令失败 原因：通讯对象为空或未连接", msgDecript), LogLevel.Error);
            }
        }
        #endregion

        #region 登录
        /// <summary>
        /// 0x0001 登录
        /// </summary>
        public static void Cmd0x0001(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            // Only the result code of the reply reaches the caller. Any data in the reply is
            // ignored.
            Excute("登录服务器", 1, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, paramList);
        }
        #endregion

        #region 注销
        /// <summary>
        /// 0x0002 注销
        /// </summary>
        public static void Cmd0x0002(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            Excute("注销", 2, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, paramList);
        }
        #endregion

        #region 添加对象
        /// <summary>
        /// 0x0003 添加对象
        /// </summary>
        /// <param name="paramList">0：对象 BaseObject；1：对象的全路径名 ParentObject.ObjectPath</param>
        public static void Cmd0x0003(Action<YKTMessageBag> resultAction, params object[] paramList)
        {
            string strMsg = "添加对象";
            // The name and type are added to the log text only when both documented parameters,
            // the object and its path, are present.
            if (paramList != null && paramList.Length > 1)
            {
                strMsg += string.Format("   名称：{0}，类型：{1}", (paramList[0] as BaseObject).Name, (paramList[0] as BaseObject).ObjectType);
            }
            Excute(strMsg, 3, (resultMsg) =>
            {
                resultAction(resultMsg);
            }, paramList);
        }
        #endregion

        #region 删除对象
        /// <summary>
        /// 0x0004 删除对象
        /// </summary>
        public static void Cmd0x0004(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            string strMsg = "删除对象";
            if (paramList != null && paramList.Length > 0)
            {
                // The first parameter is cast directly to IdentityGUID, so it must be one. Its
                // TypeID goes into the log description.
                strMsg += string.Format("   类型：{0}", ((IdentityGUID)paramList[0]).TypeID);
            }
            Excute(strMsg, 4, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, paramList);
        }
        #endregion

        #region 修改对象
        /// <summary>
        /// 0x0005 修改对象
        /// </summary>
        /// <param name="paramList">0：要修改的对象</param>
        public static void Cmd0x0005(Action<BaseObject, YKTResultCode> resultAction, params object[] paramList)
        {
            string strMsg = "修改对象";
            if (paramList != null && paramList.Length > 0)
            {
                strMsg += string.Format("   类型：{0}，名称：{1}", (paramList[0] as BaseObject).TypeID, (paramList[0] as BaseObject).Name);
            }
            Excute(strMsg, 5, (resultMsg) =>
            {
                BaseObject resultObj = null;
                // The returned object is taken only from a successful reply that carries data. On
                // failure the caller gets null together with the failing code, and the failure is
                // logged a second time here with a more specific message.
                if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData != null && resultMsg.MessageData.Count > 0)
                    {
                        resultObj = resultMsg.MessageData[0] as BaseObject;
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("修改对象失败 原因：{0}", LanguageManager.GetString(resultMsg.Head.ResultCode)), LogLevel.Error);
                }
                resultAction(resultObj, resultMsg.Head.ResultCode);
            }, paramList);
        }
        #endregion

        #region 查询对象
        /// <summary>
        /// 0x0006 查询对象
        /// </summary>
        /// <param name="paramList">0：id是否为配置，0是配置，id是顶级，大于0是非顶级；1：id</param>
        public static void Cmd0x0006(Action<BaseObject> resultAction, params object[] paramList)
        {
            Excute("获取对象", 6, (resultMsg) =>
            {
                // The result code is not checked here. Any reply without a BaseObject as its first
                // data item gives the caller null.
                BaseObject resultObj = null;
                if (resultMsg.MessageData != null && resultMsg.MessageData.Count > 0)
                {
                    resultObj = resultMsg.MessageData[0] as BaseObject;
                }
                resultAction(resultObj);
            }, paramList);
        }
        #endregion

        #region 查询设备状态
        /// <summary>
        /// 0x0007 查询设备状态
        /// </summary>
        public static void Cmd0x0007(Action<Dictionary<string, DeviceStateInfo>> resultAction, params object[] paramList)
        {
            string strMsg = "获取设备状态";
            if (paramList != null && paramList.Length > 0)
            {
                // Joins the requested set into a comma-separated list and drops the trailing
                // comma. For example, {"a","b"} gives "a,b", which is appended straight after the
                // base description.
                string ipList = string.Empty;
                (paramList[0] as HashSet<string>).ToList().ForEach((item) =>
                {
                    ipList += item + ",";
                });
                if (ipList.Length > 0)
                {
                    ipList = ipList.Substring(0, ipList.Length - 1);
                }
                strMsg += ipList;
            }
            Excute(strMsg, 7, (resultMsg) =>
            {
                // An empty dictionary is the default when the reply has no data. If the first item
                // is not a dictionary of this type, the as cast gives the caller null instead.
                Dictionary<string, DeviceStateInfo> deviceStateList = new Dictionary<string, DeviceStateInfo>();
                if (resultMsg.MessageData != null && resultMsg.MessageData.Count > 0)
                {
                    deviceStateList = resultMsg.MessageData[0] as Dictionary<string, DeviceStateInfo>;
                }
                resultAction(deviceStateList);
            }, paramList);
        }
        #endregion

        #region 数据库查询 
        /// <summary>
        /// 0x0008 数据库查询
        /// </summary>
        /// <param name="paramList">数据库查询语句或 存储过程名</param>
        public static void Cmd0x0008(Action<DataTable> resultAction, params object[] paramList)
        {
            // Declared outside the callback because the callback runs once for each part of a
            // multi-part reply. Non-empty parts are merged in, and resultAction runs once, when
            // the part without HasFollowMsg arrives. For example, parts of 100, 100 and 20 rows
            // give one call with 220 rows.
            DataTable tableAll = new DataTable();
            Excute("查询数据库", 8, delegate(YKTMessageBag resultMsg)
            {
                if (resultMsg.MessageData.Count > 0)
                {
                    DataTable tmpTable = resultMsg.MessageData[0] as DataTable;
                    if (tmpTable != null && tmpTable.Rows.Count > 0)
                    {
                        tableAll.Merge(tmpTable);
                    }
                }
                if (!resultMsg.HasFollowMsg)
                {
                    resultAction(tableAll);
                }

            }, paramList);
        }
        /// <summary>
        /// Streaming variant: resultAction runs for every part, with that part's table and its
        /// follow flag, and the caller puts the parts together. A reply with no data is reported as
        /// the last part, with the table from before (empty if nothing came yet).
        /// </summary>
        public static void Cmd0x0008V2(Action<bool, DataTable> resultAction, params object[] paramList)
        {
            DataTable tableAll = new DataTable();
            Excute("查询数据库", 8, delegate(YKTMessageBag resultMsg)
            {
                if (resultMsg.MessageData.Count > 0)
                {
                    tableAll = resultMsg.MessageData[0] as DataTable;
                    resultAction(resultMsg.HasFollowMsg, tableAll);
                }
                else
                {
                    resultAction(false, tableAll);
                }
            }, paramList);
        }
        #endregion

        #region 获取位置信息字典
        /// <summary>
        /// 0x0009 获取位置信息字典
        /// </summary>
        public static void Cmd0x0009(Action<Dictionary<int, LocationInfo>> resultAction)
        {
            // Takes no parameters, and the log description comes from the language resource rather
            // than a fixed string.
            Excute(LanguageManager.GetString(CommKey.Comm_Key1223), 9, (resultMsg) =>
            {
                Dictionary<int, LocationInfo> locationDic = new Dictionary<int, LocationInfo>();
                if (resultMsg != null && resultMsg.MessageData.Count > 0)
                {
                    locationDic = resultMsg.MessageData[0] as Dictionary<int, LocationInfo>;
                }
                resultAction(locationDic);
            });
        }
        #endregion

        #region 添加授权
        /// <summary>
        /// 0x000A 添加授权
        /// </summary>
        public static void Cmd0x000A(Action<YKTMessageBag> resultAction, ObjectType devType, params object[] paramList)
        {
            // The command number depends on the device family. A device type not listed here
            // leaves cmdID at 0, and Excute is still called with it.
            int cmdID = 0;
            switch (devType)
            {
                // DK402, DK808 and the serial DK402_SP share one command number.
                case ObjectType.DK402:
                case ObjectType.DK808:
                case ObjectType.DK402_SP:
                    cmdID = 262657;
                    break;
                case ObjectType.BHCommDevice:
                    cmdID = 8405047;
                    break;
                case ObjectType.S7:
                    cmdID = 393732;
                    break;
                case ObjectType.CU5816A:
                    cmdID = 92364855;
                    break;
            }
            Excute(string.Format("添加授权 型号：{0}", devType.ToString()), cmdID, (resultMsg) =>
            {
                resultAction(resultMsg);
            }, paramList);
        }
        #endregion

        #region 删除授权
        /// <summary>
        /// 0x000B 删除授权
        /// </summary>
        public static void Cmd0x000B(Action<YKTMessageBag> resultAction, ObjectType devType, params object[] paramList)
        {
            // Deleting covers more families than adding: F398, F390CommDevice and F396Device have
            // delete numbers here but no add numbers in Cmd0x000A.
            int cmdID = 0;
            switch (devType)
            {
                case ObjectType.DK402:
                case ObjectType.DK808:
                case ObjectType.DK402_SP:
                    cmdID = 262658;
                    break;
                case ObjectType.BHCommDevice:
                    cmdID = 8405048;
                    break;
                case ObjectType.S7:
                    cmdID = 393763;
                    break;

                case ObjectType.F398:
                    cmdID = 3768347;
                    break;
                case ObjectType.F390CommDevice:
                    cmdID = 3735597;
                    break;
                case ObjectType.CU5816A:
                    cmdID = 92364856;
                    break;
                case ObjectType.F396Device:
                    cmdID = 3760133;
                    break;
            }
            Excute(string.Format("删除授权 型号：{0}", devType.ToString()), cmdID, (resultMsg) =>
            {
                resultAction(resultMsg);
            }, paramList);
        }
        #endregion

        #region 删除所有授权
        /// <summary>
        /// 0x000BV2 删除所有授权
        /// </summary>
        public static void Cmd0x000BV2(Action<YKTMessageBag> resultAction, ObjectType tmpType, params object[] paramList)
        {
            // Unlike the single delete, DK808 and DK402_SP have no case here. F398, like S7,
            // reuses its single-delete number.
            int cmdID = 0;
            switch (tmpType)
            {
                case ObjectType.DK402:
                    cmdID = 262659;
                    break;
                case ObjectType.S7:
                    // S7 uses the same number as its single-record delete in Cmd0x000B.
                    cmdID = 393763;
                    break;
                case ObjectType.BHCommDevice:
                    cmdID = 8405074;
                    break;
                case ObjectType.CU5816A:
                    cmdID = 92364882;
                    break;
                case ObjectType.F398:
                    cmdID = 3768347;
                    break;
            }
            Excute(string.Format("删除所有授权 型号：{0}", tmpType.ToString()), cmdID, (resultMsg) =>
            {
                resultAction(resultMsg);
            }, paramList);
        }
        #endregion

        #region 查询授权
        /// <summary>
        /// 0x000C 查询授权
        /// </summary>
        public static void Cmd0x000C(Action<YKTMessageBag> resultAction, ObjectType devType, params object[] paramList)
        {
            int cmdID = 0;
            switch (devType)
            {
                case ObjectType.DK402:
                case ObjectType.DK808:
                    cmdID = 262702;
                    break;
                case ObjectType.BHCommDevice:
                    cmdID = 8405045;
                    break;
                case ObjectType.S7:
                    cmdID = 393733;
                    break;
                case ObjectType.CU5816A:
                    cmdID = 92364853;
                    break;
            }
            // Unlike the add and delete wrappers, a device type with no case sends nothing, and
            // resultAction is never called.
            if (cmdID != 0)
            {
                Excute(string.Format("查询授权 型号：{0}", devType.ToString()), cmdID, (resultMsg) =>
                {
                    resultAction(resultMsg);
                }, paramList);
            }
        }
        #endregion

        #region 查询访客
        /// <summary>
        /// 0x000D 查询访客
        /// </summary>
        public static void Cmd0x000D(Action<YKTResultCode, List<VisitorCardInfo>, bool> resultAction, ObjectType devType, params object[] paramList)
        {
            int cmdID = 0;
            switch (devType)
            {
                case ObjectType.DK402:
                    cmdID = 262703;
                    break;
            }
            // Only DK402 supports this query. For every other type no callback is made.
            if (cmdID != 0)
            {
                Excute(string.Format("{0}查询访客", devType.ToString()), cmdID, (resultMsg) =>
                {
                    // A successful reply must carry two items, the list and a bool follow flag. A
                    // successful reply with fewer items triggers no callback. A failure passes a
                    // null list with hasFollow true, so a caller looping until hasFollow is false
                    // must check the code first.
                    if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                    {
                        if (resultMsg.MessageData.Count > 1)
                        {
                            List<VisitorCardInfo> visitorList = resultMsg.MessageData[0] as List<VisitorCardInfo>;
                            bool hasFollow = (bool)resultMsg.MessageData[1];
                            resultAction(resultMsg.Head.ResultCode, visitorList, hasFollow);
                        }
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, null, true);
                    }
                }, paramList);
            }
        }
        #endregion

        #region 查询已进门人员
        /// <summary>
        /// 0x000E 查询已进门人员
        /// </summary>
        public static void Cmd0x000E(Action<YKTResultCode, List<Selnetix.Mellatro.Struct.CardInfo>, bool> resultAction, ObjectType devType, params object[] paramList)
        {
            // Same pattern as Cmd0x000D, limited to DK402. The card type is written out in full to
            // pick the Mellatro CardInfo among the imported namespaces.
            int cmdID = 0;
            switch (devType)
            {
                case ObjectType.DK402:
                    cmdID = 262704;
                    break;
            }
            if (cmdID != 0)
            {
                Excute(string.Format("查询已进门用户  型号：{0}", devType.ToString()), cmdID, (resultMsg) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                    {
                        if (resultMsg.MessageData.Count > 1)
                        {
                            List<Selnetix.Mellatro.Struct.CardInfo> cardInList = resultMsg.MessageData[0] as List<Selnetix.Mellatro.Struct.CardInfo>;
                            bool hasFollow = (bool)resultMsg.MessageData[1];
                            resultAction(resultMsg.Head.ResultCode, cardInList, hasFollow);
                        }
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, null, true);
                    }
                }, paramList);
            }
        }
        #endregion

        #region 查询授权 新版
        /// <summary>
        /// 0x000F 查询授权 新版
        /// </summary>
        public static void Cmd0x000F(int personnelID, Action<List<CardAuthorize>> resultAction)
        {
            // Builds the query by formatting the integer ID into the SQL and runs it through
            // Cmd0x0008. The callback below therefore runs once, with every row merged into one
            // table.
            string sql = string.Format("select * from CardAuthorize where PersonnelID={0}", personnelID);
            List<CardAuthorize> resultAuthorize = new List<CardAuthorize>();
            Cmd0x0008(dataTable =>
            {
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    BaseObject tmpObj;
                    foreach (DataRow tmpRow in dataTable.Rows)
                    {
                        // Each row becomes a new CardAuthorize through FillObject. Fill errors are
                        // only logged, and only objects whose ID ends up above 0 are kept in the
                        // result.
                        tmpObj = BaseObject.Create(ObjectType.CardAuthorize);
                        tmpObj.FillObject(tmpRow, (isFill, errStr) =>
                        {
                            if (!isFill)
                            {
                                Log.WriteLog(string.Format("获取授权记录填充对象时失败 原因：{0}", errStr), LogLevel.Error);
                            }
                        });
                        if (tmpObj.ID > 0)
                        {
                            resultAuthorize.Add(tmpObj as CardAuthorize);
                        }
                    }
                }
                // Called even when the query returned no rows, in which case the list is empty.
                resultAction(resultAuthorize);
            }, sql);
        }
        /// <summary>
        /// 0x000F 查询授权 新版
        /// </summary>
        public static void Cmd0x000FV2(int cardID, Action<List<CardAuthorize>> resultAction)
        {
            // Same as Cmd0x000F, but selects the authorization rows by card instead of by person.
            string sql = string.Format("select * from CardAuthorize where CardID={0}", cardID);
            List<CardAuthorize> resultAuthorize = new List<CardAuthorize>();
            Cmd0x0008(dataTable =>
            {
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    BaseObject tmpObj;
                    foreach (DataRow tmpRow in dataTable.Rows)
                    {
                        tmpObj = BaseObject.Create(ObjectType.CardAuthorize);
                        tmpObj.FillObject(tmpRow, (isFill, errStr) =>
                        {
                            if (!isFill)
                            {
                                Log.WriteLog(string.Format("获取授权记录填充对象时失败 原因：{0}", errStr), LogLevel.Error);
                            }
                        });
                        if (tmpObj.ID > 0)
                        {
                            resultAuthorize.Add(tmpObj as CardAuthorize);
                        }
                    }
                }
                resultAction(resultAuthorize);
            }, sql);
        }
        #endregion

        #region 添加用户
        /// <summary>
        /// 0x0010 添加用户
        /// </summary>
        public static void Cmd0x0010(Action<YKTMessageBag> resultAction, params object[] paramList)
        {
            // The first parameter is read as an Operator before sending, because its Name is part
            // of the log description.
            Excute(string.Format("添加用户 用户名：{0}", (paramList[0] as Operator).Name), 16, (resultMsg) =>
            {
                resultAction(resultMsg);
            }, paramList);
        }
        #endregion

        #region 删除用户
        /// <summary>
        /// 0x0011 删除用户
        /// </summary>
        public static void Cmd0x0011(Action<YKTResultCode> resultAction, params object[] paramList)
        {
            // Only the result code of the reply is passed back.
            Excute("删除用户", 17, (resultMsg) =>
            {
                resultAction(resultMsg.Head.ResultCode);
            }, paramList);
        }
        #endregion
    }
}

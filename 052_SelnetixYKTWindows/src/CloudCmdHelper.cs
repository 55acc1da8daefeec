/*
 * Wraps each cloud command in a static method that builds a CloudMessageBag for one message ID,
 * adds the caller's parameters to its MessageData in order, and sends it over the shared
 * Communication object. The reply comes back through a callback, either as the whole bag or as a
 * value taken from it. Every command goes through Excute; when Communication is null or not open,
 * Excute only logs a warning and sends nothing, so the caller's callback is never invoked. Reply
 * handlers read MessageData[0] and cast it with as, so a payload of another type reaches the
 * callback as null. Communication must be assigned and opened before any command, login included,
 * is issued.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public static class CloudCmdHelper
    {
        /// <summary>
        /// Excute reads this on every call, so every command goes to whatever object is assigned at
        /// that moment.
        /// </summary>
        public static CloudCommunication Communication { get; set; }

        public static DataBaseType DBType { get; set; }

        public static ModuleType CurrentModuleType { get; set; }

        private static HashSet<int> m_FilterMsgID;
        /// <summary>
        /// The getter creates the set on first read and adds Cloud_0x00000006 on every read.
        /// Because a HashSet ignores duplicates, the set still holds that ID only once. Callers get
        /// the same instance each time, so IDs they add stay in it. If a caller removes
        /// Cloud_0x00000006, the next read puts it back.
        /// </summary>
        public static HashSet<int> FilterMsgID
        {
            get
            {
                if (m_FilterMsgID == null)
                {
                    m_FilterMsgID = new HashSet<int>();
                }
                m_FilterMsgID.Add(CloudMessageID.Cloud_0x00000006);
                return m_FilterMsgID;
            }
        }

        /// <summary>
        /// msgDecript is used only in warning text. resultAction runs for every reply, failed ones
        /// included, so callers must check the result code themselves. A null paramList gives a
        /// message with empty MessageData.
        /// </summary>
        public static void Excute(string msgDecript, int msgID, Action<CloudMessageBag> resultAction, params object[] paramList)
        {
            if (Communication != null && Communication.IsOpen)
            {
                CloudMessageBag msg = new CloudMessageBag(msgID);
                // paramList is null only when a caller passes an explicit null rather than no
                // arguments.
                if (paramList != null)
                {
                    foreach (var item in paramList)
                    {
                        msg.MessageData.Add(item);
                    }
                }
                // Only the reply bag (msgRnd) is used. Cmd0x0008 depends on this lambda running
                // once for each part of a multi-part reply.
                Communication.SendMessageBag(msg, (comm, msgRnd, msgRst) =>
                {
                    if (msgRnd.IsFailed)
                    {
                        Log.WriteLog(string.Format("执行{0}命令失败 原因：{1}", msgDecript, LanguageManager.GetString(msgRnd.Head.ResultCode)), LogLevel.Warn);
                    }
                    // This runs after the failure warning, so a failed reply still reaches the
                    // caller.
                    resultAction(msgRnd);
                }, 100000);
            }
            else
            {
                // Nothing is sent and resultAction is not called, so code that waits on the
                // callback gets no signal.
                Log.WriteLog(string.Format("执行{0}命令失败 原因：通讯对象为空或未连接", msgDecript), LogLevel.Warn);
            }
        }

        /// <summary>
        /// Name and type are added to the log text only when two or more parameters are passed.
        /// They are read from the first parameter, which is expected to be a BaseObject. The raw
        /// reply bag is handed back unchanged.
        /// </summary>
        public static void Cmd0x0003(Action<CloudMessageBag> resultAction, params object[] paramList)
        {
            string msgDecript = "添加对象";
            if (paramList != null && paramList.Length > 1)
            {
                msgDecript += string.Format("   名称：{0}，类型：{1}", (paramList[0] as BaseObject).Name, (paramList[0] as BaseObject).ObjectType);
            }
            Excute(msgDecript, CloudMessageID.Cloud_0x00000003, resultMsg => resultAction(resultMsg), paramList);
        }

        /// <summary>
        /// The first parameter is cast directly to IdentityGUID, so any other type throws before
        /// anything is sent. The caller receives only the result code.
        /// </summary>
        public static void Cmd0x0004(Action<CloudResultCode> resultAction, params object[] paramList)
        {
            string msgDecript = "删除对象";
            if (paramList != null && paramList.Length > 0)
            {
                msgDecript += string.Format("   类型：{0}", ((IdentityGUID)paramList[0]).TypeID);
            }
            Excute(msgDecript, CloudMessageID.Cloud_0x00000004, resultMsg => resultAction(resultMsg.Head.ResultCode), paramList);
        }

        /// <summary>
        /// The updated object is taken from MessageData[0] only when CloudResultCodeHelper.IsOK
        /// accepts the code. Otherwise baseObj stays null and a second, command-specific warning is
        /// logged on top of any warning from Excute. The caller always gets the result code, so a
        /// null object can be told apart from a failure.
        /// </summary>
        public static void Cmd0x0005(Action<BaseObject, CloudResultCode> resultAction, params object[] paramList)
        {
            string msgDecript = "修改对象";
            if (paramList != null && paramList.Length > 0)
            {
                msgDecript += string.Format("   类型：{0}，名称：{1}", (paramList[0] as BaseObject).TypeID, (paramList[0] as BaseObject).Name);
            }
            Excute(msgDecript, CloudMessageID.Cloud_0x00000005, resultMsg =>
            {
                BaseObject baseObj = null;
                if (CloudResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData != null && resultMsg.MessageData.Count > 0)
                    {
                        baseObj = resultMsg.MessageData[0] as BaseObject;
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("修改对象失败 原因：{0}", LanguageManager.GetString(resultMsg.Head.ResultCode)), LogLevel.Warn);
                }
                resultAction(baseObj, resultMsg.Head.ResultCode);
            }, paramList);
        }

        /// <summary>
        /// This uses the same message ID that FilterMsgID always contains. There is no result code,
        /// so a null object can mean either a failure or an empty reply.
        /// </summary>
        public static void Cmd0x0006(Action<BaseObject> resultAction, params object[] paramList)
        {
            Excute("获取对象", CloudMessageID.Cloud_0x00000006, resultMsg =>
            {
                BaseObject baseObject = null;
                if (resultMsg.MessageData != null && resultMsg.MessageData.Count > 0)
                {
                    baseObject = resultMsg.MessageData[0] as BaseObject;
                }
                resultAction(baseObject);
            }, paramList);
        }

        /// <summary>
        /// Same handling as Cmd0x0006, but under Cloud_0x00000007.
        /// </summary>
        public static void Cmd0x0007(Action<BaseObject> resultAction, params object[] paramList)
        {
            Excute("获取对象（云对象）", CloudMessageID.Cloud_0x00000007, resultMsg =>
            {
                BaseObject baseObject = null;
                if (resultMsg.MessageData != null && resultMsg.MessageData.Count > 0)
                {
                    baseObject = resultMsg.MessageData[0] as BaseObject;
                }
                resultAction(baseObject);
            }, paramList);
        }

        /// <summary>
        /// tableAll is created once per call and captured by the reply lambda, so rows from every
        /// part of a multi-part reply pile up in it. Tables that are null or have no rows are
        /// skipped. The callback fires once, when a part arrives with HasFollowMsg false. Example:
        /// parts with 10, 0 and 5 rows lead to one callback after the third part, holding 15 rows.
        /// </summary>
        public static void Cmd0x0008(Action<DataTable> resultAction, params object[] paramList)
        {
            DataTable tableAll = new DataTable();
            Excute("查询数据库", CloudMessageID.Cloud_0x00000008, resultMsg => 
            {
                if (resultMsg.MessageData.Count > 0)
                {
                    DataTable table = resultMsg.MessageData[0] as DataTable;
                    if (table != null && table.Rows.Count > 0 )
                    {
                        // Merging into the empty table takes on the first part's schema, and later
                        // parts add their rows to it.
                        tableAll.Merge(table);
                    }
                }
                if (!resultMsg.HasFollowMsg )
                {
                    resultAction(tableAll);
                }
            }, paramList);
        }

        /// <summary>
        /// Unlike Cmd0x0008, this passes each reply part straight to the caller together with its
        /// HasFollowMsg flag, so the caller has to gather the parts and spot the last one itself.
        /// </summary>
        public static void Cmd0x0008V2(Action<bool, DataTable> resultAction, params object[] paramList)
        {
            DataTable resultTable = new DataTable();
            Excute("查询数据库", CloudMessageID.Cloud_0x00000008, resultMsg =>
            {
                if (resultMsg.MessageData.Count > 0)
                {
                    // The payload is cast with as, so a non-table item is passed on as null.
                    resultTable = resultMsg.MessageData[0] as DataTable;
                    resultAction(resultMsg.HasFollowMsg, resultTable);
                }
                else
                {
                    // This reports no following parts. resultTable is the empty table created
                    // above unless an earlier part of the same reply already assigned one.
                    resultAction(false, resultTable);
                }
            }, paramList);
        }

        /// <summary>
        /// A reply with an empty payload is reported as CloudResultCode.Unkown with a new empty
        /// list, so callers get a collection instead of null in that case.
        /// </summary>
        public static void Cmd0x0009(Action<CloudResultCode, List<Tuple<IdentityGUID, YKTService>>> resultAction, params object[] paramList)
        {
            Excute("获取所有一卡通服务", CloudMessageID.Cloud_0x00000009, resultMsg =>
            {
                if (resultMsg != null && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as List<Tuple<IdentityGUID, YKTService>>);
                }
                else
                {
                    resultAction(CloudResultCode.Unkown, new List<Tuple<IdentityGUID, YKTService>>());
                }
            }, paramList);
        }

        /// <summary>
        /// Follows the Cmd0x0009 pattern: result code plus list, or Unkown plus an empty list when
        /// the payload is empty.
        /// </summary>
        public static void Cmd0x000A(Action<CloudResultCode, List<BaseObject>> resultAction, params object[] paramList)
        {
            Excute("根据服务ID批量获取某种类型全部对象", CloudMessageID.Cloud_0x0000000A, resultMsg =>
            {
                if (resultMsg != null && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as List<BaseObject>);
                }
                else
                {
                    resultAction(CloudResultCode.Unkown, new List<BaseObject>());
                }
            }, paramList);
        }

        /// <summary>
        /// Same pattern with a dictionary of object lists keyed by ObjectType; an empty payload
        /// gives an empty dictionary.
        /// </summary>
        public static void Cmd0x000C(Action<CloudResultCode, Dictionary<ObjectType, List<BaseObject>>> resultAction, params object[] paramList)
        {
            Excute("获取某容器下全部子对象", CloudMessageID.Cloud_0x0000000C, resultMsg =>
            {
                if (resultMsg != null && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as Dictionary<ObjectType, List<BaseObject>>);
                }
                else
                {
                    resultAction(CloudResultCode.Unkown, new Dictionary<ObjectType, List<BaseObject>>());
                }
            }, paramList);
        }

        /// <summary>
        /// Identical handling to Cmd0x000C under Cloud_0x0000000D.
        /// </summary>
        public static void Cmd0x000D(Action<CloudResultCode, Dictionary<ObjectType, List<BaseObject>>> resultAction, params object[] paramList)
        {
            Excute("获取某容器的所有子对象（云服务对象）", CloudMessageID.Cloud_0x0000000D, resultMsg =>
            {
                if (resultMsg != null && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as Dictionary<ObjectType, List<BaseObject>>);
                }
                else
                {
                    resultAction(CloudResultCode.Unkown, new Dictionary<ObjectType, List<BaseObject>>());
                }
            }, paramList);
        }

        /// <summary>
        /// Sends no parameters. The location map, keyed by int, is expected as the first payload
        /// item and is cast with as, so any other type gives null.
        /// </summary>
        public static void Cmd0x000E(Action<Dictionary<int, LocationInfo>> resultAction)
        {
            Excute("获取全部地理位置信息", CloudMessageID.Cloud_0x0000000E, resultMsg =>
            {
                Dictionary<int, LocationInfo> locationInfos = resultMsg.MessageData[0] as Dictionary<int, LocationInfo>;
                resultAction(locationInfos);
            });
        }

        /// <summary>
        /// Same contract as Cmd0x0009, under Cloud_0x00000010.
        /// </summary>
        public static void Cmd0x0010(Action<CloudResultCode, List<Tuple<IdentityGUID, YKTService>>> resultAction, params object[] paramList)
        {
            Excute("获取所有一卡通服务及绑定的派出所", CloudMessageID.Cloud_0x00000010, resultMsg =>
            {
                if (resultMsg != null && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as List<Tuple<IdentityGUID, YKTService>>);
                }
                else
                {
                    resultAction(CloudResultCode.Unkown, new List<Tuple<IdentityGUID, YKTService>>());
                }
            }, paramList);
        }

        #region 云服务命令

        /// <summary>
        /// Methods in this region send IDs from the Cloud_0x0005xxxx range, whatever number their
        /// own names carry. Login goes through Excute like every other command, so Communication
        /// must already be open.
        /// </summary>
        public static void Cmd0x0001(Action<CloudResultCode> resultAction, params object[] paramList) //登录应用服务器
        {
            Excute("登录云服务器", CloudMessageID.Cloud_0x00050001, resultMsg => resultAction(resultMsg.Head.ResultCode), paramList);
        }

        /// <summary>
        /// Returns the raw reply bag, leaving the caller to read the online-state data from it.
        /// </summary>
        public static void Cmd0x0002(Action<CloudMessageBag> resultAction, params object[] paramList) //获取一卡通服务在线状态
        {
            Excute("获取一卡通服务在线状态", CloudMessageID.Cloud_0x00050002, resultMsg => resultAction(resultMsg), paramList);
        }

        /// <summary>
        /// Mirrors Cmd0x0003, including the two-parameter check for the log text, but sends
        /// Cloud_0x00050003.
        /// </summary>
        public static void Cmd0x5003(Action<CloudMessageBag> resultAction, params object[] paramList) //添加云对象
        {
            string msgDecript = "添加云对象";
            if (paramList != null && paramList.Length > 1)
            {
                msgDecript += string.Format("   名称：{0}，类型：{1}", (paramList[0] as BaseObject).Name, (paramList[0] as BaseObject).ObjectType);
            }
            Excute(msgDecript, CloudMessageID.Cloud_0x00050003, resultMsg => resultAction(resultMsg), paramList);
        }

        /// <summary>
        /// The log text carries no detail about the object, and only the result code is returned.
        /// </summary>
        public static void Cmd0x5004(Action<CloudResultCode> resultAction, params object[] paramList) //删除云对象
        {
            string msgDecript = "删除云对象";
            Excute(msgDecript, CloudMessageID.Cloud_0x00050004, resultMsg => resultAction(resultMsg.Head.ResultCode), paramList);
        }

        /// <summary>
        /// Mirrors Cmd0x0005 under Cloud_0x00050005. The object is returned only on an OK code, and
        /// any other code adds a warning.
        /// </summary>
        public static void Cmd0x5005(Action<BaseObject, CloudResultCode> resultAction, params object[] paramList) //修改云对象
        {
            string msgDecript = "修改云对象";
            if (paramList != null && paramList.Length > 0)
            {
                msgDecript += string.Format("   类型：{0}，名称：{1}", (paramList[0] as BaseObject).TypeID, (paramList[0] as BaseObject).Name);
            }
            Excute(msgDecript, CloudMessageID.Cloud_0x00050005, resultMsg =>
            {
                BaseObject baseObj = null;
                if (CloudResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData != null && resultMsg.MessageData.Count > 0)
                    {
                        baseObj = resultMsg.MessageData[0] as BaseObject;
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("修改云对象失败 原因：{0}", LanguageManager.GetString(resultMsg.Head.ResultCode)), LogLevel.Warn);
                }
                resultAction(baseObj, resultMsg.Head.ResultCode);
            }, paramList);
        }

        /// <summary>
        /// The list comes from MessageData[0] through an as cast.
        /// </summary>
        public static void Cmd0x5006(Action<CloudResultCode, List<BaseObject>> resultAction, params object[] paramList) //获取某类型的全部对象
        {
            string msgDecript = "获取某类型的全部对象";
            Excute(msgDecript, CloudMessageID.Cloud_0x00050006, resultMsg => 
            {
                // A null or empty reply is reported as UndefinedError with a null list; callers must
                // handle null here, unlike the commands above that return empty collections.
                if (resultMsg != null && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as List<BaseObject>);
                }
                else
                {
                    resultAction(CloudResultCode.Unkown, null);
                }
            }, paramList);
        }

        public static void Cmd0x5007(Action<CloudResultCode, Dictionary<ObjectType, List<BaseObject>>> resultAction, params object[] paramList) //获取某容器的全部对象
        {
            string msgDecript = "获取某容器的全部对象";
            Excute(msgDecript, CloudMessageID.Cloud_0x00050007, resultMsg =>
            {
                // A null or empty reply gives UndefinedError with a null dictionary.
                if (resultMsg != null && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as Dictionary<ObjectType, List<BaseObject>>);
                }
                else
                {
                    resultAction(CloudResultCode.Unkown, null);
                }
            }, paramList);
        }

        public static void Cmd0x5008(Action<CloudResultCode, Dictionary<ObjectType, List<BaseObject>>> resultAction, params object[] paramList) //获取某容器下的某些类型的全部对象
        {
            string msgDecript = "获取某容器下的某些类型的全部对象";
            Excute(msgDecript, CloudMessageID.Cloud_0x00050008, resultMsg =>
            {
                // Same contract as Cmd0x5007: an empty reply passes Unkown and a null dictionary,
                // so callers must null-check it.
                if (resultMsg != null && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as Dictionary<ObjectType, List<BaseObject>>);
                }
                else
                {
                    resultAction(CloudResultCode.Unkown, null);
                }
            }, paramList);
        }

        /// <summary>
        /// Only the result code comes back.
        /// </summary>
        public static void Cmd0x5009(Action<CloudResultCode> resultAction, params object[] paramList) //绑定服务点到派出所
        {
            string msgDecript = "绑定服务点到派出所";
            Excute(msgDecript, CloudMessageID.Cloud_0x00050009, resultMsg => resultAction(resultMsg.Head.ResultCode), paramList);
        }

        /// <summary>
        /// The log text is built before Excute runs, from paramList[0] read as an Operator. The
        /// first parameter therefore has to be present even when the connection is down.
        /// </summary>
        public static void Cmd0x500A(Action<CloudMessageBag> resultAction, params object[] paramList) //添加用户
        {
            Excute(string.Format("添加用户 用户名：{0}", (paramList[0] as Operator).Name), CloudMessageID.Cloud_0x0005000A, resultMsg => resultAction(resultMsg), paramList);
        }

        /// <summary>
        /// Only the result code comes back, and the log text names no user.
        /// </summary>
        public static void Cmd0x500B(Action<CloudResultCode> resultAction, params object[] paramList) //删除用户
        {
            Excute("删除用户", CloudMessageID.Cloud_0x0005000B, resultMsg => resultAction(resultMsg.Head.ResultCode), paramList);
        }

        /// <summary>
        /// The log text reads the first parameter as an Operator, but the reply is returned as a
        /// BaseObject. It is set only when IsOK accepts the code; otherwise a warning is logged.
        /// </summary>
        public static void Cmd0x500C(Action<BaseObject, CloudResultCode> resultAction, params object[] paramList) //修改用户
        {
            string msgDecript = "修改用户";
            if (paramList != null && paramList.Length > 0)
            {
                msgDecript += string.Format("   用户名：{0}", (paramList[0] as Operator).Name);
            }
            Excute(msgDecript, CloudMessageID.Cloud_0x0005000C, resultMsg =>
            {
                BaseObject baseObj = null;
                if (CloudResultCodeHelper.IsOK(resultMsg.Head.ResultCode))
                {
                    if (resultMsg.MessageData != null && resultMsg.MessageData.Count > 0)
                    {
                        baseObj = resultMsg.MessageData[0] as BaseObject;
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("修改用户失败 原因：{0}", LanguageManager.GetString(resultMsg.Head.ResultCode)), LogLevel.Warn);
                }
                resultAction(baseObj, resultMsg.Head.ResultCode);
            }, paramList);
        }

        public static void Cmd0x500D(Action<CloudResultCode, Dictionary<ObjectType, List<BaseObject>>> resultAction, params object[] paramList) //通过绑定的服务点获取所有父对象
        {
            string msgDecript = "通过绑定的服务点获取所有父对象";
            Excute(msgDecript, CloudMessageID.Cloud_0x0005000D, resultMsg =>
             {
                 // A null or empty reply gives UndefinedError with a null dictionary, matching Cmd0x5007.
                 if (resultMsg != null && resultMsg.MessageData.Count > 0)
                 {
                     resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as Dictionary<ObjectType, List<BaseObject>>);
                 }
                 else
                 {
                     resultAction(CloudResultCode.Unkown, null);
                 }
             }, paramList);
        }

        #endregion 云服务命令
    }
}

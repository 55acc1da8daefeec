/*
 * Wraps server commands as static methods that each pass a text label, a numeric command code, a
 * reply callback and caller arguments to Excute, then turn the reply bag given to that callback
 * into typed results for a caller-supplied action. Most handlers report a null reply as
 * YKTResultCode.Exception and otherwise forward the header result code, sometimes with the first
 * MessageData item cast to the expected type. Three commands write reply data into static members
 * shared across the partial class (SysConfig, YKTConfig and ExDataList), so other code reads the
 * server's configuration and type records from there. Cmd0x0022 also raises
 * OnLoadSysConfigComplete after the caller's action has run. The code actually sent is the literal
 * passed to Excute, which for many methods differs from the suffix in the method name; for
 * example, Cmd0x0025 sends 0x24.
 */
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Communication;
using Selnetix.Comm;
using System.Data;
using Selnetix.Language;
using Selnetix.Config;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 云控通服务端命令
    /// </summary>
    public static partial class YKTCmdHelper
    {
        #region ◇ 修改用户
        /// <summary>
        /// 修改用户
        /// </summary>
        public static void Cmd0x0012(
            Action<BaseObject, YKTResultCode> resultAction,
            params object[] paramList)
        {
            // Label text passed to Excute. When a user object is supplied, the user's name is
            // appended after the fixed prefix.
            string cmd = "修改用户";
            // Only the first parameter is read, and it is cast with `as` to Operator before Name
            // is read, so the caller puts the Operator being modified in paramList[0].
            if (paramList != null && paramList.Length > 0)
            {
                cmd = cmd + string.Format("   用户名：{0}", (paramList[0] as Operator).Name);
            }

            // Sends command code 0x12 with the whole parameter list. The callback reduces the
            // reply to a BaseObject plus the header result code.
            Excute(cmd, 0x12, resultMsg =>
            {
                // obj stays null unless an OK reply carries at least one data item. A first item
                // that is not a BaseObject also leaves it null because of the `as` cast.
                BaseObject obj = null;
                if (resultMsg.Head.ResultCode.IsOK())
                {
                    if (resultMsg.MessageData != null
                    && resultMsg.MessageData.Count > 0)
                    {
                        obj = resultMsg.MessageData[0] as BaseObject;
                    }
                }
                else
                {
                    // Failures are logged at Warn level with the localized text for the result
                    // code, and the caller still receives null together with that code below.
                    Selnetix.Comm.Log.WriteLog(string.Format("修改用户失败 原因：{0}",
                       LanguageManager.GetString(resultMsg.Head.ResultCode)), LogLevel.Warn);
                }

                // The caller's action runs on both the success and failure branches, so each reply
                // reaches the caller exactly once with its code.
                resultAction(obj, resultMsg.Head.ResultCode);
            }, paramList);
        }
        #endregion

        #region ◇ 获取服务器当前时间
        /// <summary>
        /// 获取服务器当前时间
        /// </summary>
        public static void Cmd0x0013(
            Action<YKTResultCode, DateTime> resultAction,
            params object[] paramList)
        {
            // Sends 0x13. The server time is expected as a boxed DateTime in the first data item.
            Excute("获取服务器时间", 0x13, resultMsg =>
            {
                // DateTime.MinValue is what the caller gets when the reply fails or carries no
                // data, so comparing against it tells a missing time from a real one.
                DateTime time = DateTime.MinValue;
                if (resultMsg.Head.ResultCode.IsOK())
                {
                    if (resultMsg.MessageData != null
                    && resultMsg.MessageData.Count > 0)
                    {
                        // This is a direct cast rather than `as`, so a first item of another type
                        // throws InvalidCastException inside the callback instead of yielding
                        // MinValue.
                        time = (DateTime)resultMsg.MessageData[0];
                    }
                }
                else
                {
                    Selnetix.Comm.Log.WriteLog(string.Format("获取服务器时间失败 原因：{0}",
                       LanguageManager.GetString(resultMsg.Head.ResultCode)), LogLevel.Warn);
                }

                resultAction(resultMsg.Head.ResultCode, time);
            }, paramList);
        }
        #endregion

        #region ◇ 获取数字视频硬盘录像机参数
        /// <summary>
        /// 获取摄像头列表
        /// </summary>
        public static void Cmd0x0014(
            Action<Dictionary<string, VideoStateInfo>> resultAction,
            params object[] paramList)
        {
            // Sends 0x14. Unlike the handlers above, the result code is neither checked nor passed
            // on, so the caller receives only the channel dictionary.
            Excute("获取摄像头列表", 0x14, resultMsg =>
            {
                // Stays null when there is no data or when the first item is not a
                // Dictionary<string, VideoStateInfo>, so callers must handle null.
                Dictionary<string, VideoStateInfo> chList = null;
                if (resultMsg.MessageData != null
                    && resultMsg.MessageData.Count > 0)
                {
                    chList = resultMsg.MessageData[0] as Dictionary<string, VideoStateInfo>;
                }

                resultAction(chList);
            }, paramList);
        }
        #endregion

        #region ◇ 获取硬盘录像机登录信息
        /// <summary>
        /// 获取硬盘录像机登录信息
        /// </summary>
        public static void Cmd0x0015(
            Action<string, string, string> resultAction,
            params object[] paramList)
        {
            // Sends 0x15 and expects three strings in this order: IP, adapter and vendor.
            Excute("获取远程登录信息", 0x15, resultMsg =>
            {
                string ip = string.Empty;
                string adapter = string.Empty;
                string vendor = string.Empty;

                // Count > 2 requires all three items. With fewer items, all three outputs remain
                // empty strings rather than being partly filled.
                if (resultMsg.MessageData != null
                    && resultMsg.MessageData.Count > 2)
                {
                    // These are direct string casts: a non-string item throws, while a null item
                    // yields a null string instead of the empty default.
                    ip = (string)resultMsg.MessageData[0];
                    adapter = (string)resultMsg.MessageData[1];
                    vendor = (string)resultMsg.MessageData[2];
                }

                resultAction(ip, adapter, vendor);
            }, paramList);
        }
        #endregion

        #region ◇ 移动节点
        /// <summary>
        /// 移动节点
        /// </summary>
        public static void Cmd0x0016(
            Action<YKTResultCode> resultAction,
            params object[] paramList)
        {
            // Detail text is built only when at least two parameters are given, with the dragged
            // node first and the target parent node second.
            string cmd = "移动节点";
            if (paramList != null && paramList.Length > 1)
            {
                BaseObject treeNode = paramList[0] as BaseObject;
                BaseObject parentNode = paramList[1] as BaseObject;
                // Records treeNode.Parent as the original parent identifier and parentNode.Parent
                // as the new one, followed by the dragged node's name and object type.
                cmd = cmd + string.Format("  原父标识：{0}，新父标识：{1}，拖动的节点：{2}，拖动的类型：{3}",
                    treeNode.Parent.ToString(), parentNode.Parent.ToString(), treeNode.Name, treeNode.ObjectType);
            }

            // Sends 0x16. Only the reply's result code is used.
            Excute(cmd, 0x16, resultMsg =>
            {
                // A null reply is reported as YKTResultCode.Exception. Most of the handlers below
                // repeat this pattern.
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, paramList);
        }
        #endregion

        #region ◇ 批量插入刷卡记录
        /// <summary>
        /// 批量插入刷卡记录
        /// </summary>
        public static void Cmd0x0017(
            Action<YKTResultCode, bool, int> resultAction,
            params object[] paramList)
        {
            // Sends 0x17. HasFollowMsg on each reply marks whether more reply packets follow, and
            // each one is reported through the caller's action.
            Excute("批量插入刷卡记录", 0x17, resultMsg =>
            {
                // With these defaults, a null reply counts as the last package with a zero count,
                // so a caller looping until the last package stops on it.
                bool isLastPackage = true;
                int count = 0;
                if (resultMsg != null)
                {
                    // isLastPackage is the inverse of HasFollowMsg. For example, a reply with
                    // HasFollowMsg true gives false, telling the caller that more results follow.
                    isLastPackage = !resultMsg.HasFollowMsg;
                    if (resultMsg.MessageData != null
                        && resultMsg.MessageData.Count > 0)
                    {
                        // The count arrives as a boxed int in the first item. The direct cast
                        // throws for any other type.
                        count = (int)resultMsg.MessageData[0];
                    }
                    resultAction(resultMsg.Head.ResultCode, isLastPackage, count);
                }
                else
                {
                    resultAction(YKTResultCode.Exception, isLastPackage, count);
                }
            }, paramList);
        }
        #endregion

        #region ◇ 获取某容器下某些类型的全部对象
        /// <summary>
        /// 获取某容器下某些类型的全部对象
        /// </summary>
        public static void Cmd0x0018(
            Action<YKTMessageBag> resultAction,
            params object[] paramList)
        {
            // Sends command code 0x0B and hands the reply bag to the caller undecoded and without
            // a null check, leaving the code and data for the caller to read.
            Excute("获取某容器下某些类型的全部对象", 0x0B, resultMsg =>
            {
                resultAction(resultMsg);
            }, paramList);
        }
        #endregion

        #region ◇ 批量设置考勤人员排班
        /// <summary>
        /// 批量设置考勤人员排班
        /// </summary>
        public static void Cmd0x0019(
            Action<YKTResultCode> resultAction,
            params object[] paramList)
        {
            // This overload takes a single-argument action and sends 0x18. The overload below is
            // chosen by its two-argument action type and sends 0x19.
            Excute("批量设置考勤人员排班", 0x18, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, paramList);
        }
        #endregion

        #region ◇ 批量获取考勤人员排班
        /// <summary>
        /// 批量获取考勤人员排班
        /// </summary>
        public static void Cmd0x0019(
            Action<YKTResultCode, List<AttendanceArrange>> resultAction,
            params object[] paramList)
        {
            // Sends 0x19. The schedule list is handed over only on an OK reply; any other code
            // comes with null.
            Excute("批量获取考勤人员排班", 0x19, resultMsg =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.Head.ResultCode.IsOK())
                    {
                        // MessageData is indexed here without a count check, so an OK reply must
                        // carry at least one item. A first item that is not a
                        // List<AttendanceArrange> gives null through `as`.
                        resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as List<AttendanceArrange>);
                    }
                    else
                    { resultAction(resultMsg.Head.ResultCode, null); }
                }
                else
                {
                    resultAction(YKTResultCode.Exception, null);
                }
            }, paramList);
        }
        #endregion

        #region ◇ 批量删除考勤人员排班
        /// <summary>
        /// 批量删除考勤人员排班
        /// </summary>
        public static void Cmd0x001A(
            Action<YKTResultCode> resultAction,
            params object[] paramList)
        {
            // Sends 0x1A, and only the reply's result code is used.
            Excute("批量删除考勤人员排班", 0x1A, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, paramList);
        }
        #endregion

        #region ◇ 请假记录的操作
        /// <summary>
        /// 添加/删除/修改 请假记录
        /// </summary>
        public static void Cmd0x001B(
            Action<YKTResultCode> resultAction,
            params object[] paramList)
        {
            // Sends 0x1B. Add, delete and update of leave records share this one command, so the
            // operation intended has to be carried inside paramList.
            Excute("添加/删除/修改 ，请假记录", 0x1B, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, paramList);
        }
        #endregion

        #region ◇ 出差记录的操作
        /// <summary>
        /// 添加/删除/修改 出差记录
        /// </summary>
        public static void Cmd0x001C(
            Action<YKTResultCode> resultAction,
            params object[] paramList)
        {
            // Sends 0x1C for business-trip records, with the operation carried in paramList the
            // same way as for leave records.
            Excute("添加/删除/修改 ，出差记录", 0x1C, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, paramList);
        }
        #endregion

        #region ◇ 签卡记录的操作
        /// <summary>
        /// 添加/删除/修改 签卡记录
        /// </summary>
        public static void Cmd0x001D(
            Action<YKTResultCode> resultAction,
            params object[] paramList)
        {
            // Sends 0x1D for sign-card records. Add, delete and update share the command, and only
            // the result code comes back.
            Excute("添加/删除/修改 ，签卡记录", 0x1D, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, paramList);
        }
        #endregion

        #region ◇ 搜索串口设备
        /// <summary>
        /// 搜索串口设备
        /// </summary>
        public static void Cmd0x001E(
            Action<YKTResultCode, YKTMessageBag> resultAction,
            params object[] paramList)
        {
            // Sends 0x1E and returns the whole reply bag with its code, leaving decoding of the
            // found devices to the caller. A null reply gives Exception and a null bag.
            Excute("搜索串口设备", 0x1E, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode, resultMsg);
                }
                else
                {
                    resultAction(YKTResultCode.Exception, null);
                }
            }, paramList);
        }
        #endregion

        #region ◇ 设置串口设备
        /// <summary>
        /// 设置串口设备
        /// </summary>
        public static void Cmd0x001F(
            Action<YKTResultCode> resultAction,
            params object[] paramList)
        {
            // Sends 0x1F with the settings in paramList. The label text is the same as for the
            // search command above.
            Excute("搜索串口设备", 0x1F, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, paramList);
        }
        #endregion

        #region ◇ 批量执行  大数据
        /// <summary>
        /// 批量执行  大数据
        /// </summary>
        public static void Cmd0x0020(
            Action<YKTResultCode> resultAction,
            params object[] paramList)
        {
            // Sends 0x20 with the batch contents in paramList. Only the reply's result code is
            // reported.
            Excute("批量执行大数据", 0x20, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, paramList);
        }
        #endregion

        #region ◇ 恢复数据至出厂状态
        /// <summary>
        /// 恢复数据至出厂状态
        /// </summary>
        public static void Cmd0x0021(
            Action<YKTResultCode> resultAction)
        {
            // This command takes no parameters, so Excute is called without a parameter list. It
            // sends 0x21.
            Excute("恢复数据至出厂状态", 0x21, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            });
        }
        #endregion

        #region ◇ 获取系统配置
        /// <summary>
        /// 获取系统配置
        /// </summary>
        public static void Cmd0x0022(
            Action<YKTResultCode> resultAction)
        {
            // Sends 0x22. On success the configuration is stored in the shared SysConfig before
            // the caller is told.
            Excute("获取系统配置", 0x22, resultMsg =>
            {
                // Success here means a non-null reply with at least one data item. The header
                // result code is not consulted on this path.
                if (resultMsg != null && resultMsg.MessageData.Count > 0)
                {
                    // A first item of another type stores null into SysConfig through the `as`
                    // cast.
                    SysConfig = resultMsg.MessageData[0] as SystemSettingConfig;
                    // Order matters: the caller's action runs after SysConfig is set, so it can
                    // read the new value, and OnLoadSysConfigComplete fires only after that action
                    // returns.
                    resultAction(resultMsg.Head.ResultCode);

                    OnLoadSysConfigComplete(SysConfig);

                }
                else
                {
                    // An empty data list is also reported as Exception even if the header code was
                    // OK, and SysConfig keeps its earlier value.
                    resultAction(YKTResultCode.Exception);
                }
            });
        }
        #endregion

        #region ◇ 获取服务配置
        /// <summary>
        /// 获取服务配置
        /// </summary>
        public static void Cmd0x0023(
            Action<YKTResultCode> resultAction)
        {
            // Sends 0x23. YKTConfig is replaced only on an OK reply, so a failed reply leaves the
            // earlier service configuration in place.
            Excute("获取服务配置", 0x23, resultMsg =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.Head.ResultCode.IsOK())
                    {
                        // There is no count check here, so an OK reply is expected to carry the
                        // configuration as its first item. An item of another type stores null.
                        YKTConfig = resultMsg.MessageData[0] as YKTServiceConfig;
                    }

                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            });
        }
        #endregion

        #region ◇ 获取某容器的所有子对象（不包括子级）
        /// <summary>
        /// 获取某容器的所有子对象（不包括子级）
        /// </summary>
        public static void Cmd0x0024(
            Action<YKTResultCode, Dictionary<ObjectType, List<BaseObject>>> resultAction,
            params object[] paramList)
        {
            // Sends command code 0x0D. The result is the container's direct children grouped by
            // ObjectType.
            Excute(" 获取某容器的所有子对象（不包括子级）", 0x0D, resultMsg =>
            {
                // As in Cmd0x0022, this checks for data presence rather than the result code.
                if (resultMsg != null && resultMsg.MessageData.Count > 0)
                {
                    resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as Dictionary<ObjectType, List<BaseObject>>);
                }
                else
                {
                    // On failure the caller gets an empty dictionary rather than null, so it can
                    // iterate the result without a null check.
                    resultAction(YKTResultCode.Exception, new Dictionary<ObjectType, List<BaseObject>>());
                }
            }, paramList);
        }
        #endregion

        #region ◇ 获取所有区域
        /// <summary>
        /// 获取所有管理区域
        /// </summary>
        public static void Cmd0x0025(
            Action<YKTResultCode, List<AreaManagerObject>> resultAction)
        {
            // Sends 0x24. A reply without data gives its own code with a null list, and a null
            // reply gives Exception with null.
            Excute("获取所有管理区域", 0x24, resultMsg =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        // Because of the `as` cast, a first item of another type also gives null
                        // with the server's code, the same as the empty case.
                        List<AreaManagerObject> list = resultMsg.MessageData[0] as List<AreaManagerObject>;

                        resultAction(resultMsg.Head.ResultCode, list);
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, null);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.Exception, null);
                }
            });
        }
        #endregion

        #region ◇ 添加区域
        /// <summary>
        /// 添加区域管理
        /// </summary>
        public static void Cmd0x0026(
            AreaManagerObject areaObj,
            Action<YKTResultCode> resultAction)
        {
            // The area object is the sole parameter passed to Excute, and the command sent is
            // 0x25.
            Excute("添加管理区域", 0x25, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, areaObj);
        }
        #endregion

        #region ◇ 修改区域
        /// <summary>
        /// 修改区域管理
        /// </summary>
        public static void Cmd0x0027(
            AreaManagerObject areaObj,
            Action<YKTResultCode> resultAction)
        {
            // Sends 0x26 with the modified area object as the single parameter.
            Excute("修改管理区域", 0x26, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, areaObj);
        }
        #endregion

        #region ◇ 删除区域
        /// <summary>
        /// 删除区域管理
        /// </summary>
        public static void Cmd0x0028(
            List<int> idList,
            Action<YKTResultCode> resultAction)
        {
            // Sends 0x27. A List<int> is not an object[], so the id list travels as one parameter
            // rather than being expanded into separate ones.
            Excute("删除区域管理", 0x27, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, idList);
        }
        #endregion

        #region ◇ 获取所有类型记录
        /// <summary>
        /// 获取所有类型记录
        /// </summary>
        public static void Cmd0x0029(
            Action<YKTResultCode> resultAction)
        {
            // Sends 0x28 and loads the type records into the shared ExDataList.
            Excute("获取所有类型记录", 0x28, resultMsg =>
            {
                if (resultMsg != null)
                {
                    // The type list replaces ExDataList only when an OK reply carries a type list;
                    // otherwise the earlier value is kept.
                    List<TypeEx> exDataList = resultMsg.Head.ResultCode.IsOK() && resultMsg.MessageData != null && resultMsg.MessageData.Count > 0
                        ? resultMsg.MessageData[0] as List<TypeEx> : null;
                    if (exDataList != null) ExDataList = exDataList;

                    // The caller is notified only after ExDataList has been updated, so it can
                    // read the new list.
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            });
        }
        #endregion

        #region ◇ 添加类型
        /// <summary>
        /// 添加类型
        /// </summary>
        public static void Cmd0x002A(
            TypeEx typeObj,
            Action<YKTResultCode> resultAction)
        {
            // Sends 0x29 with the new type object as the single parameter.
            Excute("添加类型记录", 0x29, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, typeObj);
        }
        #endregion

        #region ◇ 修改类型
        /// <summary>
        /// 修改类型
        /// </summary>
        public static void Cmd0x002B(
            TypeEx typeObj,
            Action<YKTResultCode> resultAction)
        {
            // Sends 0x2A. The label reads the same as the area modification command, but the
            // parameter passed is the TypeEx.
            Excute("修改管理区域", 0x2A, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, typeObj);
        }
        #endregion

        #region ◇ 删除类型
        /// <summary>
        /// 删除类型
        /// </summary>
        public static void Cmd0x002C(
            List<int> idList,
            Action<YKTResultCode> resultAction)
        {
            // Sends 0x2B with the list of type ids as a single parameter.
            Excute("删除类型记录", 0x2B, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, idList);
        }
        #endregion

        #region ◇ 获取等待连接的设备
        /// <summary>
        /// 私服获取等待批量连接设备
        /// </summary>
        public static void Cmd0x002D(
            Action<YKTResultCode, List<BaseControllerParams>> resultAction)
        {
            // Sends 0x2C. Its mapping matches Cmd0x0025: no data gives the server's code with
            // null, and a null reply gives Exception.
            Excute("获取等待连接的设备", 0x2C, resultMsg =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        resultAction(resultMsg.Head.ResultCode, resultMsg.MessageData[0] as List<BaseControllerParams>);
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, null);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.Exception, null);
                }
            });
        }
        #endregion

        #region ◇ BL/BH设备的操作
        /// <summary>
        /// 添加BL/BH设备
        /// </summary>
        public static void Cmd0x002E(
            Action<YKTMessageBag> resultAction,
            params object[] paramList)
        {
            // Detail text is built when at least two parameters are given, but only the first,
            // read as a BaseObject, supplies the name and object type.
            string cmd = "添加BL/BH设备";
            if (paramList != null && paramList.Length > 1)
            {
                cmd = cmd + string.Format("   名称：{0}，类型：{1}",
                    (paramList[0] as BaseObject).Name, (paramList[0] as BaseObject).ObjectType);
            }

            // Sends 0x2D and passes the raw reply bag to the caller without decoding or a null
            // check.
            Excute(cmd, 0x2D, resultMsg =>
            {
                resultAction(resultMsg);
            }, paramList);
        }
        #endregion

        #region ◇ 获取所有授权组
        /// <summary>
        /// 获取所有授权组
        /// </summary>
        public static void Cmd0x002F(
            Action<YKTResultCode, List<AuthorizeGroupManagerObject>> resultAction)
        {
            // Sends 0x2E. The authorization groups are expected as a list in the first data item,
            // with null when there is none.
            Excute("获取所有授权组", 0x2E, resultMsg =>
            {
                if (resultMsg != null)
                {
                    if (resultMsg.MessageData.Count > 0)
                    {
                        List<AuthorizeGroupManagerObject> list = resultMsg.MessageData[0] as List<AuthorizeGroupManagerObject>;

                        resultAction(resultMsg.Head.ResultCode, list);
                    }
                    else
                    {
                        resultAction(resultMsg.Head.ResultCode, null);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.Exception, null);
                }
            });
        }
        #endregion

        #region ◇ 添加授权组
        /// <summary>
        /// 添加授权组
        /// </summary>
        public static void Cmd0x0030(
            AuthorizeGroupManagerObject groupObj,
            Action<YKTResultCode> resultAction)
        {
            // Sends 0x2F with the new group object as the single parameter.
            Excute("添加授权组", 0x2F, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, groupObj);
        }
        #endregion

        #region ◇ 修改授权组
        /// <summary>
        /// 修改授权组
        /// </summary>
        public static void Cmd0x0031(
            AuthorizeGroupManagerObject groupObj,
            Action<YKTResultCode> resultAction)
        {
            // Sends 0x30 with the modified group object as the single parameter.
            Excute("修改授权组", 0x30, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, groupObj);
        }
        #endregion

        #region ◇ 删除授权组
        /// <summary>
        /// 删除授权组
        /// </summary>
        public static void Cmd0x0032(
            List<int> idList,
            Action<YKTResultCode> resultAction)
        {
            // Sends 0x31 with the list of group ids as one parameter.
            Excute("删除授权组", 0x31, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, idList);
        }
        #endregion

        #region ◇ 巡更路线记录的操作
        /// <summary>
        /// 添加/删除/修改 巡更路线记录
        /// </summary>
        public static void Cmd0x0033(
            Action<YKTResultCode> resultAction,
            params object[] paramList)
        {
            // Sends 0x32. Add, delete and update of patrol routes share the command, so the
            // operation has to be carried in paramList.
            Excute("添加/删除/修改 ，巡更路线记录", 0x32, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, paramList);
        }
        #endregion

        #region ◇ 巡更用户组记录的操作
        /// <summary>
        /// 添加/删除/修改 巡更用户组记录
        /// </summary>
        public static void Cmd0x0034(
            Action<YKTResultCode> resultAction,
            params object[] paramList)
        {
            // Sends 0x33 for patrol user groups, with the operation carried in paramList and only
            // the result code returned.
            Excute("添加/删除/修改 ，巡更用户组记录", 0x33, resultMsg =>
            {
                if (resultMsg != null)
                {
                    resultAction(resultMsg.Head.ResultCode);
                }
                else
                {
                    resultAction(YKTResultCode.Exception);
                }
            }, paramList);
        }
        #endregion
    }
}

/*
 * Runs the service's configured housekeeping tasks and collects access records from the connected
 * door controllers into the database. Excute chains the tasks through callbacks in a fixed order:
 * purge operator logs, purge swipe records, delete old capture folders, back up the database,
 * switch the connection back to the service database, optionally set device clocks, then
 * optionally gather records. GatherRecord walks every registered device server, reads its records
 * by device type, maps each one to a SwingCardInfo, enriches it from the device and personnel
 * trees through FillObject, and writes them in batches of MAX_COUNT. A System.Timers.Timer started
 * by StartSettingTime repeats that gathering at a fixed interval, or once a day at a configured
 * time. Every asynchronous step hands control on only by calling its callback or nextAction.
 */
namespace Selnetix.YKT.Handler
{
    using Selnetix.Comm;
    using Selnetix.Comm.Helper;
    using Selnetix.Config;
    using Selnetix.CustomControl;
    using Selnetix.DataBase;
    using Selnetix.DataStructure;
    using Selnetix.F370_390.SDK;
    using Selnetix.FC8800.Struct;
    using Selnetix.F398.Struct;
    using Selnetix.Language;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.DBManager;
    using Selnetix.YKT.Devices;
    using MySql.Data.MySqlClient;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Timers;

    /// <summary>
    /// 系统配置帮助类。
    /// </summary>
    public class SystemSettingHelper
    {
        #region 成员
        /// <summary>
        /// 单次批量插入记录条数
        /// </summary>
        public const int MAX_COUNT = 500;

        /// <summary>
        /// 系统配置
        /// </summary>
        public SystemSettingConfig Config { get; set; }

        /// <summary>
        /// 单例
        /// </summary>
        private static SystemSettingHelper m_Single;

        /// <summary>
        /// 保活定时器
        /// </summary>
        private Timer m_settingTime;

        /// <summary>
        /// 保活周期，单位：ms
        /// </summary>
        private int TimeSec = 4 * 60 * 60 * 1000;

        /// <summary>
        /// 时间转换
        /// </summary>
        private int tmpInt;

        /// <summary>
        /// 时间转换
        /// </summary>
        private DateTime tmpTime;

        #endregion
        #region 属性
        /// <summary>
        /// 获取单一实例
        /// </summary>
        public static SystemSettingHelper Single
        {
            get
            {
                // The instance is created lazily on first access, and its Config is bound to the
                // shared SystemSettingConfig instance at that moment.
                if (m_Single == null)
                {
                    m_Single = new SystemSettingHelper();
                    // Config is a public settable property, so this assignment only sets its
                    // starting value; the Clear and Backup steps read this.Config, while the
                    // device-time and gather steps read SystemSettingConfig.Single directly.
                    m_Single.Config = SystemSettingConfig.Single;
                }

                return m_Single;
            }
        }

        #endregion

        #region 根据配置执行相关服务

        /// <summary>
        /// 根据配置执行相关服务
        /// </summary>
        public void Excute()
        {
            // 清理操作日志
            this.ClearOperatorLog(() =>
            {
                // 清理记录
                this.ClearCardRecord(() =>
                {
                    // 清理抓拍文件夹内的图片
                    this.ClearCaptureRecord(() =>
                    {
                        // 自动备份数据库
                        this.DataBaseBackup(() =>
                        {
                            // Runs after the backup, because the SQL Server backup issues "use
                            // master" on the shared connection; this switches it back to the
                            // configured service database before any records are inserted.
                            string sql = string.Format("use {0}", YKTServiceConfig.Single.DBName);
                            Log.WriteLog(sql, LogLevel.Warn);
                            // The result of the "use" statement is not inspected, so the device
                            // steps below run whether it succeeds or fails.
                            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (count, result) =>
                            {
                                // 采集记录
                                Action gatherAction = () =>
                                {
                                    // Gathering only runs when UseRecord is on, and GatherRecord
                                    // then also requires FuncType to contain 2; either way the
                                    // same completion line is logged at the end.
                                    if (SystemSettingConfig.Single.UseRecord)
                                    {
                                        this.GatherRecord(() =>
                                        {
                                            Log.WriteLog("完成服务自启动配置功能！", LogLevel.Warn);
                                        });
                                    }
                                    else
                                    {
                                        Log.WriteLog("完成服务自启动配置功能！", LogLevel.Warn);
                                    }
                                };

                                // When UseDeviceTime is off, the device clocks are left alone and
                                // gathering starts at once; when it is on, gathering waits until
                                // every device has been processed.
                                if (SystemSettingConfig.Single.UseDeviceTime)
                                {
                                    // 更新设备时间
                                    this.UpdateDeviceTime(gatherAction);
                                }
                                else
                                {
                                    gatherAction();
                                }
                            }, false);
                        });
                    });
                });
            });
        }

        /// <summary>
        /// Unlike UpdateDeviceTime, this version ignores FuncType. A device of a type not listed
        /// here is skipped.
        /// </summary>
        public void UpdateDeviceTimeV2(Action callback)
        {
            // With no device servers registered, the callback runs immediately, so a caller
            // continues the same way whether or not devices exist.
            if (DeviceServerManager.Single.DeviceServerManagerDic != null && DeviceServerManager.Single.DeviceServerManagerDic.Count > 0)
            {
                // Copies the dictionary into a list so the walk works on a fixed snapshot, even if
                // servers are added or removed while the asynchronous calls are running.
                List<KeyValuePair<string, BaseDeviceServerHandler>> serverList = DeviceServerManager.Single.DeviceServerManagerDic.ToList();

                // Each entry's handler must call nextAction exactly once, from the device's reply
                // callback, so that CommFunction.AsynForeachList can move on to the next server;
                // devices are therefore updated one at a time, not in parallel.
                Action<KeyValuePair<string, BaseDeviceServerHandler>, Action> action = (item, nextAction) =>
                {
                    // Each device type sends the current time through its own protocol message;
                    // DK402 and S7 carry it in a CommInfo object's StartTime, while F390 and F398
                    // pass DateTime.Now directly.
                    switch (item.Value.DeviceType)
                    {
                        // The BH804 message takes no time argument, so whatever time it applies is
                        // chosen inside the handler; the result code is ignored and the walk goes
                        // on.
                        case ObjectType.BH804:
                            {
                                BH804ServerHandler serverHandler = item.Value as BH804ServerHandler;
                                serverHandler.Msg0xBL804064Handler((resultCode) =>
                                {
                                    nextAction();
                                });

                                break;
                            }
                        case ObjectType.DK402:
                            {
                                DK402ServerHandler serverHandler = item.Value as DK402ServerHandler;
                                DK402CommInfo commObj = new DK402CommInfo();
                                commObj.StartTime = DateTime.Now;

                                // 更新时间
                                serverHandler.Msg0x0004022CHandler(commObj, (resultCode, resultInfo) =>
                                {
                                    nextAction();
                                });
                                break;
                            }
                        case ObjectType.F390:
                            {
                                F390ServerHandler serverHandler = item.Value as F390ServerHandler;

                                // 更新时间
                                serverHandler.Msg0x00000004Handler(DateTime.Now, (resultCode) =>
                                {
                                    nextAction();
                                });
                                break;
                            }
                        case ObjectType.S7:
                            {
                                OS_S7ServerHandler serverHandler = item.Value as OS_S7ServerHandler;
                                S7CommInfo commObj = new S7CommInfo();
                                commObj.StartTime = DateTime.Now;

                                // 更新时间
                                serverHandler.Msg0x0000001CHandler(commObj, (resultCode, resultInfo) =>
                                {
                                    nextAction();
                                });
                                break;
                            }
                        case ObjectType.F398:
                            {
                                F398ServerHandler serverHandler = item.Value as F398ServerHandler;

                                // 更新时间
                                serverHandler.Msg0x00000004Handler(DateTime.Now, (resultCode) =>
                                {
                                    nextAction();
                                });
                                break;
                            }
                        // Types without a time-setting message are passed over by advancing
                        // straight to the next entry.
                        default:
                            nextAction();
                            break;
                    }
                };

                // Runs once after the last server has replied, handing control back to the caller.
                Action lastAction = () =>
                {
                    callback();
                };

                // 批量更新设备时间                
                CommFunction.AsynForeachList(serverList, action, lastAction);
            }
            else
            {
                callback();
            }
        }

        #region 定期清理操作日志
        /// <summary>
        /// 定期清理操作日志
        /// </summary>
        private void ClearOperatorLog(Action callback)
        {
            // Operator-log purging depends on UseLogRecord, swipe-record purging on UseCardRecord.
            if (this.Config != null && this.Config.UseLogRecord)
            {
                string sql = string.Empty;
                DateTime deleteTime = DateTime.Now;

                // Maps the configured retention choice to a cutoff counted back from now, so
                // OneMonthAgo run at noon deletes every operator log created before noon on the
                // same day of the previous month.
                switch ((DeleteTimeType)this.Config.SelectedSysLogTime)
                {
                    // NoDelete is marked with DateTime.MinValue, and the check below turns that
                    // into skipping the delete entirely.
                    case DeleteTimeType.NoDelete:
                        deleteTime = DateTime.MinValue;
                        break;
                    case DeleteTimeType.OneMonthAgo:
                        deleteTime = deleteTime.AddMonths(-1);
                        break;
                    case DeleteTimeType.ThreeMonthAgo:
                        deleteTime = deleteTime.AddMonths(-3);
                        break;
                    case DeleteTimeType.HalfAYearAgo:
                        deleteTime = deleteTime.AddMonths(-6);
                        break;
                    case DeleteTimeType.OneYearAgo:
                        deleteTime = deleteTime.AddYears(-1);
                        break;
                    // An unrecognised value leaves the cutoff at the current time, so every row
                    // created before now falls under the delete.
                    default:
                        break;
                }

                // The cutoff is inserted into the statement as a quoted string using DateTime's
                // default string form for the current culture.
                if (deleteTime != DateTime.MinValue)
                {
                    //根据系统配置创建删除操作日志语句
                    sql = string.Format("delete from OperatorLog where CreateDateTime < '{0}'", deleteTime);
                    // The final false argument is passed to ExcuteSqlNonQuery the same way in
                    // every call in this class.
                    DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (count, exception) =>
                    {
                        if (exception == null)
                        {
                            callback();
                        }
                        else
                        {
                            // The chain continues whether or not the delete failed; the callback
                            // runs first and the failure is logged after it returns.
                            callback();
                            Log.WriteLog("清理操作日志时异常 原因：" + exception.Message, LogLevel.Warn);
                        }
                    }, false);
                }
                else
                {
                    callback();
                }
            }
            else
            {
                callback();
            }
        }
        #endregion

        #region 定期清理刷卡记录

        /// <summary>
        /// 定期清理刷卡记录
        /// </summary>
        private void ClearCardRecord(Action callback)
        {
            // Runs the same cutoff logic as ClearOperatorLog but against the SwingCard table, with
            // its own retention setting SelectedCardRecordTime, and is switched on by
            // UseCardRecord.
            if (this.Config != null && this.Config.UseCardRecord)
            {
                string sql = string.Empty;
                DateTime deleteTime = DateTime.Now;

                // NoDelete becomes DateTime.MinValue and skips the delete; any value not listed
                // keeps the cutoff at now.
                switch ((DeleteTimeType)this.Config.SelectedCardRecordTime)
                {
                    case DeleteTimeType.NoDelete:
                        deleteTime = DateTime.MinValue;
                        break;
                    case DeleteTimeType.OneMonthAgo:
                        deleteTime = deleteTime.AddMonths(-1);
                        break;
                    case DeleteTimeType.ThreeMonthAgo:
                        deleteTime = deleteTime.AddMonths(-3);
                        break;
                    case DeleteTimeType.HalfAYearAgo:
                        deleteTime = deleteTime.AddMonths(-6);
                        break;
                    case DeleteTimeType.OneYearAgo:
                        deleteTime = deleteTime.AddYears(-1);
                        break;
                    default:
                        break;
                }

                if (deleteTime != DateTime.MinValue)
                {
                    //根据系统配置创建删除刷卡记录语句
                    sql = string.Format("delete from SwingCard where CreateDateTime < '{0}'", deleteTime);
                    // As with the operator log, a failed delete still lets the chain move on to
                    // the capture cleanup.
                    DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (count, exception) =>
                    {
                        if (exception == null)
                        {
                            callback();
                        }
                        else
                        {
                            callback();
                            Log.WriteLog("清理操作日志时异常 原因：" + exception.Message, LogLevel.Warn);
                        }
                    }, false);
                }
                else
                {
                    callback();
                }
            }
            else
            {
                callback();
            }
        }

        #endregion

        #region 定期清理抓拍图片

        /// <summary>
        /// 定期清理抓拍图片
        /// </summary>
        private void ClearCaptureRecord(Action callback)
        {
            try
            {
                // When UseCaptureRecord is off, nothing on disk is touched and the chain moves on
                // to the backup step.
                if (this.Config != null && Config.UseCaptureRecord)
                {
                    // Capture images are expected under the application folder in Cache\Capture,
                    // one subfolder per day.
                    string capturePath = (Path.Combine(PathHelper.AppPath, "Cache", "Capture"));

                    // 询问目录下所有子目录
                    if (Directory.Exists(capturePath))
                    {
                        // Only direct subfolders are examined; loose files in the capture folder
                        // itself are never deleted.
                        string[] dirs = Directory.GetDirectories(capturePath);
                        foreach (string item in dirs)
                        {
                            bool deleteDir = false;
                            DateTime childTime;
                            // Folder names are parsed strictly as yyyyMMdd; a folder whose name
                            // does not match that pattern is never deleted.
                            DirectoryInfo info = new DirectoryInfo(item);

                            // 判断目录名是否为(yyyyMMdd格式)
                            if (DateTime.TryParseExact(info.Name, "yyyyMMdd", CultureInfo.CurrentCulture, DateTimeStyles.None, out childTime))
                            {
                                //根据系统配置判断是否删除
                                switch ((DeleteTimeType)this.Config.SelectedCaptureRecordTime)
                                {
                                    // A day folder is removed when its date is earlier than now
                                    // minus the retention period; with OneMonthAgo, the folder for
                                    // the day exactly one month back is removed once the current
                                    // time passes midnight of that day.
                                    case DeleteTimeType.OneMonthAgo:
                                        deleteDir = childTime < DateTime.Now.AddMonths(-1);
                                        break;
                                    case DeleteTimeType.ThreeMonthAgo:
                                        deleteDir = childTime < DateTime.Now.AddMonths(-3);
                                        break;
                                    case DeleteTimeType.HalfAYearAgo:
                                        deleteDir = childTime < DateTime.Now.AddMonths(-6);
                                        break;
                                    case DeleteTimeType.OneYearAgo:
                                        deleteDir = childTime < DateTime.Now.AddYears(-1);
                                        break;
                                    // NoDelete and any unlisted value leave deleteDir false, so
                                    // every dated folder is kept.
                                    default:
                                        break;
                                }

                                // GetDirectories returns full paths, and Path.Combine returns its
                                // second argument when that argument is rooted, so this deletes
                                // the folder that was examined.
                                if (deleteDir)
                                {
                                    // The recursive flag removes the day folder together with
                                    // every image and subfolder inside it.
                                    Directory.Delete(Path.Combine(capturePath, item), true);
                                }
                            }
                        }
                    }

                    callback();
                }
                else
                {
                    callback();
                }
            }
            catch (Exception ex)
            {
                // An exception thrown while deleting ends the loop, so folders later in the list
                // are left for the next run; the chain still continues.
                Log.WriteLog("删除抓拍文件夹异常 原因：" + ex.Message, LogLevel.Warn);
                callback();
            }
        }

        #endregion

        #region 数据库备份

        /// <summary>
        ///  数据库备份
        /// </summary>
        private void DataBaseBackup(Action callback)
        {
            try
            {
                // The backup runs only when UseDBBackup is set; otherwise control passes straight
                // to the device steps.
                if (this.Config != null && Config.UseDBBackup)
                {
                    // The list of logical drives is only checked for being non-empty; the backup
                    // path itself comes from DBSavePath.
                    List<string> paths = Directory.GetLogicalDrives().ToList();

                    if (paths != null && paths.Count > 0)
                    {
                        // 文件夹是否存在
                        if (!System.IO.Directory.Exists(Path.Combine(this.Config.DBSavePath, DateTime.Now.ToString("yyyy-MM-dd"))))
                        {
                            // Each day's backups go into a subfolder named yyyy-MM-dd under
                            // DBSavePath, which is created here if it does not exist yet.
                            System.IO.Directory.CreateDirectory(Path.Combine(this.Config.DBSavePath, DateTime.Now.ToString("yyyy-MM-dd")));
                        }

                        // A blank save path is logged as a failure and the chain continues without
                        // a backup.
                        if (!string.IsNullOrWhiteSpace(this.Config.DBSavePath))
                        {
                            // 备份数据
                            string fileName = string.Empty;
                            // The backup method depends on the active database engine; the MySQL
                            // branch writes a script file, and the SQL Server branch asks the
                            // server to write a .bak file itself.
                            switch (DBHandler.Single.CurrentDBType)
                            {
                                case Selnetix.DataBase.DataBaseType.MySql:
                                    MySqlDataBaseService mySqlDB = DBHandler.Single.DBService as MySqlDataBaseService;

                                    // The file name includes the time down to the second, so
                                    // several backups on the same day do not overwrite one
                                    // another.
                                    fileName = string.Format("MySSQLDB{0}.sql", DateTime.Now.ToString("yyyy-MM-dd HHmmss"));

                                    // The export reuses the service's own open connection; when it
                                    // is closed, the backup is skipped and logged instead of
                                    // opening a new one.
                                    if (mySqlDB != null && mySqlDB.IsOpened)
                                    {
                                        using (MySqlCommand cmd = new MySqlCommand())
                                        {
                                            using (MySqlBackup mb = new MySqlBackup(cmd))
                                            {
                                                // The connection is attached to the command before
                                                // the export starts, because MySqlBackup reads from
                                                // the command it was created with.
                                                cmd.Connection = mySqlDB.Connection;
                                                // The export runs synchronously, so the callback
                                                // runs only after the file has been fully written.
                                                mb.ExportToFile(Path.Combine(this.Config.DBSavePath, DateTime.Now.ToString("yyyy-MM-dd"), fileName));
                                                callback();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Log.WriteLog("自动备份MySql数据库失败 原因：未连接数据库", LogLevel.Warn);
                                        callback();
                                    }

                                    break;
                                // For SQL Server the path is sent inside a statement, so it has to
                                // be valid on the machine that runs the database server.
                                case Selnetix.DataBase.DataBaseType.SqlServer:
                                    fileName = string.Format("SQLDB{0}.bak", DateTime.Now.ToString("yyyy-MM-dd HHmmss"));
                                    // The statement switches to master before backing up, because
                                    // a database is normally backed up from outside itself.
                                    string sqlServer = "use master backup database " + YKTServiceConfig.Single.DBName + " to disk='" + Path.Combine(this.Config.DBSavePath, DateTime.Now.ToString("yyyy-MM-dd"), fileName) + "'";
                                    DBHandler.Single.DBService.ExcuteSqlNonQuery(sqlServer, (erc, ex) =>
                                    {
                                        if (ex == null)
                                        {
                                            // After a successful backup the connection is switched
                                            // back from master to the service database before
                                            // continuing; the result of that switch is not
                                            // checked.
                                            string sql = string.Format("use {0}", YKTServiceConfig.Single.DBName);
                                            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (erc2, ex2) =>
                                            {
                                                callback();
                                            }, false);
                                        }
                                        else
                                        {
                                            Log.WriteLog("自动备份Sqlserver数据库失败 原因：" + ex.Message, LogLevel.Warn);
                                            callback();
                                        }
                                    }, false);
                                    break;
                                // Other database types take no backup in this step.
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            Log.WriteLog("自动备份数据库失败 原因：保存路径为空", LogLevel.Warn);
                            callback();
                        }
                    }
                    else
                    {
                        callback();
                    }
                }
                else
                {
                    callback();
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example a path that cannot be created, is logged and the
                // chain still continues.
                Log.WriteLog("自动备份数据库失败 原因：" + ex.Message, LogLevel.Warn);
                callback();
            }
        }


        #endregion

        #region 更新所有设备时间

        /// <summary>
        /// 更新所有设备的时间
        /// </summary>
        private void UpdateDeviceTime(Action callback)
        {
            int funcType;
            bool isUpdateDevTime = false;

            // FuncType is a comma-separated list of integers; for example "1,2" enables both the
            // clock update here and record gathering, while entries that are not integers are
            // skipped.
            if (!string.IsNullOrWhiteSpace(SystemSettingConfig.Single.FuncType))
            {
                string[] arr = SystemSettingConfig.Single.FuncType.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in arr)
                {
                    if (int.TryParse(item, out funcType))
                    {
                        // Only the value 1 turns on the clock update; other values have no effect
                        // in this method.
                        if (funcType == 1)
                        {
                            isUpdateDevTime = true;
                        }
                    }
                }
            }

            // Both the FuncType flag and at least one registered device server are needed; if
            // either is missing, the callback runs at once.
            if (isUpdateDevTime && DeviceServerManager.Single.DeviceServerManagerDic != null && DeviceServerManager.Single.DeviceServerManagerDic.Count > 0)
            {
                List<KeyValuePair<string, BaseDeviceServerHandler>> serverList = DeviceServerManager.Single.DeviceServerManagerDic.ToList();

                // Devices are handled one after another, with the same per-type messages as
                // UpdateDeviceTimeV2, and each reply moves the walk on whatever its result code.
                Action<KeyValuePair<string, BaseDeviceServerHandler>, Action> action = (item, nextAction) =>
                {
                    switch (item.Value.DeviceType)
                    {
                        case ObjectType.BH804:
                            {
                                BH804ServerHandler serverHandler = item.Value as BH804ServerHandler;
                                serverHandler.Msg0xBL804064Handler((resultCode) =>
                                {
                                    nextAction();
                                });
                                break;
                            }
                        case ObjectType.DK402:
                            {
                                DK402ServerHandler serverHandler = item.Value as DK402ServerHandler;
                                DK402CommInfo commObj = new DK402CommInfo();
                                commObj.StartTime = DateTime.Now;

                                // 更新时间
                                serverHandler.Msg0x0004022CHandler(commObj, (resultCode, resultInfo) =>
                                {
                                    nextAction();
                                });
                                break;
                            }
                        case ObjectType.F390:
                            {
                                F390ServerHandler serverHandler = item.Value as F390ServerHandler;

                                // 更新时间
                                serverHandler.Msg0x00000004Handler(DateTime.Now, (resultCode) =>
                                {
                                    nextAction();
                                });
                                break;
                            }
                        case ObjectType.S7:
                            {
                                OS_S7ServerHandler serverHandler = item.Value as OS_S7ServerHandler;
                                S7CommInfo commObj = new S7CommInfo();
                                commObj.StartTime = DateTime.Now;

                                // 更新时间
                                serverHandler.Msg0x0000001CHandler(commObj, (resultCode, resultInfo) =>
                                {
                                    nextAction();
                                });
                                break;
                            }
                        case ObjectType.F398:
                            {
                                F398ServerHandler serverHandler = item.Value as F398ServerHandler;

                                // 更新时间
                                serverHandler.Msg0x00000004Handler(DateTime.Now, (resultCode) =>
                                {
                                    nextAction();
                                });
                                break;
                            }
                        default:
                            nextAction();
                            break;
                    }
                };

                Action lastAction = () =>
                {
                    callback();
                };

                // 批量更新设备时间                
                CommFunction.AsynForeachList(serverList, action, lastAction);
            }
            else
            {
                callback();
            }
        }

        #endregion

        #region 采集通行记录

        /// <summary>
        /// 采集服务启动时，设备记录V1
        /// </summary>
        /// <param name="callback"></param>
        private void GatherRecord(Action callback)
        {
            int funcType;
            bool isGatherRecord = false;

            // The same FuncType list as UpdateDeviceTime is parsed, but here the value 2 turns
            // gathering on.
            if (!string.IsNullOrWhiteSpace(SystemSettingConfig.Single.FuncType))
            {
                string[] arr = SystemSettingConfig.Single.FuncType.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in arr)
                {
                    if (int.TryParse(item, out funcType))
                    {
                        if (funcType == 2)
                        {
                            isGatherRecord = true;
                        }
                    }
                }
            }

            // Gathering needs both the FuncType flag and at least one device server; otherwise
            // control returns at once.
            if (isGatherRecord && DeviceServerManager.Single.DeviceServerManagerDic != null && DeviceServerManager.Single.DeviceServerManagerDic.Count > 0)
            {
                // Only the handler objects are needed, so the dictionary values are copied into a
                // list to walk over.
                List<BaseDeviceServerHandler> serverList = DeviceServerManager.Single.DeviceServerManagerDic.Values.ToList();

                // Each device's records are read and saved before the next device starts, because
                // nextAction is called only from the gather method's completion callback.
                Action<BaseDeviceServerHandler, Action> action = (item, nextAction) =>
                {
                    switch (item.DeviceType)
                    {
                        case ObjectType.BH804:
                            {
                                BH804ServerHandler serverHandler = item as BH804ServerHandler;                                
                                GatherBHRecord(serverHandler, () =>
                                {
                                    nextAction();
                                });

                                break;
                            }
                        case ObjectType.F390:
                            {
                                F390ServerHandler serverHandler = item as F390ServerHandler;
                                GatherF390Record(serverHandler, () =>
                                {
                                    nextAction();
                                });
                                break;
                            }
                        case ObjectType.S7:
                            {
                                OS_S7ServerHandler serverHandler = item as OS_S7ServerHandler;
                                GatherS7Record(serverHandler, () =>
                                {
                                    nextAction();
                                });
                                break;
                            }
                        case ObjectType.F398:
                            {
                                F398ServerHandler serverHandler = item as F398ServerHandler;
                                GatherF398Record(serverHandler, () =>
                                {
                                    nextAction();
                                });
                                break;
                            }
                        // DK402 and any other unlisted type have no gathering step here and are
                        // skipped.
                        default:
                            nextAction();
                            break;
                    }
                };

                Action lastAction = () =>
                {
                    callback();
                };

                // 批量更新设备时间                
                CommFunction.AsynForeachList(serverList, action, lastAction);
            }
            else
            {
                callback();
            }
        }

        /// <summary>
        /// 采集八爪鱼刷卡记录
        /// </summary>
        /// <param name="m_BH804ServerHandler"></param>
        private void GatherBHRecord(BH804ServerHandler m_BH804ServerHandler, Action callback)
        {
            // 插入数据库的实体类
            List<SwingCardInfo> recordList = new List<SwingCardInfo>();
            // The first message returns one record-pointer handle per record module; a failed
            // result skips this device without saving anything.
            m_BH804ServerHandler.Msg0xBL804066Handler((resultCode, handleList) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // Handles are keyed by position, so the first one is taken as module 1, the
                    // second as module 2, and so on, following the numbering of RecordModuleType.
                    Dictionary<RecordModuleType, RecordHandleInfo> dic = new Dictionary<RecordModuleType, RecordHandleInfo>();
                    for (int i = 0; i < handleList.Count; i++)
                    {
                        if (!dic.ContainsKey((RecordModuleType)(i + 1)))
                        {
                            dic.Add((RecordModuleType)(i + 1), handleList[i]);
                        }
                    }

                    /*
                   * 1）带获取记录模块（sDiscription）及相应首指针、尾指针（FirstInde、LastIndex）
                   * 2）获取、解析带获取记录模块相应记录
                   * 3) 获取完成，开始下一个模块
                   */
                    List<KeyValuePair<RecordModuleType, RecordHandleInfo>> moduleList = dic.ToList();
                    // Modules are read one after another, and every parsed record goes into the
                    // same recordList, which is saved once after the last module.
                    Action<KeyValuePair<RecordModuleType, RecordHandleInfo>, Action> action = (item, nextAction) =>
                    {
                        // The count follows the ring-buffer pointers: with first 10 and last 25 it
                        // is 25 - 10 + 1 = 16; with first 900, last 100 and capacity 1000 it is
                        // 1000 - 900 + 100 = 200; equal pointers give 0.
                        int recordCount = 0;
                        if (item.Value.FirstInde == item.Value.LastIndex)
                        {
                            // 尾指针和首指针相等，有可能是没数据，也有可能是有数据，看循环模式
                            recordCount = 0;
                        }
                        else if (item.Value.LastIndex > item.Value.FirstInde)
                        {
                            // 尾指针大于首指针，数据量为：尾指针-首指针+1
                            recordCount = item.Value.LastIndex - item.Value.FirstInde + 1;
                        }
                        else if (item.Value.LastIndex < item.Value.FirstInde)
                        {
                            // 尾指针小于首指针：数据量为：记录容量-首指针+尾指针
                            recordCount = item.Value.MaxCount - item.Value.FirstInde + item.Value.LastIndex;
                        }
                        else if (item.Value.LoopMode == SaveRecordMode.Loop)
                        {
                            // 循环模式，并且尾指针和首指针相等，有数据（数据量为记录模块总容量）
                            recordCount = item.Value.MaxCount;
                        }

                        // A module whose last pointer is 0 is not read at all, and its pointers
                        // are left unchanged.
                        if (item.Value.LastIndex > 0)
                        {
                            // Records are requested from the first pointer for the computed count,
                            // and the reply lists are turned into SwingCardInfo objects below.
                            m_BH804ServerHandler.Msg0xBL804070Handler(item.Key, item.Value.FirstInde, recordCount, (resultCode2, resultRecordList, isFollowUp) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode2))
                                {
                                    if (resultRecordList != null && resultRecordList.Count > 0)
                                    {
                                        // 获取记录成功，解析记录
                                        resultRecordList.ForEach(c =>
                                        {
                                            // Record types that CreateSwingCardInfoToBH does not
                                            // map come back as null and are dropped.
                                            SwingCardInfo cardInfo = this.CreateSwingCardInfoToBH(m_BH804ServerHandler.Device.Identity, c);
                                            if (cardInfo != null)
                                            {
                                                recordList.Add(cardInfo);
                                            }
                                        });

                                        // 模块记录读取完毕
                                        RecordHandleInfoV2 tmp = new RecordHandleInfoV2();
                                        // Writing the first pointer back as the old last pointer,
                                        // in non-loop mode, marks the records just read as
                                        // consumed, so the next gather starts after them.
                                        tmp.LoopMode = SaveRecordMode.NoLoop;
                                        tmp.FirstIndex = item.Value.LastIndex;
                                        // The walk goes on after the pointer update whatever its
                                        // result; if the update fails, the same records are read
                                        // again next time.
                                        m_BH804ServerHandler.Msg0xBL804068Handler(item.Key, tmp, (resultCode3) =>
                                        {
                                            nextAction();
                                        });


                                    }
                                    else
                                    {
                                        nextAction();
                                    }
                                }
                                else
                                {
                                    nextAction();
                                }
                            });
                        }
                        else
                        {
                            nextAction();
                        }
                    };

                    // The callback is handed to the batch insert, so the caller continues only
                    // after every batch of this device's records has been written.
                    Action lastAction = () =>
                    {BatchInsertCardRecord(recordList, callback);};

                    CommFunction.AsynForeachList(moduleList, action, lastAction);
                }
                else
                {
                    // When the pointer query fails, the device is skipped and nothing is written.
                    callback();
                }
            });
        }

        /// <summary>
        /// 采集F390刷卡记录
        /// </summary>
        /// <param name="m_F390ServerHandler"></param>
        private void GatherF390Record(F390ServerHandler m_F390ServerHandler, Action callback)
        {
            // 插入数据库的实体类
            List<SwingCardInfo> recordList = new List<SwingCardInfo>();
            // The reply may arrive in several pages; each page's records are added to recordList,
            // and only the page marked finished starts the insert and the callback.
            m_F390ServerHandler.Msg0x00000010Handler(1, (resultCode, resultDic, isFinish) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // 获取记录成功，解析记录              
                    resultDic.ToList().ForEach(c =>
                    {
                        c.Value.ForEach(d =>
                        {
                            // Every record is linked to the device's first child door, and records
                            // are dropped when that door node is missing.
                            BaseViewNode nodeDoor = DeviceTree.Single.GetNode(m_F390ServerHandler.Device.Childs.First());
                            if (nodeDoor != null)
                            {
                                SwingCardInfo cardInfo = this.CreateSwingCardRecordToF390(nodeDoor, d);
                                if (cardInfo != null)
                                {
                                    cardInfo.MonitorType = MonitorType.Device;
                                    FillObject(cardInfo);
                                    recordList.Add(cardInfo);
                                }
                            }
                        });
                    });

                    // 所有分页记录接收完成，批量插入到数据库
                    if (isFinish)
                    {
                        // Pages that arrive before the last one only add to the list; the callback
                        // runs once, after the final insert.
                        BatchInsertCardRecord(recordList, callback);
                    }
                }
                else
                {
                    // 获取记录失败
                    callback();
                }
            });
        }

        /// <summary>
        /// 采集OS-s7刷卡记录
        /// </summary>
        /// <param name="m_s7ServerHandler"></param>
        private void GatherS7Record(OS_S7ServerHandler m_s7ServerHandler, Action callback)
        {
            // 插入数据库的实体类
            List<SwingCardInfo> recordList = new List<SwingCardInfo>();

            // The query covers the month up to now for this device; CardNo1 is passed with the
            // value shown.
            S7CommInfo comm = new S7CommInfo();
            comm.Device = m_s7ServerHandler.Device;
            comm.CardNo1 = "??????????";
            comm.StartTime = DateTime.Now.AddMonths(-1);
            comm.EndTime = DateTime.Now;

            // Replies are paged as with F390; each page's records are collected, and the insert
            // happens when isFinish is set.
            m_s7ServerHandler.Msg0x00000030Handler(comm, (resultCode, resultList, isFinish) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // 获取记录成功，解析记录              
                    resultList.ForEach(c =>
                    {
                        // As with F390, the record is linked to the device's first door and
                        // skipped when that node is missing.
                        BaseViewNode nodeDoor = DeviceTree.Single.GetNode(m_s7ServerHandler.Device.Childs.First());
                        if (nodeDoor != null)
                        {
                            SwingCardInfo cardInfo = this.CreateSwingCardRecordToS7(nodeDoor, c);

                            cardInfo.MonitorType = MonitorType.Device;
                            FillObject(cardInfo);
                            recordList.Add(cardInfo);
                        }

                    });

                    // 所有分页记录接收完成，批量插入到数据库
                    if (isFinish)
                    {
                        BatchInsertCardRecord(recordList, callback);
                    }
                }
                else
                {
                    // 获取记录失败
                    callback();
                }
            });
        }

        /// <summary>
        /// 采集F398刷卡记录
        /// </summary>
        /// <param name="m_F398ServerHandler"></param>
        private void GatherF398Record(F398ServerHandler m_F398ServerHandler, Action callback)
        {
            // 插入数据库的实体类
            List<SwingCardInfo> recordList = new List<SwingCardInfo>();
            // This reply has no result code: a null page is skipped, and the insert runs when
            // isFinish arrives, even if the list is empty, in which case the callback runs at
            // once.
            m_F398ServerHandler.Msg0x0000000AHandlerV2(0, (resultList, isFinish) =>
            {
                // A null page adds nothing but still reaches the isFinish check below.
                if (resultList != null)
                {
                    resultList.ForEach(c =>
                    {
                        BaseViewNode nodeDoor = DeviceTree.Single.GetNode(m_F398ServerHandler.Device.Childs.First());
                        SwingCardInfo cardInfo = this.CreateSwingCardRecordToF398(nodeDoor, c);
                        if (cardInfo != null)
                        {
                            cardInfo.MonitorType = MonitorType.Device;
                            FillObject(cardInfo);
                            recordList.Add(cardInfo);
                        }
                    });
                }

                // 所有分页记录接收完成，批量插入到数据库
                if (isFinish)
                {
                    BatchInsertCardRecord(recordList, callback);
                }
            });
        }

        /// <summary>
        /// Converts a BH804 record into a SwingCardInfo according to its module type; DoorNum
        /// becomes SDID, which FillObject later matches against a door's Tag to fill in the door
        /// and location.
        /// </summary>
        private SwingCardInfo CreateSwingCardInfoToBH(IdentityGUID devIdentity, BaseRecordHandle recordHandle)
        {
            SwingCardInfo model = null;

            // Each case casts the record to its module's format class, and only ReadCard copies a
            // card number, so only swipe records get personnel details in FillObject.
            switch (recordHandle.ModuleType)
            {
                case RecordModuleType.ReadCard:
                    RecordReadCardFormatInfo recordReadCard = recordHandle as RecordReadCardFormatInfo;
                    model = new SwingCardInfo();
                    model.CardNo = recordReadCard.CardNo;
                    model.SDID = (int)recordReadCard.DoorNum;
                    model.CreateDateTime = recordReadCard.DTime;
                    model.DeviceGuid = devIdentity;
                    model.State = (int)recordReadCard.State;
                    model.MonitorType = MonitorType.Device;
                    model.AccessSign = (int)recordReadCard.AccessSign;
                    FillObject(model);

                                       
                    break;
                case RecordModuleType.GoOutSwitch:
                    RecordOutSwitchFormatInfo recordOutSwitch = recordHandle as RecordOutSwitchFormatInfo;
                    model = new SwingCardInfo();
                    model.SDID = (int)recordOutSwitch.DoorNum;
                    model.CreateDateTime = recordOutSwitch.DTime;
                    model.DeviceGuid = devIdentity;
                    model.State = (int)recordOutSwitch.State;
                    model.MonitorType = MonitorType.OutDoorSwitch;
                    // Exit-button records always get AccessSign 2, and the sensor, software, alarm
                    // and system records below leave AccessSign at its default.
                    model.AccessSign = 2;
                    FillObject(model);

                    break;
                case RecordModuleType.DoorSensor:
                    RecordDoorSensorFormatInfo recordDoorSensor = recordHandle as RecordDoorSensorFormatInfo;
                    model = new SwingCardInfo();
                    model.SDID = (int)recordDoorSensor.DoorNum;
                    model.CreateDateTime = recordDoorSensor.DTime;
                    model.DeviceGuid = devIdentity;
                    model.State = (int)recordDoorSensor.State;
                    model.MonitorType = MonitorType.DoorSensor;
                    FillObject(model);

                    break;
                case RecordModuleType.SoftwareOperator:
                    RecordRemoteOpenDoorFormatInfo recordRemoteOpenDoor = recordHandle as RecordRemoteOpenDoorFormatInfo;
                    model = new SwingCardInfo();
                    model.SDID = (int)recordRemoteOpenDoor.DoorNum;
                    model.CreateDateTime = recordRemoteOpenDoor.DTime;
                    model.DeviceGuid = devIdentity;
                    model.State = (int)recordRemoteOpenDoor.State;
                    model.MonitorType = MonitorType.Software;
                    FillObject(model);
                    break;
                case RecordModuleType.Alarm:
                    RecordAlarmFormatInfo recordAlarm = recordHandle as RecordAlarmFormatInfo;
                    model = new SwingCardInfo();
                    model.SDID = (int)recordAlarm.DoorNum;
                    model.CreateDateTime = recordAlarm.DTime;
                    model.DeviceGuid = devIdentity;
                    model.State = (int)recordAlarm.State;
                    model.MonitorType = MonitorType.Alarm;
                    FillObject(model);
                    break;
                // System records carry no door number, so SDID keeps its default and FillObject
                // falls back to the device location unless a door matches that value.
                case RecordModuleType.System:
                    RecordSystemFormatInfo recordSystem = recordHandle as RecordSystemFormatInfo;
                    model = new SwingCardInfo();
                    model.CreateDateTime = recordSystem.DTime;
                    model.DeviceGuid = devIdentity;
                    model.State = (int)recordSystem.State;
                    model.MonitorType = MonitorType.System;
                    FillObject(model);
                    break;
                // Any other module type returns null, which the caller treats as a record to drop.
                default:
                    break;
            }


            return model;
        }

        /// <summary>
        /// 创建F390实体转SwingCardInfo实体类
        /// </summary>
        /// <returns></returns>
        private SwingCardInfo CreateSwingCardRecordToF390(BaseViewNode doorNode, CardRecord cardRecord)
        {
            // Returns null when there is no door node, no record, or no personnel node for the
            // record's person ID, and the caller then drops the record.
            if (doorNode == null || cardRecord == null)
            {
                return null;
            }

            // The device tree must be loaded; with an empty tree no record can be mapped.
            if (DeviceTree.Single.AllNodeDic != null && DeviceTree.Single.AllNodeDic.Count > 0)
            {
                List<F390CommDevice> deviceList = new List<F390CommDevice>();

                BaseViewNode nodeDevice = doorNode.Parent;
                // F390 records identify the person by ID rather than by card, so the person is
                // found first and the card is taken from their bindings.
                BaseViewNode nodePersonnel = PersonnelTree.Single.GetNodeMachine(cardRecord.PersonnelID);
                if (doorNode != null && nodePersonnel != null)
                {
                    // Only the first bound card is used; a person with several cards is always
                    // reported with the first one returned.
                    List<Card> cardInfo = CardHelper.Single.GetBindingCardInfo(nodePersonnel.Identity.ID);
                    SwingCardInfo model = new SwingCardInfo();
                    model = new SwingCardInfo();
                    model.CreateDateTime = cardRecord.CreateTime;
                    model.DeviceGuid = nodeDevice.Identity;
                    model.State = (int)cardRecord.VerifyMode;
                    model.MonitorType = MonitorType.Device;
                    // F390 records are stored with door number 1 and AccessSign 1, so FillObject,
                    // run afterwards by the caller, matches the door whose Tag is 1.
                    model.AccessSign = 1;
                    model.DoorGuid = doorNode.Identity;
                    model.SDID = 1;

                    if (cardInfo != null)
                    {
                        model.CardNo = cardInfo[0].CardNo;
                        model.CardType = cardInfo[0].CardType;
                    }

                    Personnel per = nodePersonnel.ObjectInfo as Personnel;
                    model.Name = per.Name;
                    model.PersonnelID = per.ID;
                    model.PhoneNumber = per.PhoneNumber;
                    model.CredentialsNum = per.CredentialsNum;
                    model.Sex = per.Sex;
                    model.Nation = LanguageManager.GetString(per.Nation);
                    model.PerLocation = nodePersonnel.Location;

                    // Locations are limited to their last 190 characters; a 250-character path
                    // keeps characters 60 through 249, so the most specific end of the path is
                    // kept.
                    if (model.PerLocation.Length > 190)
                    {
                        model.PerLocation = model.PerLocation.Substring(model.PerLocation.Length - 190);
                    }

                    return model;
                }
            }

            return null;
        }

        /// <summary>
        /// 创建OS-S7实体转SwingCardInfo实体类
        /// </summary>
        /// <returns></returns>
        private SwingCardInfo CreateSwingCardRecordToS7(BaseViewNode doorNode, DevBaseInfo baseInfo)
        {
            // The cast assumes the S7 reply delivers S7CommInfo objects, which carry the card
            // number, state and time of each record.
            if (doorNode == null || baseInfo == null)
            {
                return null;
            }

            S7CommInfo comm = baseInfo as S7CommInfo;

            SwingCardInfo model = new SwingCardInfo();
            model.CardNo = comm.CardNo1;
            model.State = comm.State;
            model.CreateDateTime = comm.StartTime;
            model.DeviceGuid = doorNode.Parent.Identity;

            // The person is found by card number; their tree node name is used first, then
            // replaced by the Personnel record's Name when that record exists.
            BaseViewNode nodeCard = PersonnelTree.Single.GetBindingPersonnel(model.CardNo);
            model.DoorGuid = (doorNode.ObjectInfo as Door).Identity;
            model.DevLocation = doorNode.Location;

            if (nodeCard != null)
            {
                model.Name = nodeCard.NodeName;

                if (nodeCard.ObjectInfo.ID > 0)
                {
                    Dictionary<int, BaseViewNode> childDic;

                    // The personnel dictionary is keyed first by object type and then by ID, so
                    // the ID is only looked up among Personnel nodes.
                    if (PersonnelTree.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out childDic))
                    {
                        if (childDic.ContainsKey(nodeCard.ObjectInfo.ID))
                        {
                            Personnel per = childDic[nodeCard.ObjectInfo.ID].ObjectInfo as Personnel;
                            model.Name = per.Name;
                        }
                    }
                }
            }

            return model;
        }

        /// <summary>
        /// 创建F398实体转SwingCardInfo实体类
        /// </summary>
        /// <returns></returns>
        private SwingCardInfo CreateSwingCardRecordToF398(BaseViewNode doorNode, FaceRecord faceRecord)
        {
            // Returns null when the door node or record is missing or the device tree is empty;
            // otherwise a record is built even if no person matches.
            if (doorNode == null || faceRecord == null)
            {
                return null;
            }

            if (DeviceTree.Single.AllNodeDic != null && DeviceTree.Single.AllNodeDic.Count > 0)
            {
                BaseViewNode nodeDevice = doorNode.Parent;
                // F398 records identify the person by face ID; when none is found, the name and
                // code stored in the record itself are used instead.
                BaseViewNode nodePersonnel = PersonnelTree.Single.GetNodeFaceID(faceRecord.id);
                SwingCardInfo model = new SwingCardInfo();

                if (nodePersonnel != null)
                {
                    List<Card> cardInfo = CardHelper.Single.GetBindingCardInfo(nodePersonnel.Identity.ID);
                    if (cardInfo != null)
                    {
                        model.CardNo = cardInfo[0].CardNo;
                        model.CardType = cardInfo[0].CardType;
                    }

                    Personnel per = nodePersonnel.ObjectInfo as Personnel;
                    model.Name = per.Name;
                    model.PersonnelID = per.ID;
                    model.PhoneNumber = per.PhoneNumber;
                    model.CredentialsNum = per.CredentialsNum;
                    model.Sex = per.Sex;
                    model.Nation = LanguageManager.GetString(per.Nation);
                    model.PerLocation = nodePersonnel.Location;
                }
                else
                {
                    model.Name = faceRecord.name;
                    model.CredentialsNum = faceRecord.code;
                }

                if (doorNode != null)
                {
                    // The record timestamp is converted from its string form by
                    // FormatConvertHelper.ConvertDateTime.
                    model.CreateDateTime = FormatConvertHelper.ConvertDateTime(faceRecord.ts.ToString());
                    model.DeviceGuid = nodeDevice.Identity;
                    // State and AccessSign come from the device's own settings rather than from
                    // the record, so every record from one F398 device gets the same values.
                    model.State = (int)(nodeDevice.ObjectInfo as F398CommDevice).OpenDoorValid;
                    model.MonitorType = MonitorType.Device;
                    model.AccessSign = (int)(nodeDevice.ObjectInfo as F398CommDevice).AccessSignType;
                    model.DoorGuid = doorNode.Identity;
                    model.SDID = 1;

                    // Locations longer than 190 characters keep only their last 190 characters, as
                    // in the other mappers.
                    if (model.PerLocation.Length > 190)
                    {
                        model.PerLocation = model.PerLocation.Substring(model.PerLocation.Length - 190);
                    }

                    return model;
                }
            }

            return null;
        }

        /// <summary>
        /// 使用DevLocation和DoorGuid填充实体类
        /// </summary>
        /// <param name="cardInfo"></param>
        private void FillObject(SwingCardInfo cardInfo)
        {
            // Fills the door, device location and person details from the device and personnel
            // trees; a record whose device is not in the tree is left unchanged.
            if (cardInfo != null)
            {
                // 初始化值
                BaseViewNode doorNode = null;
                BaseViewNode devNode = DeviceTree.Single.GetNode(cardInfo.DeviceGuid);

                if (devNode != null)
                {
                    List<IdentityGUID> childGuids = (devNode.ObjectInfo as Device).Childs.ToList();

                    BaseViewNode node;
                    // The door is the first child whose Tag equals SDID; an SDID of 255 matches
                    // the first child found, so such records are assigned to the first door.
                    foreach (IdentityGUID item in childGuids)
                    {
                        node = DeviceTree.Single.GetNode(item);
                        if (node != null)
                        {
                            if ((node.ObjectInfo as Door).Tag == cardInfo.SDID || cardInfo.SDID == 255)
                            {
                                doorNode = node;
                                break;
                            }
                        }
                    }

                    if (doorNode != null)
                    {
                        cardInfo.DevLocation = doorNode.LocationEasy;
                        cardInfo.DoorGuid = doorNode.Identity;
                    }
                    else
                    {
                        // When no door matches, the device's own location is used and DoorGuid
                        // keeps whatever value it already had.
                        cardInfo.DevLocation = devNode.LocationEasy;
                    }

                    // The device location is limited to its last 190 characters, the same rule
                    // used for person locations.
                    if (cardInfo.DevLocation.Length > 190)
                    {
                        cardInfo.DevLocation = cardInfo.DevLocation.Substring(cardInfo.DevLocation.Length - 190);
                    }

                    // Person details are only looked up when the record has a card number; other
                    // records keep the names and IDs set by their mapper.
                    if (!string.IsNullOrWhiteSpace(cardInfo.CardNo))
                    {
                        BaseViewNode tempNode = PersonnelTree.Single.GetBindingPersonnel(cardInfo.CardNo);
                        BaseViewNode cardNode = CardHelper.Single.GetCardInfo(cardInfo.CardNo);
                        if (tempNode != null)
                        {
                            Personnel per = tempNode.ObjectInfo as Personnel;
                            cardInfo.Name = per.Name;
                            cardInfo.PersonnelID = per.ID;
                            cardInfo.PhoneNumber = per.PhoneNumber;
                            cardInfo.CredentialsNum = per.CredentialsNum;
                            cardInfo.Sex = per.Sex;
                            cardInfo.Nation = LanguageManager.GetString(per.Nation);
                            cardInfo.PerLocation = tempNode.Location;

                            if (cardInfo.PerLocation.Length > 190)
                            {
                                cardInfo.PerLocation = cardInfo.PerLocation.Substring(cardInfo.PerLocation.Length - 190);
                            }
                        }

                        if (cardNode != null)
                        {
                            cardInfo.CardType = (cardNode.ObjectInfo as Card).CardType;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 刷卡记录批量入库
        /// </summary>
        /// <param name="swingCardList"></param>
        private void BatchInsertCardRecord(List<SwingCardInfo> swingCardList, Action callback)
        {
            // An empty or null list skips the database entirely and returns through the callback.
            if (swingCardList != null && swingCardList.Count > 0)
            {
                List<List<SwingCardInfo>> result = new List<List<SwingCardInfo>>();
                //分批              
                int takeCount = MAX_COUNT;
                // Splits the list into batches of MAX_COUNT: with 1200 records, the steps
                // Take(500).Skip(0), Take(1000).Skip(500) and Take(1500).Skip(1000) give batches
                // of 500, 500 and 200.
                for (int i = 0; i < swingCardList.Count; i = i + MAX_COUNT)
                {
                    List<SwingCardInfo> batch = new List<SwingCardInfo>();
                    batch = swingCardList.Take(takeCount).Skip(i).ToList();
                    takeCount += MAX_COUNT;
                    result.Add(batch);
                }

                Action<List<SwingCardInfo>, Action> action = (sqlGroup, nextAction) =>
                {
                    StringBuilder sql = new StringBuilder();
                    // Each batch becomes one SQL text that is run in a single call.
                    switch (DBHandler.Single.CurrentDBType)
                    {
                        case Selnetix.DataBase.DataBaseType.MySql:
                            // The first record gives a full INSERT statement with its semicolon
                            // removed, so the fragments from GetInsertSqlToMySql can continue it,
                            // and the last fragment adds the closing semicolon.
                            string theFirstItem = sqlGroup[0].GetInsertSql();
                            theFirstItem = theFirstItem.TrimEnd(';');
                            sql.AppendLine(theFirstItem);
                            // With a single-record batch this loop does not run, so the statement
                            // is sent without a trailing semicolon.
                            for (int index = 1; index < sqlGroup.Count; index++)
                            {
                                if (index != sqlGroup.Count - 1)
                                {
                                    sql.AppendLine(sqlGroup[index].GetInsertSqlToMySql());
                                }
                                else
                                {
                                    sql.AppendLine(sqlGroup[index].GetInsertSqlToMySql() + ";");
                                }
                            }
                            break;
                        // SQL Server and any other type get one full INSERT statement per record,
                        // one per line.
                        case Selnetix.DataBase.DataBaseType.SqlServer:
                        default:
                            sqlGroup.ForEach(d =>
                            {
                                sql.AppendLine(d.GetInsertSql());
                            });
                            break;
                    }

                    // Errors from the insert are not checked; the next batch runs regardless, so
                    // one failed batch does not stop the rest.
                    DBHandler.Single.DBService.ExcuteSqlNonQuery(sql.ToString(), (count, exception) =>
                    {
                        nextAction();
                    }, false);

                };

                Action lastAction = () =>
                {
                    callback();
                };
                // 批量插入列表，串行操作

                CommFunction.AsynForeachList(result, action, lastAction);
            }
            else
            {
                callback();
            }
        }



        #endregion

        #endregion

        #region 系统内部保活定时器

        /// <summary>
        /// 最后更新设备时间
        /// </summary>
        public DateTime LastTime { get; set; }

        /// <summary>
        /// 开始保活
        /// </summary>
        public void StartSettingTime()
        {
            // When automatic gathering is disabled, this method does nothing, and a timer that is
            // already running keeps running.
            if (SystemSettingConfig.Single.UseAutoGatherRecord)
            {
                Log.WriteLog("准备开始定时采集通行记录", LogLevel.Warn);
                // The timer is stopped first, so a call while it is running simply restarts it.
                this.StopSettingTime();

                // The interval is set only when the timer is first created; later calls reuse the
                // existing timer with the interval it already has.
                if (m_settingTime == null)
                {
                    switch ((AutoGatherType)SystemSettingConfig.Single.SelectedAutoGatherType)
                    {
                        case AutoGatherType.Time:
                            //一定时间
                            if (int.TryParse(SystemSettingConfig.Single.AutoGatherValue, out tmpInt))
                            {
                                // The setting is read as minutes: a value of 30 gives 30 * 60 *
                                // 1000 = 1,800,000 ms, and a value that cannot be parsed leaves
                                // TimeSec unchanged, starting at 4 hours.
                                TimeSec = tmpInt * 60 * 1000;
                            }
                            break;
                        // In daily mode, the timer only polls every 10 minutes, and the elapsed
                        // handler decides whether the configured time of day has been reached.
                        case AutoGatherType.Day:
                            //特定时间
                            TimeSec = 10 * 60 * 1000;
                            break;
                        default:
                            break;
                    }

                    // A System.Timers.Timer raises Elapsed on a thread-pool thread and repeats
                    // until it is stopped.
                    m_settingTime = new Timer();
                    m_settingTime.Elapsed += new ElapsedEventHandler(this.m_KeepAlive_Elapsed);
                    m_settingTime.Interval = TimeSec;
                }
                // Start also resumes the timer after StopSettingTime, without recreating it.
                m_settingTime.Start();
            }
        }

        /// <summary>
        /// 停止保活
        /// </summary>
        public void StopSettingTime()
        {
            // Stopping keeps the timer object, so StartSettingTime can restart it with the same
            // interval.
            if (m_settingTime != null)
            {
                m_settingTime.Stop();
            }
        }

        /// <summary>
        /// 定时时间到
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_KeepAlive_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The timer is stopped while gathering so that ticks during a long collection do
                // not start a second run, and it is restarted from the completion callback.
                Action action = () =>
                {
                    Log.WriteLog("正在定时采集通行记录", LogLevel.Warn);
                    this.StopSettingTime();
                    this.GatherRecord(() =>
                    {
                        Log.WriteLog("采集通行记录完成", LogLevel.Warn);
                        this.StartSettingTime();
                    });
                };

                // Any mode other than Time or Day makes the tick do nothing.
                switch ((AutoGatherType)SystemSettingConfig.Single.SelectedAutoGatherType)
                {
                    case AutoGatherType.Time:
                        action();
                        break;
                    case AutoGatherType.Day:
                        // AutoGatherValue is read as a time of day; only its hours, minutes and
                        // seconds are used, placed on today's date.
                        if (DateTime.TryParse(SystemSettingConfig.Single.AutoGatherValue, out tmpTime))
                        {
                            // A configured time of exactly 00:00:00 sets the target to midnight at
                            // the start of the next day rather than today.
                            if (tmpTime.TimeOfDay == new TimeSpan(0, 0, 0))
                            {
                                tmpTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                                tmpTime = tmpTime.AddDays(1);
                            }
                            else
                            {
                                tmpTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, tmpTime.TimeOfDay.Hours, tmpTime.TimeOfDay.Minutes,  tmpTime.TimeOfDay.Seconds);
                            }
                           
                            // At a configured 02:30:00, the first tick at or after 02:30 on a day
                            // later than LastTime's date gathers once, and LastTime then blocks
                            // further runs that day.
                            if (DateTime.Now>=tmpTime)
                            {                                  
                                // LastTime starts at DateTime.MinValue, so the first qualifying
                                // tick after start-up always gathers.
                                if (DateTime.Now.Date > LastTime.Date)
                                {
                                    action();
                                    LastTime = DateTime.Now;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // After an exception the timer is started again, so a failure in one tick does not
                // stop later gathering.
                Log.WriteLog("执行定时下载设备记录时异常 原因：" + ex.Message, LogLevel.Warn);
                this.StartSettingTime();
            }
        }
        #endregion
    }
}

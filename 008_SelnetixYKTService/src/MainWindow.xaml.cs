/*
 * Hosts the service's tray window and drives its start-up. On load it sets the watchdog lock file,
 * makes communication callbacks run inline, opens the database and checks its version, then calls
 * Init. Init may check an FTP server for a newer package and either launch the updater or run a
 * chain of asynchronous initialisers, where each step starts only after the previous one reports
 * success. The chain ends by starting listeners, device managers, monitors and a four-hour timer.
 * The HTTP servers start once the device and personnel trees have both loaded, and the tray menu
 * opens settings, backup and restore dialogs, several of which restart the application.
 */
using Selnetix.Cloud.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.WatchDogLib;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Handler;
using Selnetix.YKT.Protocol;
using Selnetix.HCC;
using Selnetix.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System.IO;
using Selnetix.Http;
using Selnetix.Language;
using System.Threading;
using System.Diagnostics;
using Selnetix.MelnoNex.Protocol;
using System.Windows.Interop;
using Selnetix.FC8800.Struct;
using Selnetix.F370_390.SDK;
using System.Timers;
using Selnetix.Interop.School;
using System.Data;
using Timers=System.Timers;

using Application = System.Windows.Forms.Application;



namespace Selnetix.YKT.Service
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : PalletWindow
    {
        /// <summary>
        /// If InitializeComponent throws, the exception is logged and swallowed before Loaded is
        /// subscribed, so none of the start-up in MainWindow_Loaded runs for this window.
        /// </summary>
        public MainWindow()
        {
            try
            {
                Log.WriteLog("MainWindow Init", LogLevel.Info);
                InitializeComponent();

                Log.WriteLog("MainWindow Init OK", LogLevel.Info);

                this.Loaded += MainWindow_Loaded;
            }
            catch (Exception ex)
            {
                Log.WriteLog("初始化异常 原因：" + ex.Message, LogLevel.Info);
            }
        }

        public bool IsShowError { get; set; }
        /// <summary>
        /// Assigned by CheckVersionSame each time it runs with auto-update on, and holds the FTP
        /// helper used for the version file and package checks.
        /// </summary>
        public FtpHelper FtpObject { get; set; }
        public CloudServiceManager m_CloudServiceManager { get; set; }
        /// <summary>
        /// The handler unsubscribes itself first, so it runs once. Database and watchdog work are
        /// pushed to background tasks so the UI thread is not blocked, and any dialog raised from
        /// those tasks goes back through Dispatcher.BeginInvoke.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Log.WriteLog("MainWindow_Loaded OK", LogLevel.Info);
            this.Loaded -= MainWindow_Loaded;
            try
            {
                #region 初始化服务器信息
                // The watchdog setting is applied only through the lock file: OpenWatchDog removes
                // it and CloseWatchDog creates it.
                Task.Factory.StartNew(() =>
                {
                    if (SystemSettingConfig.Single.UseWatchDog)
                    {
                        WatchdogWatcher watch = new WatchdogWatcher("Selnetix.WatchDogApp", "Selnetix.WatchDogApp.exe", 10000);
                        OpenWatchDog(null, null);
                    }
                    else
                    {
                        CloseWatchDog(null, null);
                    }
                });

                // Communication callbacks run synchronously, through DynamicInvoke, on whichever
                // thread raised them. A null delegate is skipped instead of throwing.
                YKTCommunication.AsyncProcessCommMethod = delegate(Delegate method, object[] args)
                  {
                      if (method != null)
                        method.DynamicInvoke(args);
                  };
                DHCommunication.AsyncProcessCommMethod = delegate (Delegate method, object[] args)
                {
                    if (method != null)
                        method.DynamicInvoke(args);
                };

                // The database wiring must come before anything else uses DBService. The same
                // service object and database type are handed to ObjectIDManager and
                // DBServiceHelper, so all three use one object.
                Task.Factory.StartNew(() =>
                {
                    DBHandler.Single.CurrentDBType = YKTServiceConfig.Single.CurrentDBType;
                    Log.WriteLog("CurrentDBType OK", LogLevel.Info);
                    ObjectIDManager.Single.DBService = DBHandler.Single.DBService;
                    DBServiceHelper.DBService = DBHandler.Single.DBService;
                    DBServiceHelper.CurrentDBType = DBHandler.Single.CurrentDBType;
                    AddressHelper.Init();
                    //获取数据库服务器信息
                    if (DBHandler.Single.DBService != null && DBHandler.Single.DBService.IsOpened)
                    {
                        Log.WriteLog("获取一卡通服务信息", LogLevel.Info);

                        // CheckVersion reports whether the database version matches, and only a
                        // match lets Init run. On a mismatch the user sees a message, then the
                        // database settings dialog, and closing that dialog restarts the
                        // application.
                        DBHandler.Single.CheckVersion((bool issame, string dbVersion) =>
                        {
                            if (!issame)
                            {
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1945), (dialogResult) =>
                                    {
                                        DataBaseSetting window = new DataBaseSetting();
                                        window.ShowDialog((dialogResult2) =>
                                        {
                                            RestartApplication();
                                        });
                                        // CreateSqlDataBase is called right after ShowDialog. The
                                        // restart is tied to the dialog's close callback, not to
                                        // this call.
                                        window.CreateSqlDataBase();
                                    }
                                    );
                                }));
                            }
                            else
                            {
                                Init();
                            }

                        });


                    }
                    else
                    {
                        Log.WriteLog("No Find DB", LogLevel.Info);
                        // The message is formatted with the configured database name. Cancel
                        // leaves the service without Init. OK opens the settings dialog, starts
                        // database creation through its button handler, and restarts when the
                        // dialog closes.
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1899) ,YKTServiceConfig.Single.DBName), MessageBoxButtons.OKCancel, (dialogResult) =>
                            {
                                if (dialogResult == DialogResultEx.OK)
                                {
                                    DataBaseSetting window = new DataBaseSetting();
                                    window.ShowDialog((dialogResult2) =>
                                    {
                                        RestartApplication();
                                    });
                                    window.createDataBase_Click(null, null);
                                }
                            });

                        }));
                    }
                }
    );
            #endregion

            }
            catch (Exception ex)
            {
                Log.WriteLog("初始化云服务异常 原因：" + ex.Message, LogLevel.Info);
            }
        }

        /// <summary>
        /// Decides between updating and starting. initAction holds the whole start sequence and
        /// runs at once when the versions match, or after the user declines an optional update. A
        /// compulsory update, or an accepted one, goes to the updater and never calls initAction,
        /// so this instance stays idle.
        /// </summary>
        private void Init()
        {
            string newVersion = string.Empty;
            string oldVersion = string.Empty;
            bool useComplusion = false;
            Action initAction = () =>
            {
                // Switches the connection to the configured database before IDs are read. The
                // callback ignores the statement's result and exception, so InitObjectID runs in
                // either case.
                string sql = string.Format("use {0}", YKTServiceConfig.Single.DBName);
                DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (result, ex) =>
                {
                    // Each initialiser reports (ok, message) through a callback, and the next one
                    // starts only inside the success branch. A failure logs its message and ends
                    // the chain there, so later steps such as the listeners and the timer never
                    // start.
                    ObjectIDManager.Single.InitObjectID((bool isOK, string errorMsg) =>
                    {
                        if (isOK)
                        {
                            #region 初始化服务器信息

                            BaseObjectManager.InitInstanceManagers((bool isOK2, string errorMsg2) =>
                            {
                                if (isOK2)
                                {
                                    BaseObjectManager.InitServiceObject(null, (bool isOK3, string errorMsg3) =>
                                    {
                                        if (isOK3)
                                        {
                                            BaseObjectManager.InitOrganizeObject(null, (bool isOK4, string errorMsg4) =>
                                            {
                                                if (isOK4)
                                                {
                                                    BaseObjectManager.InitSuperAdministrator(null, (bool isOK5, string errorMsg5) =>
                                                    {
                                                        if (isOK5)
                                                        {
                                                            // The counters were read before the fixed-ID rows above went in (a new database
                                                            // had none): read again so a new privilege, rule or shift passes them.
                                                            ObjectIDManager.Single.InitObjectID((bool isOK6, string errorMsg6) => { });
                                                            // The second InitObjectID call above is not waited
                                                            // for: its callback is empty, and the listeners
                                                            // start straight away.
                                                            YKTClientManager.Single.StartListen();
                                                            BHClientManager.Single.StartListen();
                                                            G7ClientManager.Single.StartListen();
                                                            // This extra listener starts only when the abutment
                                                            // flag is set. The same flag adds an item to the
                                                            // tray menu in CreateContextMenu.
                                                            if (MelnoNexConfig.Single.UseMelnoNexAbutment)
                                                            {
                                                                Selnetix.MelnoNex.Handler.DHClientManager.Single.StartListen();
                                                            }

                                                            // Both handlers are attached before either
                                                            // LoadTreeNode call, so neither tree's EndLoading
                                                            // can be missed. Single_EndLoading acts only when
                                                            // both trees have finished.
                                                            DeviceTree.Single.EndLoading += Single_EndLoading;
                                                            PersonnelTree.Single.EndLoading += Single_EndLoading;

                                                            DeviceTree.Single.LoadTreeNode();
                                                            PersonnelTree.Single.LoadTreeNode();

                                                            // The device managers initialise in the order
                                                            // written on a background task. The rest of this
                                                            // callback carries on without waiting for them.
                                                            Task.Factory.StartNew(() =>
                                                            {
                                                                #region 初始化设备

                                                                LocationManager.Single.InitLocation();
                                                                DeviceServerManager.Single.Init();
                                                                LEDManager.Single.Init();
                                                                IPCameraManager.Single.Init();
                                                                CaptureManager.Single.Init();
                                                                // The handler uses Dispatcher.Invoke, so the
                                                                // IsShowMsg test and set run on the UI thread and
                                                                // only the first notification shows a dialog.
                                                                // Dismissing that dialog ends the process with exit
                                                                // code 0.
                                                                DeviceServerManager.Single.CheckTimeNotify += (object o, EventArgs e) =>
                                                                {
                                                                    this.Dispatcher.Invoke(new Action(() =>
                                                                    {
                                                                        if (!IsShowMsg)
                                                                        {
                                                                            IsShowMsg = true;
                                                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2934), (resultEx) =>
                                                                            {
                                                                                System.Environment.Exit(0);
                                                                            });
                                                                        }

                                                                    }));
                                                                };

                                                                #endregion
                                                            });

                                                            // The notifier is given m_WindowsFormsHost, a UI
                                                            // element, so it is set up on the UI thread through
                                                            // the dispatcher.
                                                            this.Dispatcher.BeginInvoke(new Action(() =>
                                                            {
                                                                #region 监控482广播
                                                                F370_390_Notify.Single.Init(m_WindowsFormsHost);
                                                                #endregion
                                                            }));

                                                            #region 监控考勤机
                                                            // Each optional monitor below starts only when its
                                                            // flag in SystemSettingConfig is on.
                                                            if (SystemSettingConfig.Single.UseTable)
                                                            {
                                                                PublicCmdInfoHelper.Single.StartCheckTime();
                                                            }

                                                            #endregion

                                                            #region 监控学工号

                                                            // The personnel notification handler is attached
                                                            // only when the target table is used. It reaches the
                                                            // window through Single_AsynPersonnelNotify.
                                                            if (SystemSettingConfig.Single.UseTargetTable)
                                                            {
                                                                SchoolHelper.Single.Init();
                                                                SchoolHelper.Single.AsynPersonnelNotify += Single_AsynPersonnelNotify;
                                                            }
                                                            #endregion

                                                            if (SystemSettingConfig.Single.UseSmartSite)
                                                            {
                                                                SmartSiteHelper.Single.StartCheckTime();
                                                            }

                                                            #region 设置是否开启自启动
                                                            // Autorun is set on or off, following UseAutoRun,
                                                            // and only when the executable exists in the startup
                                                            // folder.
                                                            string filePath = System.Windows.Forms.Application.StartupPath + "\\Selnetix.YKT.Service.exe";
                                                            if (File.Exists(filePath))
                                                            {
                                                                FileHelper.SetAutoRun(filePath, SystemSettingConfig.Single.UseAutoRun);
                                                            }
                                                            #endregion

                                                            #region 设置 开启定时写设备时间
                                                            SystemSettingHelper.Single.StartSettingTime();
                                                            #endregion

                                                            #region 开启定时检查延迟授权
                                                            if (SystemSettingConfig.Single.UseSDK)
                                                            {
                                                                DelayAuthorizeHelper.Single.StartCheckTime();
                                                            }
                                                            #endregion


                                                            if (SystemSettingConfig.Single.UseHCC)
                                                            {
                                                                HCCHelper.Single.InitHCC();
                                                            }

                                                            // The first callback is a warning shown without
                                                            // blocking. It displays LastDateTime plus two hours,
                                                            // so a last check at 10:00 shows 12:00. The second
                                                            // callback shuts the application down, using Invoke
                                                            // so the shutdown runs on the UI thread.
                                                            UsbDogHelper.Single.StartCheckUsbDog(() =>
                                                          {


                                                              this.Dispatcher.BeginInvoke(new Action(() =>
                                                              {
                                                                  MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2763), UsbDogHelper.Single.LastDateTime.AddHours(2).ToString("yyyy-MM-dd HH:mm:ss")));
                                                              }));
                                                          }, () =>
                                                          {
                                                              this.Dispatcher.Invoke(new Action(() =>
                                                              {
                                                                  System.Windows.Application.Current.Shutdown();
                                                              }));
                                                          });

                                                            // 4 * 60 * 60 * 1000 is 14,400,000 ms, which is four
                                                            // hours. System.Timers.Timer raises Elapsed on a
                                                            // thread-pool thread and, with AutoReset at its
                                                            // default of true, repeats, so the device time
                                                            // update runs every four hours.
                                                            Timers.Timer timer = new Timers.Timer();
                                                            timer.Interval = 4 * 60 * 60 * 1000;
                                                            timer.Elapsed += (object o, ElapsedEventArgs e) =>
                                                            {
                                                                SystemSettingHelper.Single.UpdateDeviceTimeV2(() =>
                                                                {
                                                                    Log.WriteLog("定时更新设备时间完成！");
                                                                    // The forced collection runs in the completion
                                                                    // callback of UpdateDeviceTimeV2, not when Elapsed
                                                                    // returns.
                                                                    GC.Collect();
                                                                });
                                                            };
                                                            timer.Start();
                                                            Log.WriteLog("一卡通服务启动成功！", LogLevel.Info);

                                                        }
                                                        else
                                                        {
                                                            Log.WriteLog(string.Format("初始化人员组织对象失败 原因：{0}", errorMsg5), LogLevel.Info);
                                                        }
                                                    });

                                                }
                                                else
                                                {
                                                    Log.WriteLog(string.Format("初始化服务器失败 原因：{0}", errorMsg4), LogLevel.Info);
                                                }
                                            });
                                        }
                                        else
                                        {
                                            Log.WriteLog(string.Format("初始化管理员失败 原因：{0}", errorMsg3), LogLevel.Info);
                                        }
                                    });
                                }
                                else
                                {
                                    Log.WriteLog(string.Format("初始化缓存对象失败 原因：{0}", errorMsg2), LogLevel.Info);
                                }
                            });

                            #endregion


                        }
                        else
                        {
                            Log.WriteLog(string.Format("初始化对象ID管理器失败 原因：{0}", errorMsg), LogLevel.Info);
                        }
                    });
                }, false);
            };


            // CheckVersionSame returns true in every case except a confirmed newer package.
            // Disabled auto-update and FTP errors therefore fall through to initAction.
            if (!CheckVersionSame(out oldVersion, out newVersion, out useComplusion))
            {
                Log.WriteLog(string.Format("检测到版本有更新"), LogLevel.Info);
                // Without compulsion the user may choose. OK starts the updater, and Cancel goes
                // on to start this instance. The message is formatted with the new version first
                // and the old one second.
                if (!useComplusion)
                {
                    string message = string.Format(LanguageManager.GetString(CommKey.Comm_Key1488), newVersion, oldVersion);
                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OKCancel;
                    Dispatcher.BeginInvoke(new Action(() =>
                    MessageBoxEx.ShowDialog(message, messageBoxButtons, (dialogResult) =>
                     {
                         if (dialogResult == DialogResultEx.OK)
                         {
                             Dispatcher.BeginInvoke(new Action(() =>
                             {
                                 // The updater is looked for at Update\App\UpdateApp.exe under the
                                 // application path. If it is absent, a message is shown and the
                                 // service still does not start, because initAction is not called
                                 // on this branch.
                                 string path = System.IO.Path.Combine(PathHelper.AppPath, "Update\\App\\UpdateApp.exe");
                                 if (File.Exists(path))
                                 {
                                     Process.Start(path);
                                 }
                                 else
                                 {
                                     MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1489));
                                 }

                             }));
                         }
                         else
                         {
                             initAction();
                         }
                     })));
                }
                else
                {
                    // A compulsory update skips the prompt and goes straight to the updater, with
                    // the same missing-file message.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        string path = System.IO.Path.Combine(PathHelper.AppPath, "Update\\App\\UpdateApp.exe");
                        if (File.Exists(path))
                        {
                            Process.Start(path);
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1489));
                        }

                    }));
                }
            }
            else
            {
                initAction();
            }
        }

        void query()
        {
            string sql = string.Format("select * from swingcard where CreateDateTime between '2020-07-07 00:00:00' and '2020-07-07 21:12:00'");
            DBHandler.Single.DBService.ExcuteSqlQuery(sql, (DataTable dataTable, Exception ex) =>
            {
                if (ex == null && dataTable.Rows.Count > 1)
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        SwingCardInfo info = new SwingCardInfo();
                        info.FillObject(row, (isOK, str) =>
                        {

                        });
                        test(info);
                        Thread.Sleep(100);
                    }
                }
            }, false);
        }

        void test(SwingCardInfo e)
        {
            if (SystemSettingConfig.Single.UseHCC &&
                e.PersonnelID > 0 &&
                e.MonitorType == MonitorType.Device &&
                e.DoorGuid != IdentityGUID.Empty &&
                !string.IsNullOrWhiteSpace(e.CredentialsNum.Trim()))
            {
                bool isUpload = false;
                switch (e.DoorGuid.TypeID)
                {
                }

                if (isUpload)
                {
                    #region 上传考勤到  住建委

                    Log.WriteLog(string.Format("准备上传住建委考勤"));
                    HCCKQRecord kqRecord = HCCHelper.Single.Convert(e);
                    if (kqRecord != null)
                    {
                        System.Data.DataSet dataSet = HCCHelper.Single.HCC.GetIServiceStruct();
                        HCCKQRecord.ConvertToRows(dataSet.Tables[0], new List<HCCKQRecord>() { kqRecord });
                        HCCHelper.Single.HCC.AddData(dataSet);
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Called by both trees' EndLoading. It does nothing until both IsFinished flags are true,
        /// then starts the three HTTP helpers on their fixed ports and runs the system setting
        /// step.
        /// </summary>
        private void Single_EndLoading(object sender, EventArgs e)
        {
            if (DeviceTree.Single.IsFinished && PersonnelTree.Single.IsFinished)
            {
                HttpServerHelper.Single.Start(8091);
                HttpServerHelperF396.Single.Start(9001);
                SystemSettingHelper.Single.Excute();
                HttpYKTHelper.Single.Start(8093);
            }
        }

        /// <summary>
        /// Shared by every menu dialog handler. It is set when a dialog opens and cleared in that
        /// dialog's close callback, so a second click while a dialog is open does nothing.
        /// </summary>
        public bool IsShowDialog { get; set; }
        /// <summary>
        /// Set once the clock-check dialog has been shown and never cleared, because dismissing
        /// that dialog exits the process.
        /// </summary>
        bool IsShowMsg = false;

        /// <summary>
        /// Builds the tray menu: a service submenu with database setting, backup and restore; an
        /// optional item behind the abutment flag; system settings; a separator; and an exit item.
        /// The texts come from LanguageManager except for the optional item.
        /// </summary>
        protected override System.Windows.Forms.ContextMenuStrip CreateContextMenu()
        {
            System.Windows.Forms.ContextMenuStrip contentMenu = new System.Windows.Forms.ContextMenuStrip();
            System.Windows.Forms.ToolStripMenuItem toolItemService = new System.Windows.Forms.ToolStripMenuItem(LanguageManager.GetString(CommKey.Comm_Key1388));
            contentMenu.Items.Add(toolItemService);

            System.Windows.Forms.ToolStripMenuItem toolItem = new System.Windows.Forms.ToolStripMenuItem(LanguageManager.GetString(CommKey.Comm_Key1861));
            toolItem.Click += SettingDataBase_Click;
            toolItemService.DropDownItems.Add(toolItem);

            toolItem = new System.Windows.Forms.ToolStripMenuItem(LanguageManager.GetString(CommKey.Comm_Key1862));
            toolItem.Click += BackUpDataBase_Click;
            toolItemService.DropDownItems.Add(toolItem);

            toolItem = new System.Windows.Forms.ToolStripMenuItem(LanguageManager.GetString(CommKey.Comm_Key1863));
            toolItem.Click += RestoreDataBase_Click;
            toolItemService.DropDownItems.Add(toolItem);

            if (MelnoNexConfig.Single.UseMelnoNexAbutment)
            {
                toolItemService = new System.Windows.Forms.ToolStripMenuItem("大华配置");
                toolItemService.Click += SettingMelnoNex_Click;
                contentMenu.Items.Add(toolItemService);
            }

            toolItemService = new System.Windows.Forms.ToolStripMenuItem(LanguageManager.GetString(CommKey.Comm_Key667));
             toolItemService.Click += SystemSetting_Click;
             contentMenu.Items.Add(toolItemService);

            System.Windows.Forms.ToolStripSeparator toolItemSeparator = new System.Windows.Forms.ToolStripSeparator();
            contentMenu.Items.Add(toolItemSeparator);


            toolItemService = new System.Windows.Forms.ToolStripMenuItem(LanguageManager.GetString(CommKey.Comm_Key1860));
            // Exit shows a yes/no warning and kills the current process only when the result is
            // NO. Any other answer keeps the service running. Kill ends the process without normal
            // shutdown, so no Closing handler runs.
            toolItemService.Click += delegate
             {
                 MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1490), Selnetix.CustomControl.MessageBoxButtons.YesNO, MessageBoxType.Warning, (dialogResult) =>
                 {
                     if (dialogResult == DialogResultEx.NO)
                     {

                         try
                         {
                             System.Diagnostics.Process currentPro = System.Diagnostics.Process.GetCurrentProcess();
                             currentPro.Kill();

                         }
                         catch (Exception ex)
                         {
                             Log.WriteLog(string.Format("Kill一卡通服务进程异常 原因：{0}", ex.Message), LogLevel.Info);
                         }
                     }

                 });
             };
             contentMenu.Items.Add(toolItemService);


            return contentMenu;
        }

        /// <summary>
        /// An OK result restarts the application so the new database settings are loaded at
        /// start-up. The result is read from the dialog variable instead of the callback argument.
        /// </summary>
        void SettingDataBase_Click(object sender, EventArgs e)
        {
            if (!IsShowDialog)
            {
                IsShowDialog = true;
                DataBaseSetting connectDialog = new DataBaseSetting();
                connectDialog.ShowDialog((o) =>
                {
                    IsShowDialog = false;
                    if (connectDialog.DialogResult == DialogResultEx.OK)
                    {
                        RestartApplication();
                    }

                });
            }
        }

        /// <summary>
        /// A left click on the tray icon opens the same database settings dialog as the menu item.
        /// Other buttons do nothing here.
        /// </summary>
        protected override void CurNotifyIcon_Click(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                SettingDataBase_Click(sender, e);
            }
        }

        /// <summary>
        /// The constructor flag picks backup (true) or restore (false). Backup never restarts,
        /// whatever the dialog result.
        /// </summary>
        void BackUpDataBase_Click(object sender, EventArgs e)
        {
            if (!IsShowDialog)
            {
                IsShowDialog = true;
                DataBaseBackUpRestore connectDialog = new DataBaseBackUpRestore(true);
                connectDialog.ShowDialog((o) =>
                {
                    IsShowDialog = false;

                });
            }
        }

        /// <summary>
        /// Restore restarts on OK. RestartApplication only queues the shutdown, so IsShowDialog is
        /// still reset on the next line.
        /// </summary>
        void RestoreDataBase_Click(object sender, EventArgs e)
        {
            if (!IsShowDialog)
            {
                IsShowDialog = true;
                DataBaseBackUpRestore connectDialog = new DataBaseBackUpRestore(false);
                connectDialog.ShowDialog((o) =>
                {
                    if (o.DialogResult == DialogResultEx.OK)
                    {
                        RestartApplication();
                    }
                    IsShowDialog = false;

                });
            }
        }

        /// <summary>
        /// After settings are saved with OK, a yes/no prompt follows. The restart happens on NO,
        /// and YES leaves the service running without restarting.
        /// </summary>
        void SystemSetting_Click(object sender, EventArgs e)
        {
            if (!IsShowDialog)
            {
                IsShowDialog = true;
                SystemSettingDialog connectDialog = new SystemSettingDialog();
                connectDialog.ShowDialog((o) =>
                {
                    if (o.DialogResult == DialogResultEx.OK)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1492),
                            MessageBoxButtons.YesNO,
                            (dialogResult) =>
                            {
                                if (dialogResult == DialogResultEx.NO)
                                {
                                    this.RestartApplication();
                                }
                            });
                    }
                    IsShowDialog = false;

                });
            }
        }

        void SettingMelnoNex_Click(object sender, EventArgs e)
        {
            if (!IsShowDialog)
            {
                IsShowDialog = true;
                DHAbutmentSetting connectDialog = new DHAbutmentSetting();
                connectDialog.ShowDialog((o) =>
                {
                    IsShowDialog = false;

                });
            }
        }

        void QueryClient_Click(object sender, EventArgs e)
        {
            BrowseClientConnectDialog connectDialog = new BrowseClientConnectDialog();
            connectDialog.ShowDialog(null);
        }

        /// <summary>
        /// A relative file name, so it resolves against the process's current directory.
        /// CloseWatchDog makes sure the file exists and OpenWatchDog removes it.
        /// </summary>
        string watchdogLockFileName = "watchdoglock";

        void WatchDog_Click(object sender, EventArgs e)
        {
            if (!File.Exists(watchdogLockFileName))
            {
                File.Create(watchdogLockFileName);
            }
            else
            {
                File.Delete(watchdogLockFileName);
            }
        }

        /// <summary>
        /// Deletes the lock file on a background task. On any exception it logs, waits one second
        /// and calls itself again, which starts a new task, so it keeps retrying until the deletion
        /// succeeds.
        /// </summary>
        void OpenWatchDog(object sender, EventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (File.Exists(watchdogLockFileName))
                    {
                        File.Delete(watchdogLockFileName);
                    }
                    Log.WriteLog("已经开启狗");
                }
                catch (Exception ex)
                {
                    Log.WriteLog("开启狗时异常 原因：" + ex.Message);
                    Thread.Sleep(1000);
                    OpenWatchDog(sender, e);
                }
            });
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. Unlike OpenWatchDog, an exception is only
        /// logged, with no retry.
        /// </summary>
        void CloseWatchDog(object sender, EventArgs e)
        {
            try
            {
                if (!File.Exists(watchdogLockFileName))
                {
                    File.Create(watchdogLockFileName);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("关闭狗时异常 原因：" + ex.Message);
            }
        }

        /// <summary>
        /// Restarts in two steps. First a Closing handler is attached that starts the entry
        /// assembly's executable again. Then Shutdown is queued on the dispatcher, so the handler
        /// is already in place when the window closes. base.Dispose runs before both.
        /// </summary>
        public void RestartApplication()
        {
            Log.WriteLog("重启一卡通服务");
            base.Dispose();
            this.Closing += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                System.Reflection.Assembly ass = System.Reflection.Assembly.GetEntryAssembly();
                System.Diagnostics.Process ps = new Process();
                ProcessStartInfo psinfo = new ProcessStartInfo(ass.Location);
                ps.StartInfo = psinfo;
                // 1.ToString() gives "1", which is passed as the only command-line argument to the
                // new process.
                psinfo.Arguments = 1.ToString();

                ps.Start();
            };

            Dispatcher.BeginInvoke(new Action(() =>
            {
                System.Windows.Application.Current.Shutdown();
            }));

        }

        /// <summary>
        /// Returns false, meaning an update is ready, only when all of these hold: auto-update is
        /// on; Version.ini exists on the server and downloads into Update; both version strings are
        /// non-blank; a zip named after the new version exists; and the strings differ. Every other
        /// path, including exceptions, returns true. Example: server "2.1", local "2.0" and
        /// "2.1.zip" present give false.
        /// </summary>
        private bool CheckVersionSame(out string outOldVersion, out string outNewVersion, out bool useCompulsion)
        {
            outOldVersion = string.Empty;
            outNewVersion = string.Empty;
            useCompulsion = false;
            if (!SystemSettingConfig.Single.UseAutoUpdate)
            {
                return true;
            }

            try
            {
                FtpObject = new FtpHelper("update.example:17760", string.Empty, "ftpuser", "<FTP_PASSWORD>");
                bool isExist = FtpObject.FileExist("Version.ini");
                if (isExist)
                {
                    // The Update folder is created when missing so the download has a destination.
                    string updatePath = System.IO.Path.Combine(PathHelper.AppPath, "Update");
                    if (!Directory.Exists(updatePath))
                    {
                        Directory.CreateDirectory(updatePath);
                    }

                    string currentPath = System.IO.Path.Combine(PathHelper.AppPath, "Config", "Version.ini");

                    bool isSuccess = FtpObject.Download(updatePath, "Version.ini", null);
                    if (isSuccess)
                    {
                        outNewVersion = INIHelper.IniReadValue("VersionInfo", "Version", System.IO.Path.Combine(updatePath, "Version.ini"));
                        // bool.Parse throws when the value is null or not "True"/"False"
                        // (case-insensitive). That lands in the catch and counts as no update.
                        useCompulsion = bool.Parse(INIHelper.IniReadValue("VersionInfo", "UseCompulsion ", System.IO.Path.Combine(updatePath, "Version.ini")));
                        // The local version comes from Config\Version.ini under the application
                        // path, read with the same section and key as the server file.
                        outOldVersion = INIHelper.IniReadValue("VersionInfo", "Version", currentPath);
                        if (!string.IsNullOrWhiteSpace(outNewVersion) && !string.IsNullOrWhiteSpace(outOldVersion))
                        {
                            string zipName = string.Format("{0}.zip", outNewVersion);
                            bool zipExists = FtpObject.FileExist(zipName);
                            if (zipExists)
                            {
                                // The comparison is exact string equality, not numeric. "2.10" and
                                // "2.1" differ, and a lower server version also counts as an
                                // update.
                                bool isSame = outNewVersion == outOldVersion;
                                if (!isSame)
                                {
                                    Log.WriteLog(string.Format("检测到版本有更新 最新版本号：{0}", outNewVersion));
                                }
                                return isSame;
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("检查Ftp远端升级包异常 原因：{0}", ex.Message));

                return true;
            }

        }

        /// <summary>
        /// BeginInvoke lets the event be raised from any thread. The content is set as
        /// PalletTooltip on the UI thread.
        /// </summary>
        private void Single_AsynPersonnelNotify(SchoolHelper.AsynPersonnelEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                base.PalletTooltip = e.Content;
            }));
        }

    }
}

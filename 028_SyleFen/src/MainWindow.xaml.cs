/*
 * Migrates data from an older database into the service database through a WPF window, and can
 * also reset the service database to an empty state. The user chooses Access or SQL Server and an
 * authentication mode, then connects. A sync first queries seven source tables one after another,
 * then recreates company info, device locations, person locations, devices, personnel, cards and
 * operators in that order. Each stage starts only from the previous stage's completion callback,
 * and IDs created in the target (YKTID) are written back onto the source records so that later
 * stages can find their parents. Progress and a size-capped result log reach bound properties
 * through the Dispatcher, and a shared IsCancel flag lets the Stop button halt the walks.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SyleFen
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Stays empty until btnAccess_Click picks an existing .mdb file. It is passed as
        /// DBInfo.DBPath whichever database type is chosen, so switching to SQL Server does not
        /// clear it.
        /// </summary>
        public static readonly DependencyProperty DBPathProperty = DependencyProperty.Register("DBPath", typeof(string), typeof(MainWindow), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Used twice: in btnConnect_Click's DBInfo, and as the name in the "use" statement that
        /// selects the source database in btnSynDB_Click. The target database name comes from
        /// YKTServiceConfig instead.
        /// </summary>
        public static readonly DependencyProperty DBNameProperty = DependencyProperty.Register("DBName", typeof(string), typeof(MainWindow), new PropertyMetadata("AccdbFc"));
        /// <summary>
        /// btnConnect_Click adds ",1433" (the SQL Server default port) to this address. For
        /// example, an address of "dbhost" becomes the service name "dbhost,1433".
        /// </summary>
        public static readonly DependencyProperty ServiceAddressProperty = DependencyProperty.Register("ServiceAddress", typeof(string), typeof(MainWindow), new PropertyMetadata("127.0.0.1"));
        public static readonly DependencyProperty DBUserNameProperty = DependencyProperty.Register("DBUserName", typeof(string), typeof(MainWindow), new PropertyMetadata("sa"));
        /// <summary>
        /// StateDesc and StateBrush start as not-connected text with a red brush. Only
        /// btnConnect_Click changes them, and it sets them as a pair: lime when the connection is
        /// open, red when it failed or threw.
        /// </summary>
        public static readonly DependencyProperty StateDescProperty = DependencyProperty.Register("StateDesc", typeof(string), typeof(MainWindow), new PropertyMetadata("未连接"));
        public static readonly DependencyProperty StateBrushProperty = DependencyProperty.Register("StateBrush", typeof(SolidColorBrush), typeof(MainWindow), new PropertyMetadata(Brushes.Red));
        /// <summary>
        /// Has no default instance. MainWindow_Loaded creates the collection, and AddResult reads
        /// its Count, so the window must finish loading before any sync writes to the log.
        /// </summary>
        public static readonly DependencyProperty OperatorRecordListProperty = DependencyProperty.Register("OperatorRecordList", typeof(ObservableCollection<OperatorRecord>), typeof(MainWindow), new PropertyMetadata());
        /// <summary>
        /// Holds the sync progress as a fraction rather than a count. UpdateValue sets it to
        /// TmpValue divided by the progress bar's Maximum, rounded to four decimals.
        /// </summary>
        public static readonly DependencyProperty CurrentValueProperty = DependencyProperty.Register("CurrentValue", typeof(double), typeof(MainWindow), new PropertyMetadata(0d));
        /// <summary>
        /// IsStart and IsStop are always set as an opposite pair. They flip to false/true when a
        /// sync starts, and back to true/false when it completes or UpdateValue sees a cancel.
        /// </summary>
        public static readonly DependencyProperty IsStartProperty = DependencyProperty.Register("IsStart", typeof(bool), typeof(MainWindow), new PropertyMetadata(true));
        public static readonly DependencyProperty IsStopProperty = DependencyProperty.Register("IsStop", typeof(bool), typeof(MainWindow), new PropertyMetadata(false));

        /// <summary>
        /// This table-info property and the six below it are replaced with new instances at the
        /// start of each sync, filled by their Query calls, and then read by the Create* methods.
        /// Those methods also write target IDs back into the items.
        /// </summary>
        public CorporationTableInfo CorporationInfo { get; set; }

        public DevLocationTableInfo DevLoctionInfo { get; set; }

        public PerLocationTableInfo PerLoctionInfo { get; set; }

        public PersonnelTableInfo PersonnelInfo { get; set; }

        public CardTableInfo CardInfo { get; set; }

        public OperatorTableInfo OperatorInfo { get; set; }

        public DeviceTableInfo DeviceInfo { get; set; }

        public DeviceServer DevServer { get; set; }

        public Organize PerOrganize { get; set; }

        public string DBPath
        {
            get { return (string)GetValue(DBPathProperty); }
            set { SetValue(DBPathProperty, value); }
        }

        public string DBName
        {
            get { return (string)GetValue(DBNameProperty); }
            set { SetValue(DBNameProperty, value); }
        }

        public string ServiceAddress
        {
            get { return (string)GetValue(ServiceAddressProperty); }
            set { SetValue(ServiceAddressProperty, value); }
        }

        public string DBUserName
        {
            get { return (string)GetValue(DBUserNameProperty); }
            set { SetValue(DBUserNameProperty, value); }
        }

        public string StateDesc
        {
            get { return (string)GetValue(StateDescProperty); }
            set { SetValue(StateDescProperty, value); }
        }

        public SolidColorBrush StateBrush
        {
            get { return (SolidColorBrush)GetValue(StateBrushProperty); }
            set { SetValue(StateBrushProperty, value); }
        }

        public ObservableCollection<OperatorRecord> OperatorRecordList
        {
            get { return (ObservableCollection<OperatorRecord>)GetValue(OperatorRecordListProperty); }
            set { SetValue(OperatorRecordListProperty, value); }
        }

        public double CurrentValue
        {
            get { return (double)GetValue(CurrentValueProperty); }
            set { SetValue(CurrentValueProperty, value); }
        }

        public bool IsStart
        {
            get { return (bool)GetValue(IsStartProperty); }
            set { SetValue(IsStartProperty, value); }
        }

        public bool IsStop
        {
            get { return (bool)GetValue(IsStopProperty); }
            set { SetValue(IsStopProperty, value); }
        }

        /// <summary>
        /// A plain property, not a dependency property, that is shared between the UI thread and
        /// the sync callbacks. btnStop_Click sets it, btnSynDB_Click clears it, and every Create*
        /// walk except CreateOperator checks it before creating an object.
        /// </summary>
        public bool IsCancel { get; set; }

        public MainWindow()
        {
            // Initialisation is deferred to the Loaded event so that the named XAML controls and
            // the data context exist before they are touched.
            InitializeComponent();

            //Window窗口加载完成事件
            Loaded += MainWindow_Loaded;
        }

        /// <summary>
        /// Window窗口加载完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //移除Window窗口加载完成事件
            Loaded -= MainWindow_Loaded;

            // Created before any other work so that AddResult always has a list to append to.
            OperatorRecordList = new ObservableCollection<OperatorRecord>();
            // Access mode: the file path box and the Browse button are enabled, and the server
            // panel and the credential boxes are disabled.
            if (this.radio1.IsChecked == true)
            {
                txtBox1.IsEnabled = true;
                panel1.IsEnabled = false;
                btnBrowse.IsEnabled = true;
                txtBox2.IsEnabled = false;
                txtBox3.IsEnabled = false;
                txtBox4.IsEnabled = false;
            }
            else
            {
                btnBrowse.IsEnabled = false;
                txtBox1.IsEnabled = false;
                panel1.IsEnabled = true;
            }

            // This branch disables txtBox4 and the password box, matching case 1 of
            // slectedMode_Checked. Otherwise all four credential inputs are enabled.
            if (this.radio3.IsChecked == true)
            {
                txtBox2.IsEnabled = true;
                txtBox3.IsEnabled = true;
                txtBox4.IsEnabled = false;
                password.IsEnabled = false;
            }
            else
            {
                txtBox2.IsEnabled = true;
                txtBox3.IsEnabled = true;
                txtBox4.IsEnabled = true;
                password.IsEnabled = true;
            }

            //初始化语言环境
            LanguageManager.InitLanguage(LanguageType.ZH_CN);

            //初始化云控通讯模块
            YKTCommunication.AsyncProcessCommMethod = (AsyncProcessCommCallBack)((method, args) =>
            {
                // The communication module hands every async result to this hook. The hook runs
                // the delegate at once, on the calling thread, through DynamicInvoke, and ignores
                // a null delegate.
                if (method != null)
                {
                    method.DynamicInvoke(args);
                }
            });

            //初始化数据库模块
            AccessHelper.Single.InitDataBase(true);

            //初始化地址帮助对象
            AddressHelper.Init();

            // The service database as btnConnect_Click sets it up, so the chain below finds it open.
            DBHandler.Single.CurrentDBType = YKTServiceConfig.Single.CurrentDBType;
            // ObjectIDManager and DBServiceHelper get the same DBService reference as DBHandler,
            // so the whole initialisation chain works on one connection.
            ObjectIDManager.Single.DBService = DBHandler.Single.DBService;
            DBServiceHelper.DBService = DBHandler.Single.DBService;
            DBServiceHelper.CurrentDBType = DBHandler.Single.CurrentDBType;

            // The chain runs when the service connection is open, or whenever the configured type
            // is SqlServer, whether or not IsOpened is true.
            if ((DBHandler.Single.DBService != null && DBHandler.Single.DBService.IsOpened) || DBHandler.Single.CurrentDBType == DataBaseType.SqlServer)
            {
                Selnetix.Comm.Log.WriteLog("获取一卡通服务信息");

                //选指定库
                DBHandler.Single.DBService.ExcuteSqlNonQuery(string.Format("use {0}", QuoteName(YKTServiceConfig.Single.DBName)), (count, result) =>
                {
                    //初始化对象ID管理器
                    ObjectIDManager.Single.InitObjectID((isOK, errorMsg) =>
                    {
                        // Each stage of this startup chain runs only from the previous stage's
                        // success callback. The order is object IDs, instance managers, service
                        // object, organize object, super administrator, then locations. A failed
                        // stage shows a message box and nothing after it runs.
                        if (isOK)
                        {
                            //初始化缓存对象
                            BaseObjectManager.InitInstanceManagers((isOK2, errorMsg2) =>
                            {
                                if (isOK2)
                                {
                                    /// 初始化云服务
                                    BaseObjectManager.InitServiceObject(null, (isOK3, errorMsg3) =>
                                    {
                                        if (isOK3)
                                        {
                                            // 初始化组织
                                            BaseObjectManager.InitOrganizeObject(null, (isOK4, errorMsg4) =>
                                            {
                                                if (isOK4)
                                                {
                                                    //初始化超级管理员
                                                    BaseObjectManager.InitSuperAdministrator(null, (isOK5, errorMsg5) =>
                                                    {
                                                        // InitLocation is called last. CreatePersonnel later
                                                        // matches native-place names against
                                                        // LocationManager.Single.LocationDic.
                                                        if (isOK5)
                                                        {
                                                            //初始化位置列表
                                                            LocationManager.Single.InitLocation();
                                                        }
                                                        else
                                                        {
                                                            MessageBox.Show(string.Format("初始化人员组织对象失败 原因：{0}", errorMsg5));
                                                        }
                                                    });
                                                }
                                                else
                                                {
                                                    MessageBox.Show(string.Format("初始化服务器失败 原因：{0}", errorMsg4));
                                                }
                                            });
                                        }
                                        else
                                        {
                                            MessageBox.Show(string.Format("初始化管理员失败 原因：{0}", errorMsg3));
                                        }
                                    });
                                }
                                else
                                {
                                    MessageBox.Show(string.Format("初始化缓存对象失败 原因：{0}", errorMsg2));
                                }
                            });

                        }
                        else
                        {
                            MessageBox.Show(string.Format("初始化对象ID管理器失败 原因：{0}", errorMsg));
                        }
                    });
                }, false);
            }
        }

        private void selectedDataBase_Checked(object sender, RoutedEventArgs e)
        {
            // Reads the radio button's Tag as an integer. A missing or non-numeric Tag throws
            // here, and any value other than 1 or 2 changes nothing.
            int selectedDB = int.Parse((sender as RadioButton).Tag.ToString());
            // Checked can fire while InitializeComponent is still applying XAML, before the named
            // fields are assigned. This null check skips that early call.
            if (txtBox1 != null)
            {
                switch (selectedDB)
                {
                    // Access is selected: the path box, the Browse button and the server panel are
                    // enabled.
                    case 1:
                        txtBox1.IsEnabled = true;
                        this.panel1.IsEnabled = true;
                        this.btnBrowse.IsEnabled = true;
                        this.txtBox2.IsEnabled = true;
                        this.txtBox3.IsEnabled = true;
                        this.txtBox4.IsEnabled = false;
                        break;
                    // SQL Server is selected: the Access file path and the Browse button are
                    // disabled, and the server panel is enabled.
                    case 2:
                        this.btnBrowse.IsEnabled = false;
                        txtBox1.IsEnabled = false;
                        this.panel1.IsEnabled = true;
                        this.txtBox2.IsEnabled = true;
                        this.txtBox3.IsEnabled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// 身份验证模式选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void slectedMode_Checked(object sender, RoutedEventArgs e)
        {
            int selectedMode = int.Parse((sender as RadioButton).Tag.ToString());
            // Guards against the same early Checked call during XAML load as
            // selectedDataBase_Checked, here by checking txtBox2.
            if (txtBox2 != null)
            {
                switch (selectedMode)
                {
                    // Sets the same states as the radio3 branch in MainWindow_Loaded: txtBox4 and
                    // the password box are disabled.
                    case 1:
                        txtBox2.IsEnabled = true;
                        txtBox3.IsEnabled = true;
                        txtBox4.IsEnabled = false;
                        password.IsEnabled = false;
                        break;
                    // Enables all four credential inputs, matching the else branch in
                    // MainWindow_Loaded.
                    case 2:
                        txtBox2.IsEnabled = true;
                        txtBox3.IsEnabled = true;
                        txtBox4.IsEnabled = true;
                        password.IsEnabled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// 修改数据库地址
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAccess_Click(object sender, RoutedEventArgs e)
        {
            // The WPF window uses the WinForms dialog, so the result is compared with
            // System.Windows.Forms.DialogResult.OK rather than a WPF result.
            var openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "Access数据库|*.mdb",
                Multiselect = false
            };

            var result = openFileDialog.ShowDialog();

            // DBPath changes only when the dialog returns OK, the file name is not blank and the
            // file exists. Cancel or a missing file leaves the previous path in place.
            if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(openFileDialog.FileName))
            {
                if (System.IO.File.Exists(openFileDialog.FileName))
                {
                    DBPath = openFileDialog.FileName;
                }
            }
        }

        /// <summary>
        /// 数据库连接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConnect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //初始化数据库管理模块
                DBHandler.Single.CurrentDBType = YKTServiceConfig.Single.CurrentDBType;
                ObjectIDManager.Single.DBService = DBHandler.Single.DBService;
                DBServiceHelper.DBService = DBHandler.Single.DBService;
                DBServiceHelper.CurrentDBType = DBHandler.Single.CurrentDBType;


                //连接数据库
                var dbInfo = new DBInfo()
                {
                    CurrentDBType = this.radio1.IsChecked == true ? DataBaseType.Access : DataBaseType.SqlServer,
                    DBName = this.DBName,
                    DBServiceName = string.Format("{0},1433", this.ServiceAddress),
                    Pwd = this.password.Password,
                    UserName = this.DBUserName,
                    IsUseUserName = this.radio4.IsChecked == true,
                    DBPath = this.DBPath
                };

                // SynDBHandler is the source side, the database named by DBName. The new DBInfo is
                // assigned before CurrentDBType, and IsOpened is read straight afterwards to set
                // the state. radio1 selects Access, anything else SQL Server, and radio4 sets
                // IsUseUserName.
                SynDBHandler.Single.Info = dbInfo;
                SynDBHandler.Single.CurrentDBType = this.radio1.IsChecked == true ? DataBaseType.Access : DataBaseType.SqlServer;
                // The settings expander is locked once the source connection is open, so the
                // connection details cannot be edited while connected. It stays enabled after a
                // failure so the user can retry.
                this.expander1.IsEnabled = !SynDBHandler.Single.DBService.IsOpened;
                this.StateDesc = SynDBHandler.Single.DBService.IsOpened ? "已连接" : "连接失败，请检查数据库是否存在或者名称密码是否正确！";
                this.StateBrush = SynDBHandler.Single.DBService.IsOpened ? System.Windows.Media.Brushes.Lime : System.Windows.Media.Brushes.Red;
            }
            catch (Exception ex)
            {
                // Any exception from building or opening the connection resets the state to
                // not-connected and red, unlocks the settings, and shows the exception message.
                this.expander1.IsEnabled = true;
                this.StateDesc = "未连接";
                this.StateBrush = System.Windows.Media.Brushes.Red;
                MessageBox.Show(string.Format("连接数据库失败 原因：{0}", ex.Message));
            }
        }

        /// <summary>
        /// 数据库同步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSynDB_Click(object sender, RoutedEventArgs e)
        {
            // The sync needs the source connection that btnConnect_Click creates. Without it the
            // method stops before asking for confirmation.
            if (SynDBHandler.Single.DBService == null)
            {
                MessageBox.Show("请先连接数据库");
                return;
            }

            // The prompt asks the user to confirm that the target database is in its factory
            // (empty) state, because the sync creates records without clearing the existing ones.
            if (MessageBox.Show("同步老版软件数据库时请确保新版软件数据库为出厂配置（无记录）,以免造成数据错乱情况，您确定同步数据库吗？", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // maxCount collects the record counts from all the queries. The static TmpValue
                // restarts at 0, so progress from an earlier sync does not carry over.
                var maxCount = 0;
                TmpValue = 0;
                // Flipping IsStart and IsStop marks the sync as running. Clearing IsCancel means a
                // Stop from the previous run does not cancel this one at once.
                IsStart = false;
                IsStop = true;
                IsCancel = false;

                //选指定库
                SynDBHandler.Single.DBService.ExcuteSqlNonQuery(string.Format("use {0}", QuoteName(this.DBName)), (count, result) =>
                {
                    //初始化数据库字段
                    this.CorporationInfo = new CorporationTableInfo();
                    // All seven table-info objects are rebuilt after the source database is
                    // selected, so a repeated sync starts from freshly queried lists instead of
                    // ones that still hold old YKTIDs.
                    this.DevLoctionInfo = new DevLocationTableInfo();
                    this.PerLoctionInfo = new PerLocationTableInfo();
                    this.DeviceInfo = new DeviceTableInfo();
                    this.PersonnelInfo = new PersonnelTableInfo();
                    this.CardInfo = new CardTableInfo();
                    this.OperatorInfo = new OperatorTableInfo();

                    // The seven queries run strictly one after another. Each one logs success or
                    // failure by checking its result for null, but the chain moves on either way.
                    this.CorporationInfo.Query(() =>
                    {
                        this.AddResult("正在查询公司信息", this.CorporationInfo.Info != null ? "成功" : "失败");
                        this.DevLoctionInfo.Query(() =>
                        {
                            this.AddResult(string.Format("正在查询设备位置信息 记录数：{0}", this.DevLoctionInfo.RecordCount), this.DevLoctionInfo.DevLocationList != null ? "成功" : "失败");
                            this.PerLoctionInfo.Query(() =>
                            {
                                this.AddResult(string.Format("正在查询人员位置信息：{0}", this.PerLoctionInfo.RecordCount), this.PerLoctionInfo.PerLocationList != null ? "成功" : "失败");
                                this.DeviceInfo.Query(() =>
                                {
                                    this.AddResult(string.Format("正在查询设备信息：{0}", this.DeviceInfo.RecordCount), this.DeviceInfo.DevDic != null ? "成功" : "失败");
                                    this.PersonnelInfo.Query(() =>
                                    {
                                        this.AddResult(string.Format("正在查询人员信息：{0}", this.PersonnelInfo.RecordCount), this.PersonnelInfo.PersonnelList != null ? "成功" : "失败");
                                        this.CardInfo.Query(() =>
                                        {
                                            this.AddResult(string.Format("正在查询卡信息：{0}", this.CardInfo.RecordCount), this.CardInfo.CardList != null ? "成功" : "失败");
                                            this.OperatorInfo.Query(() =>
                                            {
                                                this.AddResult(string.Format("正在查询操作员信息：{0}", this.OperatorInfo.RecordCount), this.OperatorInfo.OperatorList != null ? "成功" : "失败");

                                                //计算进度条最大值
                                                maxCount += this.DevLoctionInfo.RecordCount;
                                                // The progress maximum is the sum of six record
                                                // counts; the company query adds nothing. For
                                                // example, 3 device locations, 2 person locations,
                                                // 10 devices, 50 people, 40 cards and 5 operators
                                                // give 110.
                                                maxCount += this.PerLoctionInfo.RecordCount;
                                                maxCount += this.DeviceInfo.RecordCount;
                                                maxCount += this.PersonnelInfo.RecordCount;
                                                maxCount += this.CardInfo.RecordCount;
                                                maxCount += this.OperatorInfo.RecordCount;

                                                // The query callbacks are not guaranteed to run on
                                                // the UI thread, so Maximum is set through the
                                                // Dispatcher. UpdateValue also queues its work
                                                // through BeginInvoke, so those later updates are
                                                // processed after this one.
                                                this.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    this.progressBar.Maximum = maxCount;
                                                }));

                                                //选目标库
                                                DBHandler.Single.DBService.ExcuteSqlNonQuery(string.Format("use {0}", QuoteName(YKTServiceConfig.Single.DBName)), (count2, result2) =>
                                                {
                                                    // The stages run in dependency order. Devices need
                                                    // the device-location YKTIDs, personnel need the
                                                    // person-location YKTIDs, and cards need the
                                                    // personnel YKTIDs. Each stage starts only from the
                                                    // previous stage's resultAction.
                                                    this.CreateDevLocation(() =>
                                                    {
                                                        this.CreatePerLocation(() =>
                                                        {
                                                            this.CreateDevice(() =>
                                                            {
                                                                this.CreatePersonnel(() =>
                                                                {
                                                                    this.CreateCard(() =>
                                                                    {
                                                                        this.CreateOperator(() =>
                                                                        {
                                                                            // Runs only after CreateOperator finishes. It
                                                                            // restores IsStart and IsStop on the UI thread
                                                                            // before showing the completion message.
                                                                            this.Dispatcher.BeginInvoke(new Action(() =>
                                                                            {
                                                                                this.IsStart = true;
                                                                                this.IsStop = false;
                                                                                MessageBox.Show("同步完成！");
                                                                            }));
                                                                        });
                                                                    });
                                                                });
                                                            });
                                                        });
                                                    });
                                                }, false);
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                }, false);
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            // Sets the flag only; work already running is not interrupted. Each walk reads the
            // flag before creating its next object, and the next UpdateValue on the UI thread
            // restores IsStart and IsStop.
            IsCancel = true;
        }

        /// <summary>
        /// 恢复出厂
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation comes before the connection check, so the user is asked first and
            // only then told if the service database is not connected.
            if (MessageBox.Show("请确保数据是否有用及备份，确定恢复新版软件的数据库为出厂状态吗？", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Twenty delete statements sent as one batch. They remove rows without dropping
                // the tables, so the schema stays in place.
                var sql = @"delete from AskForLeaveRecord;
  delete from AttendanceArrange;
  delete from CardAuthorize;
  delete from CardInfo;
  delete from Door;
  delete from NetDevice;
  delete from ObjectInfo;
  delete from Operator;
  delete from OperatorLog;
  delete from Personnel;
  delete from Relation;
  delete from PublicCmdInfo;
  delete from SignCardRecord;
  delete from SPDevice;
  delete from SwingCard;
  delete from TripRecord;
  delete from YKTService;
delete from TypeEx;
delete from areamanager;
delete from attendancedayrecord;";

                // Uses DBHandler, the target service connection, not the SynDBHandler source
                // connection used by the sync.
                if (Selnetix.YKT.DBManager.DBHandler.Single.DBService == null)
                {
                    MessageBox.Show("请先连接数据库！");
                    return;
                }

                // Once the delete batch completes, the service database is selected again and the
                // startup chain from MainWindow_Loaded runs again, so the ID manager and the
                // object managers are rebuilt against the emptied tables. The delete's count and
                // exception are not inspected.
                Selnetix.YKT.DBManager.DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (count2, exception) =>
                {
                    Selnetix.YKT.DBManager.DBHandler.Single.DBService.ExcuteSqlNonQuery(string.Format("use {0}", QuoteName(Selnetix.Config.YKTServiceConfig.Single.DBName)),
                (count, result) =>
                {
                    // Same stage order as the startup chain: IDs, instance managers, service
                    // object, organize object, super administrator, locations. The completion
                    // message appears only if every stage succeeded.
                    Selnetix.DataStructure.ObjectIDManager.Single.InitObjectID((isOK, errorMsg) =>
                    {
                        if (isOK)
                        {
                            //初始化缓存对象
                            Selnetix.DataStructure.BaseObjectManager.InitInstanceManagers((isOK2, errorMsg2) =>
                            {
                                if (isOK2)
                                {
                                    /// 初始化云服务
                                    Selnetix.DataStructure.BaseObjectManager.InitServiceObject(null, (isOK3, errorMsg3) =>
                                    {
                                        if (isOK3)
                                        {
                                            // 初始化组织
                                            Selnetix.DataStructure.BaseObjectManager.InitOrganizeObject(null, (isOK4, errorMsg4) =>
                                            {
                                                if (isOK4)
                                                {
                                                    //初始化超级管理员
                                                    Selnetix.DataStructure.BaseObjectManager.InitSuperAdministrator(null, (isOK5, errorMsg5) =>
                                                    {
                                                        if (isOK5)
                                                        {
                                                            //初始化位置列表
                                                            Selnetix.DataStructure.LocationManager.Single.InitLocation();

                                                            System.Windows.MessageBox.Show("恢复出厂完成！");
                                                        }
                                                        else
                                                        {
                                                            System.Windows.MessageBox.Show(string.Format("初始化人员组织对象失败 原因：{0}", errorMsg5));
                                                        }
                                                    });
                                                }
                                                else
                                                {
                                                    System.Windows.MessageBox.Show(string.Format("初始化服务器失败 原因：{0}", errorMsg4));
                                                }
                                            });
                                        }
                                        else
                                        {
                                            System.Windows.MessageBox.Show(string.Format("初始化管理员失败 原因：{0}", errorMsg3));
                                        }
                                    });
                                }
                                else
                                {
                                    System.Windows.MessageBox.Show(string.Format("初始化缓存对象失败 原因：{0}", errorMsg2));
                                }
                            });
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(string.Format("初始化对象ID管理器失败 原因：{0}", errorMsg));
                        }
                    });
                }, false); }, false);
            }
        }

        /// <summary>
        /// The first sync stage. It copies the company details onto the root device server object,
        /// then recreates the source's device-location tree beneath it. Top-level nodes are created
        /// here, and their descendants are created by the overload that takes a parent Container.
        /// </summary>
        private void CreateDevLocation(Action resultAction)
        {
            // IdentityGUID(DeviceServer, 1, 0) addresses the root device server object with ID 1.
            // Every top-level device location is created under it.
            ObjectHanlder.Single.GetObject(new IdentityGUID(ObjectType.DeviceServer, 1, 0), (resultCode, serviceObj) =>
            {
                if (serviceObj != null)
                {
                    // The company's name and description are copied only when the company query
                    // returned them.
                    if (this.CorporationInfo.Info != null)
                    {
                        serviceObj.Name = this.CorporationInfo.Info.CorName.Trim();
                        serviceObj.Remark = this.CorporationInfo.Info.CorDesc.Trim();
                    }

                    // The modify result is only logged. The location walk below runs whether the
                    // company update succeeded or not.
                    ObjectHanlder.Single.ModifyObject(serviceObj, (resultCode2, newObject, oldObject) =>
                    {
                        this.AddResult("正在同步公司信息", YKTResultCodeHelper.IsOK(resultCode2) ? "成功" : "失败 ：" + LanguageManager.GetString(resultCode2));

                        var devService = serviceObj as DeviceServer;
                        // Visits the top-level locations one at a time. Each item moves on only
                        // when nextAction is called from inside the create callback.
                        CommFunction.AsynForeachList(this.DevLoctionInfo.DevLocationList, (item, nextAction) =>
                        {
                            var locationObj = BaseObject.Create(ObjectType.Group);
                            locationObj.Name = item.Name;
                            locationObj.Remark = item.Descript;
                            locationObj.Parent = devService.Identity;

                            // Called before the cancel check, so every visited node counts toward
                            // progress. After a cancel, the same call restores the Start and Stop
                            // states instead.
                            this.UpdateValue();

                            // When cancelled, nextAction is not called on this path.
                            if (!this.IsCancel)
                            {
                                // 创建子节点
                                ObjectHanlder.Single.CreateObject(devService.Identity, locationObj, (resultCode3, newObject2) =>
                                {
                                    this.AddResult(string.Format("正在创建设备位置信息 名称：{0}", item.Name), YKTResultCodeHelper.IsOK(resultCode3) ? "成功" : "失败 ：" + LanguageManager.GetString(resultCode3));

                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        // Stores the new target ID on the source node.
                                        // CreateDevice later finds a device's parent by LctnID and
                                        // uses this YKTID as the Group ID.
                                        item.YKTID = newObject2.ID;
                                        // Always recurses, even for a leaf node. The overload
                                        // handles the children and calls back here to move on to
                                        // the next top-level node.
                                        this.CreateDevLocation(newObject2 as Container, item, () =>
                                        {
                                            nextAction();
                                        });
                                    }
                                    else
                                    {
                                        // After a failed create, the node's children are not
                                        // attempted because there is no target parent for them.
                                        // The walk continues with the next top-level node.
                                        this.AddResult(string.Format("创建设备位置信息失败 名称：{0}", item.Name), "失败");
                                        nextAction();
                                    }
                                });
                            }
                        }, () =>
                        {
                            // Runs once the top-level list is finished. Only this completion
                            // starts the next stage, CreatePerLocation.
                            this.AddResult(string.Format("设备位置同步完成！"), "成功", Brushes.Lime);
                            resultAction();
                        });
                    }, null);
                }
                else
                {
                    // Without the root object, resultAction is never called, so the later sync
                    // stages do not start.
                    MessageBox.Show("未找到设备服务对象");
                }
            });
        }

        /// <summary>
        /// Creates one target device for each source device whose model is listed in DeviceConfig.
        /// Each device is placed under the target Group recorded for its LctnID by
        /// CreateDevLocation, and its door list is passed along.
        /// </summary>
        private void CreateDevice(Action resultAction)
        {
            // ToList makes a snapshot of the dictionary's key/value pairs so that AsynForeachList
            // receives a list.
            CommFunction.AsynForeachList(this.DeviceInfo.DevDic.ToList(), (keyPair, nextAction) =>
            {
                // A model not found in DeviceConfig is skipped without an UpdateValue call, so it
                // does not advance the progress bar.
                if (DeviceConfig.Single.DeviceInfoDic.ContainsKey(keyPair.Value.Model))
                {
                    // The configured TypeID is cast to ObjectType, so BaseObject.Create builds the
                    // concrete device class for that model, used here as BHCommDevice.
                    var objectType = DeviceConfig.Single.DeviceInfoDic[keyPair.Value.Model].TypeID;
                    var info = keyPair.Value;
                    var devObj = BaseObject.Create((ObjectType)objectType) as BHCommDevice;
                    // The display name combines model and serial number. For example, model "K2"
                    // with serial "A100" gives "K2(A100)".
                    devObj.Name = string.Format("{0}({1})", keyPair.Value.Model, keyPair.Value.SN);
                    devObj.SerialNumber = info.SN;
                    devObj.MAC = info.TcpParam.MAC;
                    devObj.Model = info.Model;
                    devObj.IP = info.TcpParam.IP;
                    devObj.SubMask = info.TcpParam.SubMask;
                    devObj.Gateway = info.TcpParam.Gateway;
                    devObj.DNS = info.TcpParam.DNS;
                    devObj.DNS_Reserve = "0.0.0.0";
                    // The TCP mode and target port are stored as plain ints on the target object.
                    devObj.TcpMode = (int)info.TcpParam.Mode;
                    devObj.TargetPort = (int)info.TcpParam.TargetPort;
                    devObj.TargetIP = info.TcpParam.TargetIP;
                    devObj.TargetDomainName = info.TcpParam.TargetDomainName;
                    devObj.TcpListenPort = info.TcpParam.LocalTcpPort;
                    devObj.UdpListenPort = info.TcpParam.LocalUdpPort;
                    devObj.Password = info.Password;

                    UpdateValue();

                    if (!IsCancel)
                    {
                        // Declared as null first so the lambda can call itself. It searches the
                        // location tree depth first, checking each node's ID and otherwise
                        // descending into its Childs.
                        Action<List<DevLocationInfo>, Action> findChild = null;
                        var isFound = false;
                        findChild = (childs, callBack) =>
                        {
                            foreach (var item in childs)
                            {
                                if (item.ID == keyPair.Value.LctnID)
                                {
                                    isFound = true;
                                    if (item != null)
                                    {
                                        // The Group ID is the YKTID that CreateDevLocation stored
                                        // on the matched node. If that node was never created in
                                        // the target, its YKTID stays at whatever value the source
                                        // record holds.
                                        ObjectHanlder.Single.CreateObjectV2(new IdentityGUID(ObjectType.Group, item.YKTID, 0), devObj, info.DoorList, (resultCode, newObject) =>
                                        {
                                            this.AddResult(string.Format("正在创建设备 名称：{0}，IP：{1}", devObj.Name, devObj.IP), YKTResultCodeHelper.IsOK(resultCode) ? "成功" : "失败 ：" + LanguageManager.GetString(resultCode));
                                            callBack();
                                        });
                                    }
                                    else
                                    {
                                        this.AddResult(string.Format("正在创建设备失败 名称：{0}，IP：{1}，原因：{2}", devObj.Name, devObj.IP, "未找到父位置节点 ID:" + keyPair.Value.LctnID), "失败");
                                        callBack();
                                    }
                                }
                                else
                                {
                                    // Descends into a non-matching node's children, passing the
                                    // same callBack so a match at any depth finishes this device.
                                    findChild(item.Childs, callBack);
                                }
                            }
                        };

                        findChild(this.DevLoctionInfo.DevLocationList, () =>
                        {
                            nextAction();
                        });

                        // The search sets isFound when any node in the tree matches LctnID. If
                        // nothing matches, the device is logged as failed for a missing parent
                        // location and the walk moves on.
                        if (!isFound)
                        {
                            this.AddResult(string.Format("正在创建设备失败 名称：{0}，IP：{1}，原因：{2}", devObj.Name, devObj.IP, "未找到父位置节点 ID:" + keyPair.Value.LctnID), "失败");
                            nextAction();
                        }
                    }
                }
                else
                {
                    nextAction();
                }
            }, () =>
            {
                AddResult(string.Format("控制器同步完成！"), "成功", Brushes.Lime);
                resultAction();
            });
        }

        /// <summary>
        /// Recursively recreates the children of one device-location node under the given target
        /// container. Each successfully created child gets its YKTID and has its own children
        /// created before the next sibling.
        /// </summary>
        private void CreateDevLocation(Container parentObj, DevLocationInfo container, Action resultAction)
        {
            // Walks a copy of the child list, one child at a time.
            CommFunction.AsynForeachList(container.Childs.ToList(), (item, nextAction) =>
            {
                var locationObj = BaseObject.Create(ObjectType.Group);
                locationObj.Name = item.Name;
                locationObj.Remark = item.Descript;
                locationObj.Parent = parentObj.Identity;

                // Counts this child toward progress before the cancel check, as the top-level walk
                // does.
                this.UpdateValue();
                if (!IsCancel)
                {
                    // 创建子节点
                    ObjectHanlder.Single.CreateObject(parentObj.Identity, locationObj, (resultCode, newObject) =>
                    {
                        this.AddResult(string.Format("正在创建设备位置信息 名称：{0}", item.Name), YKTResultCodeHelper.IsOK(resultCode) ? "成功" : "失败 ：" + LanguageManager.GetString(resultCode));
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // Records the target ID so that CreateDevice can place devices under
                            // this node.
                            item.YKTID = newObject.ID;
                            // Recurses only when the new node has children. A leaf moves straight
                            // on to its next sibling.
                            if (item.Childs.Count > 0)
                            {
                                this.CreateDevLocation(newObject as Container, item, () =>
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
                            // On a failed create, control goes straight to the caller's
                            // continuation through resultAction rather than through nextAction for
                            // the next sibling.
                            resultAction();
                        }
                    });
                }
            }, () =>
            {
                resultAction();
            });
        }

        /// <summary>
        /// Mirrors CreateDevLocation for person locations. It updates the root Organize object, ID
        /// 1, with the company details, then recreates the source person-location tree under it.
        /// </summary>
        private void CreatePerLocation(Action resultAction)
        {
            ObjectHanlder.Single.GetObject(new IdentityGUID(ObjectType.Organize, 1, 0), (resultCode, serviceObj) =>
            {
                if (serviceObj != null)
                {
                    if (this.CorporationInfo.Info != null)
                    {
                        serviceObj.Name = this.CorporationInfo.Info.CorName.Trim();
                        serviceObj.Remark = this.CorporationInfo.Info.CorDesc.Trim();
                    }

                    ObjectHanlder.Single.ModifyObject(serviceObj, (resultCode2, newObject, oldObject) =>
                    {
                        // The modify result is only logged. The walk over top-level person
                        // locations runs either way.
                        this.AddResult("正在同步公司信息", YKTResultCodeHelper.IsOK(resultCode2) ? "成功" : "失败：" + LanguageManager.GetString(resultCode2));

                        var organize = serviceObj as Organize;
                        CommFunction.AsynForeachList(this.PerLoctionInfo.PerLocationList, (item, nextAction) =>
                        {
                            // Progress is updated before the cancel check. When cancelled,
                            // nextAction is not called on this path.
                            this.UpdateValue();
                            if (!IsCancel)
                            {
                                // Person location nodes are created with the Group object
                                // type, the same type used for device locations. Staff are later
                                // placed under them by that type.
                                var locationObj = BaseObject.Create(ObjectType.Group);
                                locationObj.Name = item.Name;
                                locationObj.Remark = item.Descript;
                                locationObj.Parent = organize.Identity;

                                // 创建子节点
                                ObjectHanlder.Single.CreateObject(organize.Identity, locationObj, (resultCode3, newObject2) =>
                                {
                                    this.AddResult(string.Format("正在创建人员位置信息 名称：{0}", item.Name), YKTResultCodeHelper.IsOK(resultCode3) ? "成功" : "失败：" + LanguageManager.GetString(resultCode3));
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        // Stores the target ID for CreatePersonnel, which places
                                        // each person under the Group whose source ID matches
                                        // their DepartmentID.
                                        item.YKTID = newObject2.ID;
                                        this.CreatePerLocation(newObject2 as Container, item, () =>
                                        {
                                            nextAction();
                                        });
                                    }
                                    else
                                    {
                                        // A failed top-level node is logged, and its subtree is
                                        // not created. The walk moves on to the next top-level
                                        // node.
                                        this.AddResult(string.Format("创建人员位置信息失败 名称：{0}", item.Name), "失败");
                                        nextAction();
                                    }
                                });
                            }
                        }, () =>
                        {
                            // Completion of the top-level list starts CreateDevice.
                            this.AddResult(string.Format("人员位置同步完成！"), "成功", Brushes.Lime);
                            resultAction();
                        });
                    }, null);
                }
                else
                {
                    // Without the Organize root, resultAction is never called and the remaining
                    // stages do not start.
                    MessageBox.Show("未找到设备服务对象");
                }
            });
        }

        /// <summary>
        /// Recursively creates the children of one person-location node under the target container,
        /// storing each child's YKTID before going deeper.
        /// </summary>
        private void CreatePerLocation(Container parentObj, PerLocationInfo container, Action resultAction)
        {
            // A node with no children returns at once through resultAction, without starting a
            // list walk.
            if (container.Childs.Count > 0)
            {
                CommFunction.AsynForeachList(container.Childs.ToList(), (item, nextAction) =>
                {
                    var locationObj = BaseObject.Create(ObjectType.Group);
                    locationObj.Name = item.Name;
                    locationObj.Remark = item.Descript;
                    locationObj.Parent = parentObj.Identity;

                    this.UpdateValue();
                    if (!IsCancel)
                    {
                        // 创建子节点
                        ObjectHanlder.Single.CreateObject(parentObj.Identity, locationObj, (resultCode, newObject) =>
                        {
                            this.AddResult(string.Format("正在创建人员位置信息 名称：{0}", item.Name), YKTResultCodeHelper.IsOK(resultCode) ? "成功" : "失败：" + LanguageManager.GetString(resultCode));
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                item.YKTID = newObject.ID;
                                if (item.Childs.Count > 0)
                                {
                                    this.CreatePerLocation(newObject as Container, item, () =>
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
                                // Unlike the device-location overload, a failed child here moves
                                // on to its next sibling. Only that child's own subtree is left
                                // out.
                                nextAction();
                            }
                        });
                    }
                }, () =>
                {
                    resultAction();
                });
            }
            else
            {
                resultAction();
            }
        }

        /// <summary>
        /// Turns each source person into a target Personnel object, maps text fields onto enums and
        /// location IDs with fixed defaults, creates the person under their department's Group, and
        /// then adds an attendance-arrangement record for them.
        /// </summary>
        private void CreatePersonnel(Action resultAction)
        {
            CommFunction.AsynForeachList(this.PersonnelInfo.PersonnelList, (item, nextAction) =>
            {
                // Each person has their own try block, so an exception is logged with its message
                // and the walk moves on to the next person.
                try
                {
                    // Defaults used when a source field is blank or unrecognised: location ID 0
                    // (no match), NationType.None, high-school education and the Other degree.
                    int countryID = 0;
                    var nation = NationType.None;
                    var education = EducationType.HighSchool;
                    var academicDegreeType = AcademicDegreeType.Other;

                    var personnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                    personnel.Name = item.Name;

                    // Trim is called on the raw field. A null Nation, Country, NativePlace, Study
                    // or Degree throws, and the catch records the person as failed.
                    if (!string.IsNullOrWhiteSpace(item.Nation.Trim()))
                    {
                        // GetEnumType returns null for text it cannot match, in which case the
                        // default chosen above is kept.
                        var nationType = CommHelper.GetEnumType<NationType>(item.Nation.Trim());
                        if (nationType != null)
                        {
                            nation = (NationType)nationType;
                        }
                    }
                    // If the nation is blank or cannot be parsed, NationType.Key1 is used.
                    personnel.Nation = nation == NationType.None ? NationType.Key1 : nation;

                    if (!string.IsNullOrWhiteSpace(item.Country.Trim()))
                    {
                        foreach (var pair in LocationManager.Single.LocationDic)
                        {
                            if (pair.Value.Name == item.Country.Trim())
                            {
                                var locationID = pair.Key;
                                break;
                            }
                        }
                    }
                    personnel.Nationality = 8;

                    // Native place is resolved by comparing the trimmed text for an exact match
                    // against location names. The first matching key wins.
                    if (!string.IsNullOrWhiteSpace(item.NativePlace.Trim()))
                    {
                        foreach (var pair in LocationManager.Single.LocationDic)
                        {
                            if (pair.Value.Name == item.NativePlace.Trim())
                            {
                                countryID = pair.Key;
                                break;
                            }
                        }
                    }
                    // When no location name matched, or the matched key is 0, the fixed fallback
                    // ID 215 is used.
                    personnel.NativePlace = countryID == 0 ? 215 : countryID;

                    personnel.Birthday = item.Birthday;
                    personnel.CredentialsType = CredentialsType.IDCard;
                    personnel.CredentialsNum = item.IdentityCard;

                    // Education falls back to HighSchool when the study text is blank or does not
                    // parse.
                    if (!string.IsNullOrWhiteSpace(item.Study.Trim()))
                    {
                        var studyType = CommHelper.GetEnumType<EducationType>(item.Study.Trim());
                        if (studyType != null)
                        {
                            education = (EducationType)studyType;
                        }
                    }
                    personnel.Education = education;

                    // Academic degree falls back to Other when the degree text is blank or does
                    // not parse.
                    if (!string.IsNullOrWhiteSpace(item.Degree.Trim()))
                    {
                        var type = CommHelper.GetEnumType<AcademicDegreeType>(item.Degree.Trim());
                        if (type != null)
                        {
                            academicDegreeType = (AcademicDegreeType)type;
                        }
                    }
                    personnel.AcademicDegree = academicDegreeType;

                    personnel.GraduateSchool = item.GraduateSchool;
                    personnel.GraduateTime = item.GraduateTime;

                    // A graduation time earlier than the cut-off is replaced with the fixed
                    // default date, so source records with empty or minimum dates still get a
                    // usable value.
                    if (personnel.GraduateTime < new DateTime(1950, 1, 1))
                    {
                        personnel.GraduateTime = new DateTime(1990, 1, 1);
                    }

                    personnel.PhoneNumber = item.MobilePhone;
                    personnel.Location = item.Addr;
                    personnel.Email = item.EMail;
                    personnel.Remark = item.PDesc;
                    // The source's numeric sex value is cast directly to SexType, so the two
                    // encodings must line up.
                    personnel.Sex = (SexType)item.Sex;
                    personnel.Password = item.Password;
                    // An empty image buffer rather than null, given to every migrated person.
                    personnel.HeadPortraitBuff = new byte[] { };
                    personnel.PCode = item.PCode;

                    //更改当前进度
                    UpdateValue();
                    if (!IsCancel)
                    {
                        //递归查找所有的子节点
                        Action<List<PerLocationInfo>, Action> findChild = null;
                        var isFound = false;
                        findChild = (childs, callBack) =>
                        {
                            foreach (var child in childs)
                            {
                                if (child.ID == item.DepartmentID)
                                {
                                    isFound = true;
                                    if (child != null)
                                    {
                                        // Creates the person under the Group whose ID is the YKTID
                                        // that CreatePerLocation stored on the matched department
                                        // node.
                                        ObjectHanlder.Single.CreateObject(new IdentityGUID(ObjectType.Group, child.YKTID, 0), personnel, (resultCode, newObject) =>
                                        {
                                            this.AddResult(string.Format("正在创建人员 名称：{0}", personnel.Name), YKTResultCodeHelper.IsOK(resultCode) ? "成功" : "失败：" + LanguageManager.GetString(resultCode));
                                            // If no object came back, the attendance step is
                                            // skipped and the walk moves on. The result logged
                                            // above shows why.
                                            if (newObject == null)
                                            {
                                                callBack();
                                                return;
                                            }
                                            // CreateCard later finds the card owner by the source
                                            // ID and binds the card to this YKTID.
                                            item.YKTID = newObject.ID;
                                            // A new AttendanceArrange with only PersonnelID set is
                                            // passed to CreateAttendanceArrange, which inserts it
                                            // or updates the existing one.
                                            var att = new AttendanceArrange();
                                            att.PersonnelID = newObject.ID;
                                            this.CreateAttendanceArrange(new List<AttendanceArrange>() { att }, () =>
                                            {
                                                callBack();
                                            });
                                        });
                                    }
                                    else
                                    {
                                        this.AddResult(string.Format("正在创建人员失败 名称：{0}，原因：{1}", item.Name, "未找到父位置节点 ID:" + item.DepartmentID), "失败");
                                        callBack();
                                    }
                                }
                                else
                                {
                                    findChild(child.Childs, callBack);
                                }
                            }
                        };
                        findChild(this.PerLoctionInfo.PerLocationList, () =>
                        {
                            nextAction();
                        });

                        // If no department in the tree has the person's DepartmentID, the person
                        // is logged as failed for a missing parent location and the walk moves on.
                        if (!isFound)
                        {
                            this.AddResult(string.Format("正在创建人员失败 名称：{0}，原因：{1}", item.Name, "未找到父位置节点 ID:" + item.DepartmentID), "失败");
                            nextAction();
                        }
                    }
                }
                catch (Exception exp)
                {
                    this.AddResult(string.Format("正在创建人员失败 名称：{0}，原因：{1}", item.Name, exp.Message), "失败");
                    nextAction();
                }
            }, () =>
            {
                // Completion of the personnel walk starts CreateCard.
                AddResult(string.Format("人员同步完成！"), "成功", Brushes.Lime);
                resultAction();
            });
        }

        /// <summary>
        /// Saves each arrangement as an upsert: it looks up the existing record by PersonnelID,
        /// inserts when there is none and updates when there is one. The insert and update outcomes
        /// are not reported.
        /// </summary>
        private void CreateAttendanceArrange(List<AttendanceArrange> attendanceArrangeList, Action resultAction)
        {
            if (attendanceArrangeList != null)
            {
                CommFunction.AsynForeachList(attendanceArrangeList, (item, nextAction) =>
                {
                    // When the lookup itself fails, the item is skipped without writing anything.
                    AttendanceArrange.GetAttendanceArrange(item.PersonnelID, (result, attendanceArrange) =>
                    {
                        if (result)
                        {
                            if (attendanceArrange == null)
                            {
                                item.Insert((resultInset, errorStr) =>
                                {
                                    nextAction();
                                });
                            }
                            else
                            {
                                item.Update((resultInset, errorStr) =>
                                {
                                    nextAction();
                                });
                            }
                        }
                        else
                        {
                            nextAction();
                        }
                    });
                }, () =>
                {
                    resultAction();
                });
            }
            else
            {
                // A null list completes at once, so the caller's chain still continues.
                resultAction();
            }
        }

        /// <summary>
        /// Creates one target card for each source card and binds it to its owner's target
        /// personnel ID when the owner can be found in PersonnelList.
        /// </summary>
        private void CreateCard(Action resultAction)
        {
            if (this.CardInfo != null && this.CardInfo.CardList.Count > 0)
            {
                CommFunction.AsynForeachList(this.CardInfo.CardList, (card, nextAction) =>
                {
                    var cardObject = BaseObject.Create(ObjectType.Card) as Selnetix.DataStructure.Card;
                    // Find does a linear search of the person list for each card. It returns null
                    // when no person has the card's PersonnelID.
                    var person = this.PersonnelInfo.PersonnelList.Find((c) =>
                    {
                        return c.ID == card.PersonnelID;
                    });

                    // The raw card data is used both as the card's name and as its number.
                    cardObject.Name = card.CardData;
                    cardObject.CardNo = card.CardData;
                    cardObject.CardType = 1;
                    cardObject.CardState = 1;
                    cardObject.Remark = string.Empty;

                    this.UpdateValue();
                    if (!IsCancel)
                    {
                        // An owned card takes the person's YKTID and moves from state 1 to state
                        // 2. An unowned card keeps state 1 and no PersonnelID.
                        if (person != null)
                        {
                            cardObject.PersonnelID = person.YKTID;
                            cardObject.CardState = 2;
                        }

                        // Every card is created under the object with identity (SwingCard, 1, 0).
                        ObjectHanlder.Single.CreateObject(new IdentityGUID(ObjectType.SwingCard, 1, 0), cardObject, (resultCode, newObject) =>
                        {
                            this.AddResult(string.Format("正在创建卡片 名称：{0}", cardObject.Name), YKTResultCodeHelper.IsOK(resultCode) ? "成功" : "失败：" + LanguageManager.GetString(resultCode));
                            nextAction();
                        });
                    }
                }, () =>
                {
                    AddResult(string.Format("卡片同步完成！"), "成功", Brushes.Lime);
                    resultAction();
                });
            }
            else
            {
                // An empty card list still logs completion and calls resultAction, so
                // CreateOperator runs.
                AddResult(string.Format("卡片同步完成！"), "成功", Brushes.Lime);
                resultAction();
            }
        }

        /// <summary>
        /// Recreates operators by inserting them directly with an allocated ID, skipping any whose
        /// name already exists in the target.
        /// </summary>
        private void CreateOperator(Action resultAction)
        {
            if (this.OperatorInfo != null && this.OperatorInfo.OperatorList.Count > 0)
            {
                CommFunction.AsynForeachList(this.OperatorInfo.OperatorList, (info, nextAction) =>
                {
                    // Progress advances before the object is built.
                    UpdateValue();

                    var operatorObj = BaseObject.Create(ObjectType.Operator) as Operator;
                    operatorObj.Name = info.UserName;
                    operatorObj.Password = info.Password;
                    operatorObj.Phone = string.Empty;
                    operatorObj.IDCardNo = string.Empty;
                    operatorObj.Address = string.Empty;
                    operatorObj.Department = string.Empty;
                    operatorObj.Job = string.Empty;
                    operatorObj.HeadPortraitBuff = new byte[] { };
                    // Every migrated operator is bound to privilege 1, and gets the fixed
                    // Question1 question with the old answer.
                    operatorObj.BindPrivilegeID = 1;
                    operatorObj.Remark = string.Empty;
                    operatorObj.Question = PwdQuestion.Question1;
                    operatorObj.PwdAnswer = info.Answer;

                    // The lookup by full name keeps operator names unique. Only a successful
                    // lookup that finds nothing leads to an insert.
                    Operator.GetOperatorByFullName(operatorObj.Name, (result, getObject) =>
                    {
                        if (result)
                        {
                            if (getObject == null)
                            {
                                int operatorID = 0;
                                BaseObjectManager instanceManager = null;
                                // Unlike the other stages, an operator is not created through
                                // ObjectHanlder. Its ID comes from ObjectIDManager for the
                                // Operator type, and Insert writes it directly.
                                if (BaseObjectManager.TryGetInstanceManager(operatorObj.ObjectType, out instanceManager) && ObjectIDManager.Single.TryGetObjectID(operatorObj.ObjectType, out operatorID))
                                {
                                    operatorObj.ID = operatorID;
                                    operatorObj.Insert((isInsert, errorStr) =>
                                    {
                                        this.AddResult(string.Format("正在创建操作员 名称：{0}", operatorObj.Name), isInsert ? "成功" : "失败：" + errorStr);
                                        nextAction();
                                    });
                                }
                            }
                            else
                            {
                                // A name already in the target is logged as a failure and the walk
                                // moves on.
                                this.AddResult(string.Format("创建操作员失败 名称：{0} ，原因：操作员名称已存在", operatorObj.Name), "失败");
                                nextAction();
                            }
                        }
                        else
                        {
                            // A failed lookup is logged separately from a duplicate name, and the
                            // walk moves on.
                            this.AddResult(string.Format("创建操作员失败 名称：{0} ，原因：获取操作员异常", operatorObj.Name), "失败");
                            nextAction();
                        }
                    });
                }, () =>
                {
                    AddResult(string.Format("操作员同步完成！"), "成功", Brushes.Lime);
                    resultAction();
                });
            }
            else
            {
                // An empty operator list still logs completion and calls resultAction, so the
                // final completion message is shown.
                AddResult(string.Format("操作员同步完成！"), "成功", Brushes.Lime);
                resultAction();
            }
        }

        /// <summary>
        /// Appends one result row to the log on the UI thread, because the sync callbacks that call
        /// this method may run elsewhere. A null foreground is passed through to
        /// OperatorRecord.Create.
        /// </summary>
        private void AddResult(string descript, string result, SolidColorBrush foreground = null)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Keeps the log under 1000 rows. When it holds 1000, it is cleared and a
                // clear-screen notice is added before the new row, leaving 2 rows.
                if (OperatorRecordList.Count >= 1000)
                {
                    OperatorRecordList.Clear();
                    var record = OperatorRecord.Create("记录达到1000，清除屏幕", "清屏", Brushes.Blue);
                    OperatorRecordList.Add(record);
                }

                var info = OperatorRecord.Create(descript, result, foreground);
                OperatorRecordList.Add(info);
                // Scrolls the grid to the newest row so the latest result is always visible.
                baseDataGrid.ScrollIntoView(info);
            }));
        }

        /// <summary>
        /// Wraps a database name in square brackets for the "use" statements, so names with spaces
        /// or other special characters stay a single identifier.
        /// </summary>
        private static string QuoteName(string name)
        {
            // Null or empty names come back unchanged, without brackets.
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            // Each closing bracket is doubled before wrapping. For example, "ab]c" becomes
            // "[ab]]c]".
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Static, so it counts across all windows. btnSynDB_Click resets it to 0 at the start of
        /// each sync, and UpdateValue increments it.
        /// </summary>
        static int TmpValue = 0;
        private void UpdateValue()
        {
            // Runs on the UI thread through the Dispatcher, because it touches progressBar and
            // dependency properties.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // After a cancel, each call re-enables Start and disables Stop instead of
                // advancing the progress.
                if (IsCancel)
                {
                    IsStart = true;
                    IsStop = false;
                }
                else
                {
                    // Increments the count, then stores count divided by Maximum. For example, 37
                    // of 110 gives 0.3364 after rounding to four decimals.
                    progressBar.Value = ++TmpValue;
                    var val = System.Math.Round(TmpValue / progressBar.Maximum, 4);
                    CurrentValue = val;
                }
            }));
        }
    }
}

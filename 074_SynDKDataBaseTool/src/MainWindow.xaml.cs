/*
 * Migrates records from an older database, either an Access .mdb file or SQL Server, into the
 * current system's database, and can also reset that target database to its factory state.
 * btnConnect_Click points DBHandler at the target configured in YKTServiceConfig and gives
 * SynDBHandler the source connection settings taken from the form. btnSynDB_Click then reads the
 * four source tables one after another and creates location groups, devices and personnel (each
 * with an attendance arrangement and a card) through ObjectHanlder. Every step is an asynchronous
 * callback chain in which the next step or item starts only from the previous one's completion
 * callback. The table-info properties, the IsCancel flag and the static TmpValue counter are
 * shared between the click handlers and the Create methods, and all UI updates go through the
 * Dispatcher.
 */
using System;
using System.Data;
using System.Windows;
using Selnetix.YKT.Comm;
using System.IO;
using Selnetix.YKT.DBManager;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Windows.Controls;
using System.Windows.Media;
using Int32 = System.Int32;
using Selnetix.DataBase;
using Selnetix.Comm;
using Selnetix.YKT.Devices;
using Selnetix.Config;
using Selnetix.YKT.Protocol;
using System.Collections.ObjectModel;
using Selnetix.Language;

namespace SynDKDataBaseTool
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Bindable window state. The defaults give the idle form: database name "AccdbFc", a
        /// default server address, user "sa", and the "not connected" text shown with a red brush.
        /// </summary>
        public static readonly DependencyProperty DBPathProperty = DependencyProperty.Register("DBPath", typeof(string), typeof(MainWindow), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty DBNameProperty = DependencyProperty.Register("DBName", typeof(string), typeof(MainWindow), new PropertyMetadata("AccdbFc"));
        public static readonly DependencyProperty ServiceAddressProperty = DependencyProperty.Register("ServiceAddress", typeof(string), typeof(MainWindow), new PropertyMetadata("127.0.0.1"));
        public static readonly DependencyProperty DBUserNameProperty = DependencyProperty.Register("DBUserName", typeof(string), typeof(MainWindow), new PropertyMetadata("sa"));
        public static readonly DependencyProperty StateDescProperty = DependencyProperty.Register("StateDesc", typeof(string), typeof(MainWindow), new PropertyMetadata("未连接"));
        public static readonly DependencyProperty StateBrushProperty = DependencyProperty.Register("StateBrush", typeof(SolidColorBrush), typeof(MainWindow), new PropertyMetadata(Brushes.Red));
        /// <summary>
        /// Starts as null and is only created in MainWindow_Loaded, so AddResult cannot add records
        /// before the window has loaded.
        /// </summary>
        public static readonly DependencyProperty OperatorRecordListProperty = DependencyProperty.Register("OperatorRecordList", typeof(ObservableCollection<OperatorRecord>), typeof(MainWindow), new PropertyMetadata(null));
        /// <summary>
        /// Progress as a fraction from 0 to 1 with four decimals, written by UpdateValue. For
        /// example, 57 of 213 steps gives 0.2676.
        /// </summary>
        public static readonly DependencyProperty CurrentValueProperty = DependencyProperty.Register("CurrentValue", typeof(double), typeof(MainWindow), new PropertyMetadata((double)0));
        /// <summary>
        /// IsStart true and IsStop false is the idle state; btnSynDB_Click swaps both for a run,
        /// and the end of the run or a cancellation seen by UpdateValue swaps them back.
        /// </summary>
        public static readonly DependencyProperty IsStartProperty = DependencyProperty.Register("IsStart", typeof(bool), typeof(MainWindow), new PropertyMetadata(true));
        public static readonly DependencyProperty IsStopProperty = DependencyProperty.Register("IsStop", typeof(bool), typeof(MainWindow), new PropertyMetadata(false));

        /// <summary>
        /// Results read from the source database. btnSynDB_Click replaces them with new instances
        /// on every run, and the Create methods read their lists while building target objects.
        /// </summary>
        public CorporationTableInfo CorporationInfo { get; set; }
        public PerLocationTableInfo PerLoctionInfo { get; set; }
        public PersonnelTableInfo PersonnelInfo { get; set; }
        public DeviceTableInfo DeviceInfo { get; set; }
        public DeviceServer DevServer { get; set; }

        public Organize PerOrganize { get; set; }

        public MainWindow()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
        }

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
        /// Counts progress steps across the whole run, including steps made from background
        /// callbacks. btnSynDB_Click resets it to 0, and only UpdateValue increments it, on the
        /// dispatcher.
        /// </summary>
        private static int TmpValue = 0;
        /// <summary>
        /// Set by btnStop_Click and cleared when a sync starts. The Create loops check it before
        /// each item, and UpdateValue checks it to put the buttons back in their idle state.
        /// </summary>
        public bool IsCancel { get; set; }
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes this setup run once, because Loaded can fire again when the
            // window re-enters the visual tree.
            this.Loaded -= new RoutedEventHandler(MainWindow_Loaded);
            OperatorRecordList = new ObservableCollection<OperatorRecord>();
            //记录面板与按钮显示模式（默认为Access数据库，SqlServer数据库）
            if (radio1.IsChecked == true)
            {
                // Access mode: the file path box and the browse button are used, and the server
                // settings are turned off.
                txtBox1.IsEnabled = true;
                //访问数据库设置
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
                //访问数据库设置
                panel1.IsEnabled = true;
            }
            // radio3 chooses the mode without user name and password, so txtBox4 and the password
            // box are disabled; the other mode (radio4, sent as IsUseUserName) enables them.
            if (radio3.IsChecked == true)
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

            // Language is set before any LanguageManager.GetString call that turns result codes
            // into failure text.
            LanguageManager.InitLanguage(LanguageType.ZH_CN);
            // Comm callbacks that YKTCommunication hands off are invoked at once on the calling
            // thread through DynamicInvoke. Because of this, the Create chains can run off the UI
            // thread, which is why AddResult and UpdateValue go through the Dispatcher. A null
            // method is ignored.
            YKTCommunication.AsyncProcessCommMethod = (method, args) =>
            {
                if (method != null)
                {
                    method.DynamicInvoke(args);
                }
            };
            // Both initialisations run once at load time, before any connect, sync or reset button
            // can be used.
            AccessHelper.Single.InitDataBase(true);
            AddressHelper.Init();
        }

        private void selectedDataBase_Checked(object sender, RoutedEventArgs e)
        {
            // The RadioButton Tag must hold an integer: 1 means Access and 2 means SQL Server. A
            // missing or non-numeric Tag throws here.
            var i = int.Parse((sender as RadioButton).Tag.ToString());
            // Checked can fire while InitializeComponent is still running, before txtBox1 has been
            // assigned; the null check skips that early call and leaves the layout to
            // MainWindow_Loaded.
            if (txtBox1 != null)
            {
                switch (i)
                {
                    case 1:
                        {
                            txtBox1.IsEnabled = true;
                            //访问数据库设置
                            panel1.IsEnabled = true;
                            btnBrowse.IsEnabled = true;
                            txtBox2.IsEnabled = true;
                            txtBox3.IsEnabled = true;
                            txtBox4.IsEnabled = false;
                            break;
                        }
                    case 2:
                        {
                            btnBrowse.IsEnabled = false;
                            txtBox1.IsEnabled = false;
                            //访问数据库设置
                            panel1.IsEnabled = true;
                            txtBox2.IsEnabled = true;
                            txtBox3.IsEnabled = true;
                            break;
                        }
                }
            }
        }

        private void slectedMode_Checked(object sender, RoutedEventArgs e)
        {
            var i = int.Parse((sender as RadioButton).Tag.ToString());
            // Tag 1 selects the mode without user name and password, and Tag 2 the one with them.
            // txtBox2 is tested because it may not be assigned yet during InitializeComponent.
            if (txtBox2 != null)
            {
                switch (i)
                {
                    case 1:
                        {
                            txtBox2.IsEnabled = true;
                            txtBox3.IsEnabled = true;
                            txtBox4.IsEnabled = false;
                            password.IsEnabled = false;
                            break;
                        }
                    case 2:
                        {
                            txtBox2.IsEnabled = true;
                            txtBox3.IsEnabled = true;
                            txtBox4.IsEnabled = true;
                            password.IsEnabled = true;
                            break;
                        }
                }
            }
        }

        private void btnAccess_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            // Only .mdb files are offered, and DBPath changes only when the chosen file exists, so
            // cancelling the dialog keeps the previous path.
            ofd.Filter = "Access数据库|*.mdb";
            ofd.Multiselect = false;
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = ofd.FileName;
                if (File.Exists(path))
                    DBPath = path;
            }
        }

        /// <summary>
        /// Connects both sides. The target database is taken from the service configuration, and
        /// the source database is built from the form fields.
        /// </summary>
        private void btnConnect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The target side: the same DBService and database type from DBHandler are handed
                // to ObjectIDManager and DBServiceHelper, so every later create, reset or ID call
                // uses one connection.
                DBHandler.Single.CurrentDBType = YKTServiceConfig.Single.CurrentDBType;
                ObjectIDManager.Single.DBService = DBHandler.Single.DBService;
                DBServiceHelper.DBService = DBHandler.Single.DBService;
                DBServiceHelper.CurrentDBType = DBHandler.Single.CurrentDBType;

                SynDBHandler.Single.Info = new DBInfo()
                {
                    CurrentDBType = radio1.IsChecked == true ? DataBaseType.Access : DataBaseType.SqlServer,
                    DBName = DBName,
                    DBServiceName = string.Format("{0},1433", ServiceAddress),//因为SQLSERVER默认端口是1433,所以需要手动加上端口
                    Pwd = password.Password,
                    UserName = DBUserName,
                    IsUseUserName = radio4.IsChecked == true ? true : false,
                    DBPath = DBPath
                };
                // IsOpened is read straight after these assignments and drives the expander, the
                // status text and the brush.
                SynDBHandler.Single.CurrentDBType = radio1.IsChecked == true ? DataBaseType.Access : DataBaseType.SqlServer;
                // A successful connection locks the connection settings by disabling expander1. A
                // null DBService throws here and ends up in the catch block, which unlocks them
                // again.
                expander1.IsEnabled = !SynDBHandler.Single.DBService.IsOpened;
                StateDesc = SynDBHandler.Single.DBService.IsOpened ? "已连接" : "连接失败，请检查数据库是否存在或者名称密码是否正确！";
                StateBrush = SynDBHandler.Single.DBService.IsOpened ? Brushes.Lime : Brushes.Red;
            }
            catch (Exception ex)
            {
                expander1.IsEnabled = true;
                StateDesc = "未连接";
                StateBrush = Brushes.Red;
                MessageBox.Show(string.Format("连接数据库失败 原因：{0}", ex.Message));
            }
        }

        /// <summary>
        /// The whole run is one nested callback chain: USE source database, query corporation,
        /// locations, devices and personnel, set the progress maximum, USE the target database
        /// name, then create locations, devices and personnel, and finally restore the buttons. A
        /// step that never calls back stops every step after it.
        /// </summary>
        private void btnSynDB_Click(object sender, RoutedEventArgs e)
        {
            // Only checks that a source service object exists, not that it is open.
            if (SynDBHandler.Single.DBService == null)
            {
                MessageBox.Show("请先连接数据库");
                return;
            }
            if (MessageBox.Show("同步老版软件数据库时请确保新版软件数据库为出厂配置（无记录）,以免造成数据错乱情况，您确定同步数据库吗？", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                IsStart = false;
                IsStop = true;
                IsCancel = false;
                // maxCount is filled only after all four queries have finished, from three record
                // counts; corporation data adds nothing. For example, 10 locations, 3 devices and
                // 200 people give a maximum of 213.
                int maxCount = 0;
                TmpValue = 0;
                // Wraps the USE statement. On SQL Server the statement runs and the callback fires
                // whatever its result; Access has no USE, so the callback runs directly.
                var useAction = new Action<string, Action>((sqlStr, callback) =>
                {
                    if (SynDBHandler.Single.Info.CurrentDBType == DataBaseType.SqlServer)
                    {
                        SynDBHandler.Single.DBService.ExcuteSqlNonQuery(sqlStr, (count, result) =>
                        {
                            callback.Invoke();
                        }, false);
                    }
                    else
                    {
                        callback.Invoke();
                    }
                });
                // Switches the source connection to the entered database before any query runs.
                useAction.Invoke(string.Format("use {0}", DBName), () =>
                {
                    CorporationInfo = new CorporationTableInfo();
                    PerLoctionInfo = new PerLocationTableInfo();
                    DeviceInfo = new DeviceTableInfo();
                    PersonnelInfo = new PersonnelTableInfo();
                    // The queries are nested so that each starts only after the previous one has
                    // finished, and the log text reports success by whether each result list is
                    // non-null.
                    CorporationInfo.Query(() =>
                    {
                        AddResult("正在查询公司信息", CorporationInfo.Info != null ? "成功" : "失败");
                        Log.WriteLog("查询公司信息完成");
                        PerLoctionInfo.Query(() =>
                        {
                            AddResult(string.Format("正在查询人员位置信息：{0}", PerLoctionInfo.RecordCount), PerLoctionInfo.PerLocationList != null ? "成功" : "失败");
                            Log.WriteLog("查询人员信息完成");
                            DeviceInfo.Query(() =>
                            {
                                AddResult(string.Format("正在查询设备信息：{0}", DeviceInfo.RecordCount), DeviceInfo.DevDic != null ? "成功" : "失败");
                                Log.WriteLog("查询设备信息完成");
                                PersonnelInfo.Query(() =>
                                {
                                    AddResult(string.Format("正在查询人员信息：{0}", PersonnelInfo.RecordCount), PersonnelInfo.PersonnelList != null ? "成功" : "失败");
                                    Log.WriteLog("查询人员信息完成");
                                    maxCount += PerLoctionInfo.RecordCount;
                                    maxCount += DeviceInfo.RecordCount;
                                    maxCount += PersonnelInfo.RecordCount;
                                    // progressBar is a UI element and this callback may run on
                                    // another thread. Because BeginInvoke requests at the same
                                    // priority run in order, this maximum is set before any
                                    // UpdateValue posted later in the run.
                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        progressBar.Maximum = maxCount;
                                    }));
                                    // Switches the SynDBHandler connection to the target database
                                    // name before any object is created.
                                    useAction.Invoke(string.Format("use {0}", YKTServiceConfig.Single.DBName), () =>
                                    {
                                        // The order matters: CreatePersonnel looks up the YKTID
                                        // values that CreatePerLocation writes into the location
                                        // list.
                                        CreatePerLocation(() =>
                                        {
                                            CreateDevice(() =>
                                            {
                                                CreatePersonnel(() =>
                                                {
                                                    // Reached only if all three Create chains call their
                                                    // completion callbacks; a cancelled or stalled chain
                                                    // leaves the buttons to UpdateValue's cancel branch.
                                                    Dispatcher.BeginInvoke(new Action(() =>
                                                    {
                                                        IsStart = true;
                                                        IsStop = false;
                                                    }));
                                                });
                                            });
                                        });
                                        
                                    });
                                });
                            });
                        });
                    });
                });
            }
        }

        /// <summary>
        /// Only raises the flag. Calls already in flight still finish, and the loops notice the
        /// flag at their next IsCancel check.
        /// </summary>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            IsCancel = true;
        }

        /// <summary>
        /// Factory reset of the target database: clears the listed tables in one batch, then
        /// rebuilds the base objects step by step.
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Checks the target handler (DBHandler), not the sync source, since this works only on
            // the new database.
            if (DBHandler.Single.DBService == null)
            {
                MessageBox.Show("请先连接数据库");
                return;
            }
            if (MessageBox.Show("请确保数据是否有用及备份，确定恢复新版软件的数据库为出厂状态吗？", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // One batch of DELETE statements with no WHERE clause, so every row in each listed
                // table is removed.
                string str = @"delete from AskForLeaveRecord;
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
                // The batch result is not checked; the USE statement and the rebuild chain run
                // whether or not the deletes succeed.
                DBHandler.Single.DBService.ExcuteSqlNonQuery(str, (count2, exception) =>
                {
                    DBHandler.Single.DBService.ExcuteSqlNonQuery(string.Format("use {0}", YKTServiceConfig.Single.DBName), (count, result) =>
                    {
                        // Each initialisation runs only when the previous one reports success. The
                        // first failure shows its error message and ends the chain, leaving the
                        // steps after it undone.
                        ObjectIDManager.Single.InitObjectID((isOK, errorMsg) =>
                        {
                            if (isOK)
                            {
                                BaseObjectManager.InitInstanceManagers((isOK2, errorMsg2) =>
                                {
                                    if (isOK2)
                                    {
                                        BaseObjectManager.InitServiceObject(null, (isOK3, errorMsg3) =>
                                        {
                                            if (isOK3)
                                            {
                                                BaseObjectManager.InitOrganizeObject(null, (isOK4, errorMsg4) =>
                                                {
                                                    if (isOK4)
                                                    {
                                                        BaseObjectManager.InitSuperAdministrator(null, (isOK5, errorMsg5) =>
                                                        {
                                                            if (isOK5)
                                                            {
                                                                // Runs last, after the object managers, service,
                                                                // organize and administrator objects have been
                                                                // initialised.
                                                                LocationManager.Single.InitLocation();
                                                                MessageBox.Show("恢复出厂完成！");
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
                }, false);
            }
        }

        /// <summary>
        /// Converts each source device into a target device object under the device server, one at
        /// a time: the next entry starts only when nextAction is called from the create callback.
        /// </summary>
        private void CreateDevice(Action resultAction)
        {
            // ToList takes a snapshot of the dictionary pairs so the loop does not iterate the
            // live dictionary.
            CommFunction.AsynForeachList(DeviceInfo.DevDic.ToList(), (keyPair, nextAction) =>
            {
                // Serial-port devices become DK402_SP objects addressed by COM and DID, and the
                // rest become DK402 objects addressed by IP. For serial number "A1" the name is
                // "CU-DK402_SP(A1)".
                if (keyPair.Value.IsSerialPortDev)
                {
                    var devObj = BaseObject.Create(ObjectType.DK402_SP) as DK402_SP;
                    devObj.Name = string.Format("CU-DK402_SP({0})", keyPair.Value.SN);
                    devObj.Model = "CU-DK402_SP";
                    devObj.COM = 1;
                    devObj.SerialNumber = keyPair.Value.SN;
                    devObj.Address = keyPair.Value.DID;
                    // Counts the step before the cancel check, so UpdateValue on the dispatcher is
                    // where a pending cancel puts the buttons back.
                    UpdateValue();
                    // When cancelled, neither CreateObjectV2 nor nextAction runs, so the loop
                    // stops here and its completion action (and everything chained after it) is
                    // never reached.
                    if (IsCancel == false)
                    {
                        // Devices are created under the device server with identity (DeviceServer,
                        // 1, 0) and take their door list from the old record.
                        ObjectHanlder.Single.CreateObjectV2(new IdentityGUID(ObjectType.DeviceServer, 1, 0), devObj, keyPair.Value.DoorList, (resultCode, newObject) =>
                        {
                            AddResult(string.Format("正在创建设备 名称：{0}，地址码：{1}", devObj.Name, devObj.Address), YKTResultCodeHelper.IsOK(resultCode) ? "成功" : "失败 ：" + LanguageManager.GetString(resultCode));
                            nextAction.Invoke();
                        });
                    }
                }
                else
                {
                    var devObj = BaseObject.Create(ObjectType.DK402) as DK402;
                    devObj.Name = string.Format("CU-DK402({0})", keyPair.Value.SN);
                    devObj.Model = "CU-DK402";
                    devObj.IP = keyPair.Value.IPAddr;
                    devObj.SerialNumber = keyPair.Value.SN;
                    UpdateValue();
                    if (IsCancel == false)
                    {
                        ObjectHanlder.Single.CreateObjectV2(new IdentityGUID(ObjectType.DeviceServer, 1, 0), devObj, keyPair.Value.DoorList, (resultCode, newObject) =>
                        {
                            AddResult(string.Format("正在创建设备 名称：{0}，IP：{1}", devObj.Name, devObj.IP), YKTResultCodeHelper.IsOK(resultCode) ? "成功" : "失败 ：" + LanguageManager.GetString(resultCode));
                            nextAction.Invoke();
                        });
                    }
                }
            }, () =>
            {
                AddResult(string.Format("控制器同步完成！"), "成功", Brushes.Lime);
                resultAction.Invoke();
            });
        }
        /// <summary>
        /// Renames the organize object (1, 0) after the source corporation, then creates one Group
        /// under it for each top-level source location and recurses into children. If that object
        /// is not found, a message is shown and resultAction is never called, so the sync goes no
        /// further.
        /// </summary>
        private void CreatePerLocation(Action resultAction)
        {
            //更新当前机构的信息
            ObjectHanlder.Single.GetObject(new IdentityGUID(ObjectType.Organize, 1, 0), (resultCode, serviceObj) =>
            {
                //把服务器属性保存到服务对象中
                if (serviceObj != null)
                {
                    // The name changes only when corporation data was read; otherwise ModifyObject
                    // saves the object with its current name.
                    if (CorporationInfo.Info != null)
                        serviceObj.Name = CorporationInfo.Info.CorName.Trim();
                    // The location loop starts in the ModifyObject callback whatever the modify
                    // result was.
                    ObjectHanlder.Single.ModifyObject(serviceObj, (resultCode2, newObject, oldObject) =>
                    {
                        AddResult("正在同步公司信息", YKTResultCodeHelper.IsOK(resultCode2) ? "成功" : "失败：" + LanguageManager.GetString(resultCode2));
                        //服务器更新成功，更新本地缓冲区（在底层做统一处理）
                        var organize = serviceObj as Organize;
                        // Top-level locations are created one at a time, and each one's whole
                        // subtree is finished before the next sibling starts.
                        CommFunction.AsynForeachList(PerLoctionInfo.PerLocationList, (item, nextAction) =>
                        {
                            UpdateValue();
                            if (IsCancel == false)
                            {
                                var container = BaseObject.Create(ObjectType.Group);
                                container.Name = item.Name;
                                container.Parent = organize.Identity;
                                ObjectHanlder.Single.CreateObject(organize.Identity, container, (resultCode3, newObject2) =>
                                {
                                    AddResult(string.Format("正在创建人员位置信息 名称：{0}", item.Name), YKTResultCodeHelper.IsOK(resultCode3) ? "成功" : "失败：" + LanguageManager.GetString(resultCode3));      
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        // The new object ID is stored on the source record;
                                        // CreatePersonnel uses it later to pick the parent group
                                        // for people in this department.
                                        item.YKTID = newObject2.ID;
                                        CreatePerLocation(newObject2 as Container, item, () =>
                                        {
                                            nextAction.Invoke();
                                        });                                                                               
                                    }
                                    else
                                    {
                                        AddResult(string.Format("创建人员位置信息失败 名称：{0}", item.Name), "失败");
                                        nextAction.Invoke();
                                    } 
                                });
                            }
                        }, () =>
                        {
                            AddResult(string.Format("人员位置同步完成！"), "成功", Brushes.Lime);
                            resultAction.Invoke();
                        });
                    });
                }
                else
                {
                    // Shown from the GetObject callback, which may not be on the UI thread.
                    MessageBox.Show("未找到设备服务对象");
                }
            });
        }
        /// <summary>
        /// Depth-first creation of a location's children under parentObj. A child that fails to be
        /// created keeps no YKTID and its subtree is skipped. An empty child list calls
        /// resultAction straight away.
        /// </summary>
        private void CreatePerLocation(Container parentObj, PerLocationInfo container, Action resultAction)
        {
            if (container.Childs.Count > 0)
            {
                CommFunction.AsynForeachList(container.Childs.ToList(), (item, nextAction) =>
                {
                    var obj = BaseObject.Create(ObjectType.Group);
                    obj.Name = item.Name;
                    obj.Parent = parentObj.Identity;
                    UpdateValue();
                    if (IsCancel == false)
                    {
                        // Each child is created under the identity of the group just created for
                        // its parent, which mirrors the source tree.
                        ObjectHanlder.Single.CreateObject(parentObj.Identity, obj, (resultCode, newObject) =>
                        {
                            AddResult(string.Format("正在创建人员位置信息 名称：{0}", obj.Name), YKTResultCodeHelper.IsOK(resultCode) ? "成功" : "失败：" + LanguageManager.GetString(resultCode));
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                item.YKTID = newObject.ID;
                                
                                // Leaf nodes continue directly; nodes with children finish their
                                // subtree before nextAction moves to the next sibling.
                                if (item.Childs.Count > 0)
                                {
                                    CreatePerLocation(newObject as Container, item, () =>
                                    {
                                        nextAction.Invoke();
                                    });
                                }
                                else
                                {
                                    nextAction.Invoke();
                                }
                            }
                            else
                            {
                                nextAction.Invoke();
                            } 
                        });
                    }
                }, () =>
                {
                    resultAction.Invoke();
                });
            }
            else
            {
                resultAction.Invoke();
            }
        }
        /// <summary>
        /// Creates each source person under the group for their department, then adds an attendance
        /// arrangement and a card, one person at a time. A person whose department is not found, or
        /// whose field conversion throws, is logged as failed and skipped.
        /// </summary>
        private void CreatePersonnel(Action resultAction)
        {
            CommFunction.AsynForeachList(PersonnelInfo.PersonnelList, (item, nextAction) =>
            {
                try
                {
                    int nativePlace = 0;
                    NationType nation = NationType.None;
                    // Fields are copied from the source record before the cancel check, so a
                    // conversion error reaches the catch block even during cancellation.
                    var personnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                    personnel.Name = item.Name;
                    // The nation text is trimmed and turned into a NationType; an unknown or blank
                    // value falls back to Key1.
                    if (string.IsNullOrWhiteSpace(item.Nation) == false && string.IsNullOrWhiteSpace(item.Nation.Trim()) == false)
                    {
                        var v1 = Selnetix.YKT.Windows.CommHelper.GetEnumType<NationType>(item.Nation.Trim());
                        if (v1 != null)
                        {
                            nation = (NationType)v1;
                        }
                    }
                    personnel.Nation = nation == NationType.None ? NationType.Key1 : nation;
                    if (LocationManager.Single.LocationDic != null && string.IsNullOrWhiteSpace(item.Country) == false && string.IsNullOrWhiteSpace(item.Country.Trim()) == false)
                    {
                        foreach (var locationPair in LocationManager.Single.LocationDic)
                        {
                            if (locationPair.Value.Name == item.Country.Trim())
                            {
                                var parentId = locationPair.Key;
                                break;
                            }
                        }
                    }
                    //默认中国
                    personnel.Nationality = 8;
                    personnel.NativePlace = nativePlace == 0 ? 215 : nativePlace;
                    personnel.Birthday = item.Birthday;
                    personnel.CredentialsType = CredentialsType.IDCard;
                    // Only the exact text "女" (female) gives Woman; any other value, including
                    // null, gives Man.
                    personnel.Sex = item.Sex == "女" ? SexType.Woman : SexType.Man;
                    personnel.Password = item.Password;
                    // An empty array rather than null is given as the portrait.
                    personnel.HeadPortraitBuff = new byte[0];
                    personnel.PCode = item.PCode;
                    if (IsCancel == false)
                    {
                        //把Map转换为id对应的对象
                        bool found = false;
                        // Recursive search of the location tree for the node whose source ID
                        // equals the person's DepartmentID. The person is created under the group
                        // with that node's YKTID, which CreatePerLocation filled in.
                        Action<List<PerLocationInfo>, Action> findChild = null;
                        findChild = (childs, callBack) =>
                        {
                            // callBack runs once for each matching node. If no node matches at any
                            // depth, callBack is never called and the caller moves on instead.
                            foreach (var child in childs)
                            {
                                // Sub-lists are searched only below non-matching nodes, so a
                                // match's own children are not searched.
                                if (child.ID == item.DepartmentID)
                                {
                                    found = true;
                                    if (child != null)
                                    {

                                        // If the matching location failed to be created, its YKTID
                                        // was never set, and the group identity is built from
                                        // whatever value the record holds.
                                        ObjectHanlder.Single.CreateObject(new IdentityGUID(ObjectType.Group, child.YKTID, 0), personnel, (resultCode, newObject) =>
                                        {
                                            AddResult(string.Format("正在创建人员 名称：{0}", personnel.Name), YKTResultCodeHelper.IsOK(resultCode) ? "成功" : "失败：" + LanguageManager.GetString(resultCode));

                                            // A person that failed to be created gets no
                                            // attendance record and no card.
                                            if (!YKTResultCodeHelper.IsOK(resultCode))
                                            {
                                                callBack();
                                                return;
                                            }
                                            // The new person ID is stored on the source record and
                                            // used as the attendance and card owner.
                                            item.YKTID = newObject.ID;
                                            var atte = new AttendanceArrange();
                                            atte.PersonnelID = newObject.ID;
                                            // The arrangement is written before the card, and the
                                            // card step starts only from this callback.
                                            CreateAttendanceArrange(new List<AttendanceArrange>() { atte }, () =>
                                            {
                                                //创建卡片
                                                if (YKTResultCodeHelper.IsOK(resultCode))
                                                {
                                                    // The card takes its name and number from the source
                                                    // card number and is created under the card manager
                                                    // (1, 0), tied to the new person.
                                                    var card = BaseObject.Create(ObjectType.Card) as Card;
                                                    card.Name = item.CardNo;
                                                    card.CardNo = item.CardNo;
                                                    card.CardType = 1;
                                                    card.CardState = 2;
                                                    card.Remark = string.Empty;
                                                    card.PersonnelID = newObject.ID;
                                                    UpdateValue();
                                                    // When cancelled here, callBack is not called, so
                                                    // nextAction never runs and the personnel loop
                                                    // stops.
                                                    if (IsCancel == false)
                                                    {
                                                        ObjectHanlder.Single.CreateObject(new IdentityGUID(ObjectType.CardManager, 1, 0), card, (resultCode2, newObject2) =>
                                                        {
                                                            AddResult(string.Format("正在创建卡片 名称：{0}", card.Name), YKTResultCodeHelper.IsOK(resultCode2) ? "成功" : "失败：" + LanguageManager.GetString(resultCode2));

                                                            callBack();
                                                        });
                                                    }
                                                }
                                                else
                                                {
                                                    callBack();
                                                }
                                            });
                                        });
                                    }
                                    else
                                    {
                                        AddResult(string.Format("正在创建人员失败 名称：{0}，原因：{1}", personnel.Name, "未找到父位置节点 ID:" + item.DepartmentID), "失败");
                                        callBack();
                                    }
                                }
                                else
                                {
                                    findChild(child.Childs, callBack);
                                }
                            }
                        };
                        // nextAction is passed as the callback, so the loop advances once a
                        // matching person's create, attendance and card steps have finished.
                        findChild(PerLoctionInfo.PerLocationList, () =>
                        {
                            nextAction.Invoke();
                        });
                        // found is set while findChild walks the tree, which happens before any
                        // asynchronous callback, so by this line it already tells whether any node
                        // matched. With no match, this branch moves the loop on instead.
                        if (!found)
                        {
                            AddResult(string.Format("正在创建人员失败 名称：{0}，原因：{1}", personnel.Name, "未找到父位置节点 ID:" + item.DepartmentID), "失败");
                            nextAction.Invoke();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged and the loop carries on, so one bad source record does
                    // not stop the rest.
                    AddResult(string.Format("正在创建人员失败 名称：{0}，原因：{1}", item.Name, ex.Message), "失败");
                    nextAction.Invoke();
                }
            }, () =>
            {
                AddResult(string.Format("人员同步完成！"), "成功", Brushes.Lime);
                resultAction.Invoke();
            });        
        }
        /// <summary>
        /// For each arrangement, reads the one stored for its PersonnelID: none means Insert, an
        /// existing one means Update, and a failed read skips the item. Insert and Update results
        /// are not checked. A null list finishes at once.
        /// </summary>
        private void CreateAttendanceArrange(List<AttendanceArrange> attendanceArrangeList, Action resultAction)
        {
            if (attendanceArrangeList != null)
            {
                attendanceArrangeList.AsynForeachList((item, nextAction) =>
                {
                    AttendanceArrange.GetAttendanceArrange(item.PersonnelID, (result, attendanceArrange) =>
                    {
                        if (result)
                        {
                            if (attendanceArrange == null)
                            {
                                //未找到当前考勤信息，新增一条
                                item.Insert((resultInset, errorStr) =>
                                {
                                    nextAction.Invoke();
                                });
                            }
                            else
                            {
                                item.Update((resultInset, errorStr) =>
                                {
                                    nextAction.Invoke();
                                });
                            }
                        }
                        else
                        {
                            nextAction.Invoke();
                        }
                    });
                }, () =>
                {
                    resultAction.Invoke();
                });
            }
            else
            {
                resultAction.Invoke();
            }
        }
        #region helper method
        /// <summary>
        /// Adds a log row on the UI thread and scrolls to it. The list is capped: the 1001st call
        /// clears it, adds a "record reached 1000, clear screen" marker, then adds the new row, so
        /// two rows remain.
        /// </summary>
        private void AddResult(string descript, string result, SolidColorBrush foreground = null)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (OperatorRecordList.Count >= 1000)
                {
                    OperatorRecordList.Clear();
                    var record = OperatorRecord.Create("记录达到1000，清除屏幕", "清屏", Brushes.Blue);
                    OperatorRecordList.Add(record);
                }
                var operaRecord = OperatorRecord.Create(descript, result, foreground);
                OperatorRecordList.Add(operaRecord);
                baseDataGrid.ScrollIntoView(operaRecord);
            }));
        }
        /// <summary>
        /// Advances progress by one step on the dispatcher. If a cancel is pending, it restores the
        /// idle button state and leaves the counter as it is.
        /// </summary>
        private void UpdateValue()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (IsCancel)
                {
                    IsStart = true;
                    IsStop = false;
                    return;
                }
                // TmpValue is only touched inside dispatcher callbacks, so increments never
                // overlap even when UpdateValue is called from background threads.
                progressBar.Value = (TmpValue += 1);
                // Fraction of the maximum set at the start of the sync, rounded to four decimals;
                // 213 of 213 gives 1.
                var newValue = Math.Round(TmpValue / progressBar.Maximum, 4);
                CurrentValue = newValue;
            }));
        }
        #endregion

    }
}

/*
 * Dialog that lists every BHCommDevice known to DeviceServerManager, lets the user tick rows, and
 * sends each ticked device either the selected validity entry or a fixed removal value. Loading
 * waits for DeviceTree: if the tree has not finished, the lists are built only when its EndLoading
 * event arrives. Both buttons walk the ticked rows with CommFunction.AsynForeachList, one device
 * at a time. A device's callback writes its ResultCode into the row and then moves the walk on to
 * the next device, and a message is shown once all devices are done. Rows are matched to handlers
 * through BLDevDic, which Init keeps in step with DeviceInfoList.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Selnetix.CustomControl;
using Selnetix.YKT.Handler;
using System.Collections.Generic;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Linq;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.Language;

namespace Selnetix.YKT.Service
{
    public partial class DevValidityDialog : BasePopupWindow
    {
        #region 字段

        /// <summary>
        /// Maps each DeviceServerManager key to its handler, but only for devices that are
        /// BHCommDevice instances. Init rebuilds it, and the buttons look rows up in it by their
        /// IP.
        /// </summary>
        public Dictionary<string, BaseDeviceServerHandler> BLDevDic { get; set; }
        /// <summary>
        /// The header check box, captured by CheckBox_Loaded1. chk_Dev_Checked2 dereferences it, so
        /// it must have loaded before any row is ticked.
        /// </summary>
        private CheckBox DevChkBox = null;
        #endregion 字段

        #region 构造函数
        public DevValidityDialog()
        {
            this.InitializeComponent();
            this.Loaded += DevValidityDialog_Loaded;

            // The options are key 0, keys 1 to 30 (each shown as the number followed by a
            // localized suffix), then 90, 180 and 365. Every key fits in the ushort that
            // btnSetting_Click sends.
            DevValidityList = new ObservableCollection<KeyValuePair<int, string>>();
            DevValidityList.Add(new KeyValuePair<int, string>(0, LanguageManager.GetString(CommKey.Comm_Key3279)));
            for (int i = 1; i <= 30; i++)
            {
                DevValidityList.Add(new KeyValuePair<int, string>(i, string.Format("{0}{1}", i, LanguageManager.GetString(CommKey.Comm_Key3256))));
            }
            DevValidityList.Add(new KeyValuePair<int, string>(90, LanguageManager.GetString(CommKey.Comm_Key3280)));
            DevValidityList.Add(new KeyValuePair<int, string>(180, LanguageManager.GetString(CommKey.Comm_Key3281)));
            DevValidityList.Add(new KeyValuePair<int, string>(365, LanguageManager.GetString(CommKey.Comm_Key3282)));
        }
        private void DevValidityDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler unhooks itself, so the setup below runs only on the first Loaded.
            this.Loaded -= DevValidityDialog_Loaded;
            // The handler is hooked before IsFinished is checked, so a tree that finishes after
            // the check still triggers Init. Any later EndLoading also rebuilds the lists.
            DeviceTree.Single.EndLoading += Single_EndLoading;
            if(!DeviceTree.Single.IsFinished)
            {
                // With the tree still loading, the lists stay unset until Single_EndLoading calls
                // Init.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1941));
                return;
            }
            Init();
        }
        void Single_EndLoading(object sedner, EventArgs e)
        {
            // Init sets dependency properties, which only the dispatcher thread may touch, so the
            // event's thread hands the work to the UI thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Init();
                }));
        }

        private void Init()
        {
            // New collections replace the old ones rather than being cleared, so a rebuild drops
            // all ticks and results.
            BLDevDic = new Dictionary<string, BaseDeviceServerHandler>();
            DeviceInfoList = new ObservableCollection<DeviceRecord>();
            foreach (var item in DeviceServerManager.Single.DeviceServerManagerDic)
            {
                // Only devices whose DeviceType derives from BHCommDevice are considered; the
                // ContainsKey check keeps Add from throwing on a repeated key.
                if (BaseObject.IsSubclassOf(item.Value.DeviceType, ObjectType.BHCommDevice) && !BLDevDic.ContainsKey(item.Key))
                {
                    // The type tag alone is not enough: the device object must also exist and
                    // actually be a BHCommDevice, because DeviceRecord reads its fields.
                    if (item.Value.Device != null && item.Value.Device is BHCommDevice)
                    {
                        BLDevDic.Add(item.Key, item.Value);
                        DeviceInfoList.Add(new DeviceRecord(item.Value.Device as BHCommDevice));
                    }
                }
            }
        }
        #endregion 构造函数

        #region 属性

        public static readonly DependencyProperty DeviceInfoListProperty = DependencyProperty.Register(
            "DeviceInfoList",
            typeof(ObservableCollection<DeviceRecord>),
            typeof(DevValidityDialog));
        public ObservableCollection<DeviceRecord> DeviceInfoList
        {
            get { return (ObservableCollection<DeviceRecord>)GetValue(DeviceInfoListProperty); }
            set { SetValue(DeviceInfoListProperty, value); }
        }


        public static readonly DependencyProperty DevValidityListProperty = DependencyProperty.Register(
            "DevValidityList",
            typeof(ObservableCollection<KeyValuePair<int, string>>),
            typeof(DevValidityDialog));
        public ObservableCollection<KeyValuePair<int, string>> DevValidityList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(DevValidityListProperty); }
            set { SetValue(DevValidityListProperty, value); }
        }


        public static readonly DependencyProperty SelectDevValidityProperty = DependencyProperty.Register(
            "SelectDevValidity",
            typeof(int),
            typeof(DevValidityDialog), new PropertyMetadata(30));
        public int SelectDevValidity
        {
            get { return (int)GetValue(SelectDevValidityProperty); }
            set { SetValue(SelectDevValidityProperty, value); }
        }
        #endregion 属性

        #region 方法

        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            DevChkBox = sender as CheckBox;
        }


        /// <summary>
        /// Ticking the header ticks every row; the ToList copy is iterated while each record is
        /// changed.
        /// </summary>
        private void chk_Dev_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            DeviceInfoList.ToList().ForEach(c => { c.IsChecked = true; });
        }

        private void chk_Dev_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            DeviceInfoList.ToList().ForEach(c => { c.IsChecked = false; });
        }

        /// <summary>
        /// Keeps the header in step with the rows: all ticked sets it, none ticked clears it, and a
        /// partial selection leaves it as it was. For example, with 3 rows and 2 ticked, the header
        /// does not change.
        /// </summary>
        private void chk_Dev_Checked2(object sender, System.Windows.RoutedEventArgs e)
        {
            int checkedCount = DeviceInfoList.ToList().Count(c => c.IsChecked);
            var list = DeviceInfoList;
            if (checkedCount == list.Count)
            {
                DevChkBox.IsChecked = true;
            }
            else if (checkedCount == 0)
            {
                DevChkBox.IsChecked = false;
            }
        }

        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            var checkCount = DeviceInfoList.ToList().Count(c => c.IsChecked);
            if (checkCount > 0)
            {
                List<DeviceRecord> waitList = DeviceInfoList.ToList().FindAll(c => c.IsChecked);
                // Results from an earlier run are cleared on every row, including unticked ones,
                // before the new requests start.
                DeviceInfoList.ToList().ForEach(c => c.Result = string.Empty);
                // The next device is handled only after nextAction runs, which happens in the
                // response callback or straight away when no handler matches. The second lambda
                // runs once the whole list is done.
                CommFunction.AsynForeachList(waitList, (dev, nextAction) =>
                {
                    // The row now being processed is scrolled into view, so progress is visible in
                    // long lists.
                    this.devGrid.ScrollIntoView(dev);
                    // A row whose IP is not a BLDevDic key is skipped and keeps an empty Result.
                    if (BLDevDic.ContainsKey(dev.IP))
                    {
                        BH804ServerHandler deviceServerHandler = BLDevDic[dev.IP] as BH804ServerHandler;
                        // The selected key, from 0 to 365, is sent as a ushort, and 3000 is passed
                        // with each request. The ResultCode setter turns the code into the row's
                        // Result text.
                        deviceServerHandler.Msg0xBL8040FFHandler((ushort)SelectDevValidity, resultCode =>
                        {
                            dev.ResultCode = resultCode;
                            nextAction.Invoke();
                        }, 3000);
                    }
                    else
                    {
                        nextAction.Invoke();
                    }
                }, () =>
                {
                    // The completion callback may run off the UI thread, so the message box is
                    // queued on the dispatcher.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1942));
                    }));
                });

            }
            else
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1943));
                    }));
            }
        }

        /// <summary>
        /// Follows the same per-device walk as btnSetting_Click. It does not clear earlier Result
        /// text first, and it shows its own message when nothing is ticked.
        /// </summary>
        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            var checkCount = DeviceInfoList.ToList().Count(c => c.IsChecked);
            if (checkCount > 0)
            {
                List<DeviceRecord> waitList = DeviceInfoList.ToList().FindAll(c => c.IsChecked);

                CommFunction.AsynForeachList(waitList, (dev, nextAction) =>
                {
                    if (BLDevDic.ContainsKey(dev.IP))
                    {
                        BH804ServerHandler deviceServerHandler = BLDevDic[dev.IP] as BH804ServerHandler;
                        // Sends the fixed value 65535, the largest ushort, in place of the
                        // selected list entry.
                        deviceServerHandler.Msg0xBL8040FFHandler((ushort)65535, resultCode =>
                        {
                            dev.ResultCode = resultCode;
                            nextAction.Invoke();
                        }, 3000);
                    }
                    else
                    {
                        nextAction.Invoke();
                    }
                }, () =>
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1942));
                    }));
                });
            }
            else
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1944));
                }));
            }
        }
        #endregion 方法

    }
    /// <summary>
    /// One bindable grid row. The device fields are copied once at construction, so later changes
    /// on the BHCommDevice are not reflected here.
    /// </summary>
    public class DeviceRecord : BaseNotifyPropertyChanged
    {
        public DeviceRecord(BHCommDevice dev)
        {
            this.MAC = dev.MAC;
            this.Name = dev.Name;
            this.IP = dev.IP;
            this.SerialNumber = dev.SerialNumber;
            this.Model = dev.Model;
        }
        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }
        private string m_MAC;
        public string MAC
        {
            get { return m_MAC; }
            set { m_MAC = value; OnPropertyChanged("MAC"); }
        }
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; OnPropertyChanged("Name"); }
        }
        private string m_IP;
        public string IP
        {
            get { return m_IP; }
            set { m_IP = value; OnPropertyChanged("IP"); }
        }
        private string m_SerialNumber;
        public string SerialNumber
        {
            get { return m_SerialNumber; }
            set { m_SerialNumber = value; OnPropertyChanged("SerialNumber"); }
        }
        private string m_Model;
        public string Model
        {
            get { return m_Model; }
            set { m_Model = value; OnPropertyChanged("Model"); }
        }

        private YKTResultCode m_ResultCode;
        public YKTResultCode ResultCode
        {
            get { return m_ResultCode; }
            // Setting a code also raises Color, because Color is computed from ResultCode and has
            // no setter. It then rewrites Result: the OK text for a passing code, or the failure
            // format filled with the code's localized name.
            set 
            { 
                m_ResultCode = value;
                OnPropertyChanged("ResultCode");
                OnPropertyChanged("Color");
                if (YKTResultCodeHelper.IsOK(m_ResultCode))
                {
                    Result = LanguageManager.GetString(CommKey.Comm_Key1889);
                }
                else
                {
                    Result = string.Format(LanguageManager.GetString(CommKey.Comm_Key1892), LanguageManager.GetString(m_ResultCode));
                }
            }
        }

        /// <summary>
        /// Starts empty, so a row shows no result until a response arrives or btnSetting_Click
        /// clears it again.
        /// </summary>
        private string m_Result = string.Empty;
        public string Result
        {
            get { return m_Result; }
            set { m_Result = value; OnPropertyChanged("Result"); }
        }

        /// <summary>
        /// Computed on each read: Lime when YKTResultCodeHelper.IsOK passes for the current code,
        /// Red otherwise.
        /// </summary>
        public System.Windows.Media.SolidColorBrush Color
        {
            get
            {
                if (!YKTResultCodeHelper.IsOK(this.ResultCode))
                {
                    return System.Windows.Media.Brushes.Red;
                }
                else
                {
                    return System.Windows.Media.Brushes.Lime;
                }
            }
        }
    }
}

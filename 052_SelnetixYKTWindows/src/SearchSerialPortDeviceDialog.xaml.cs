/*
 * Lets the user choose a device model and a COM port, scan that port for devices, tick the ones
 * found, and add them under the node that has focus in the device tree. The constructor fills the
 * model list from the device configuration and the port list with COM1 to COM9. btnSearch_Click
 * starts a scan through YKTCmdHelper.Cmd0x001E. Its callback reports progress and fills DevList,
 * and the handler also records the scanned port in searchedSerialPortNum. btnOK_Click later reads
 * DevList and that port to build a device object for each ticked record and sends them through
 * Cmd0x0003 one after another. Three checkbox handlers keep the header checkbox and the row
 * checkboxes in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Mellatro.Protocol;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// SearchSerialPortDeviceDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SearchSerialPortDeviceDialog : BasePopupWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SearchSerialPortDeviceDialog()
        {
            this.InitializeComponent();

            DevList = new ObservableCollection<SerialPortDeviceRecord>();
            DeviceModelList = new ObservableCollection<KeyValuePair<int, string>>(); 
            SerialPortNumList = new ObservableCollection<KeyValuePair<int, string>>();

            // Only configured types that are subclasses of DK402_SP are offered. Each entry pairs
            // the numeric TypeID, which is the value used, with the configuration key, which is
            // the text shown.
            foreach (KeyValuePair<String, DeviceStruct> deviceStruct in DeviceConfig.Single.DeviceInfoDic)
            {
                if (BaseObject.IsSubclassOf((ObjectType)deviceStruct.Value.TypeID, ObjectType.DK402_SP))
                {
                    DeviceModelList.Add(new KeyValuePair<int, string>(deviceStruct.Value.TypeID, deviceStruct.Key));
                }

            }
            // With i running from 1 to 9, the list holds COM1 through COM9, and each key is the
            // port number itself.
            for (Int32 i = 1; i < 10; i++)
            {
                SerialPortNumList.Add(new KeyValuePair<int, string>(i, string.Format("COM{0}", i)));
            }

            // If no model qualifies, SelectedDeviceModel stays at its default of 0, and
            // btnSearch_Click then refuses to search.
            if (DeviceModelList.Count > 0)
                SelectedDeviceModel = DeviceModelList[0].Key;
            if (SerialPortNumList.Count > 0)
                SelectedSerialPortNum = SerialPortNumList[0].Key;
        }

        public DKSerialPortCommunicator Comm { get; set; }

        /// <summary>
        /// Set when a search starts and read when devices are added. Added devices get the port
        /// their results came from, even if the port selection changes after the search.
        /// </summary>
        private int searchedSerialPortNum;

        /// <summary>
        /// The header checkbox, captured by CheckBox_Loaded1. It stays null until that Loaded event
        /// fires.
        /// </summary>
        public CheckBox DevChkBox { get; private set; }

        public ObservableCollection<SerialPortDeviceRecord> DevList
        {
            get { return (ObservableCollection<SerialPortDeviceRecord>)GetValue(DevListProperty); }
            set { SetValue(DevListProperty, value); }
        }
        public static readonly DependencyProperty DevListProperty =
           DependencyProperty.Register("DevList", typeof(ObservableCollection<SerialPortDeviceRecord>), typeof(SearchSerialPortDeviceDialog), new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<int, string>> DeviceModelList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(DeviceModelListProperty); }
            set { SetValue(DeviceModelListProperty, value); }
        }
        public static readonly DependencyProperty DeviceModelListProperty =
           DependencyProperty.Register("DeviceModelList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(SearchSerialPortDeviceDialog), new PropertyMetadata(null));

        public int SelectedDeviceModel
        {
            get { return (int)GetValue(SelectedDeviceModelProperty); }
            set { SetValue(SelectedDeviceModelProperty, value); }
        }
        public static readonly DependencyProperty SelectedDeviceModelProperty =
           DependencyProperty.Register("SelectedDeviceModel", typeof(int), typeof(SearchSerialPortDeviceDialog), new PropertyMetadata(0));

        public ObservableCollection<KeyValuePair<int, string>> SerialPortNumList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(SerialPortNumListProperty); }
            set { SetValue(SerialPortNumListProperty, value); }
        }
        public static readonly DependencyProperty SerialPortNumListProperty =
           DependencyProperty.Register("SerialPortNumList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(SearchSerialPortDeviceDialog), new PropertyMetadata(null));

        public int SelectedSerialPortNum
        {
            get { return (int)GetValue(SelectedSerialPortNumProperty); }
            set { SetValue(SelectedSerialPortNumProperty, value); }
        }
        public static readonly DependencyProperty SelectedSerialPortNumProperty =
           DependencyProperty.Register("SelectedSerialPortNum", typeof(int), typeof(SearchSerialPortDeviceDialog), new PropertyMetadata(0));

        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }
        public static readonly DependencyProperty IsInProcessOfLoadingProperty =
            DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(SearchSerialPortDeviceDialog), new PropertyMetadata(false));

        /// <summary>
        /// Progress of the running scan, taken from the index in each Cmd0x001E callback.
        /// </summary>
        public double CurrentIndex
        {
            get { return (double)GetValue(CurrentIndexProperty); }
            set { SetValue(CurrentIndexProperty, value); }
        }
        public static readonly DependencyProperty CurrentIndexProperty =
           DependencyProperty.Register("CurrentIndex", typeof(double), typeof(SearchSerialPortDeviceDialog), new PropertyMetadata((double)0));


        /// <summary>
        /// 应用按钮点击触发
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // If the tree or its focus node is missing, the click does nothing and shows no
            // message.
            if (DeviceTreeHelper.Single.TreeView != null)
            {
                if (DeviceTreeHelper.Single.TreeView.FocusNode != null)
                {
                    BaseViewNode baseViewNode = DeviceTreeHelper.Single.TreeView.FocusNode;
                    if (baseViewNode != null)
                    {
                        if (DevList.Count > 0)
                        {
                            // Only ticked records are added. An empty list and a list with nothing
                            // ticked each get their own message.
                            List<SerialPortDeviceRecord> filterList = DevList.ToList().FindAll(c => c.IsChecked);
                            if (filterList.Count > 0)
                            {
                                string message = string.Format(LanguageManager.GetString(CommKey.Comm_Key1228), baseViewNode.NodeName);
                                MessageBoxButtons messageBoxButton = MessageBoxButtons.YesNO;

                                // The confirmation prompt names the target node. Nothing is sent
                                // unless the answer is Yes.
                                Action<DialogResultEx> action = (dialogResult) =>
                                {
                                    if (dialogResult == DialogResultEx.Yes)
                                    {
                                        // Each ticked record is handled in turn, and work moves on
                                        // to the next one only when nextAction is called. The
                                        // second delegate shows the completion message.
                                        filterList.AsynForeachList((dev, nextAction) =>
                                        {
                                            Boolean exsit = false;
                                            // These are existing nodes of the same type under the
                                            // service node, used for the duplicate check.
                                            List<BaseViewNode> list = DeviceTreeHelper.Single.GetSpecifyTypeNodes(DeviceTreeHelper.Single.ServiceNode, dev.TypeID);
                                            MJSerialPortDevice device = BaseObject.Create(dev.TypeID) as MJSerialPortDevice;
                                            // The name combines model and address. For example,
                                            // model "X" at address 3 gives "X(3)".
                                            device.Name = string.Format("{0}({1})", dev.Model, dev.Address);
                                            device.MAC = dev.MAC;
                                            device.SerialNumber = dev.SerialNumber;
                                            device.Model = dev.Model;
                                            // The port is the one the last search ran on.
                                            device.COM = this.searchedSerialPortNum;
                                            device.Address = dev.Address;
                                            if (list != null)
                                            {
                                                // A record counts as already present when a node of
                                                // its type has the same Address on the same scanned
                                                // COM port. Such a record is skipped without sending
                                                // a command.
                                                exsit = list.Count(c => (c.ObjectInfo as MJSerialPortDevice).Address == dev.Address && (c.ObjectInfo as MJSerialPortDevice).COM == this.searchedSerialPortNum) > 0;
                                            }
                                            if (!exsit)
                                            {
                                                // The new device is sent under the focused node's
                                                // Identity. On success the next record is processed.
                                                // On failure the error is shown and nextAction is
                                                // not called.
                                                YKTCmdHelper.Cmd0x0003((messageBag) =>
                                                {
                                                    if (messageBag.Head.IsSucceeded)
                                                    {
                                                        nextAction();
                                                    }
                                                    else
                                                    {
                                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1109), LanguageManager.GetString(messageBag.Head.ResultCode)));
                                                    }
                                                }, device, baseViewNode.Identity);
                                            }
                                            else
                                            {
                                                nextAction();
                                            }
                                        }, () => 
                                        {
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1229));
                                        });
                                    }
                                };
                                MessageBoxEx.ShowDialog(message, messageBoxButton, action);
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1230));
                            }
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1231));
                        }
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1232));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 取消按钮点击触发
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Both a model and a port must be chosen. Each list's keys start at 1 or above, so 0
            // means nothing is selected.
            if (this.SelectedDeviceModel > 0 && this.SelectedSerialPortNum > 0)
            {
                this.IsInProcessOfLoading = true;
                // The port is recorded now, so later adds use the scanned port rather than the
                // current selection.
                this.searchedSerialPortNum = this.SelectedSerialPortNum;

                DeviceTreeHelper.Single.GetSpecifyTypeNodes(DeviceTreeHelper.Single.ServiceNode, (ObjectType)this.SelectedDeviceModel);
                // Assigning a new collection clears earlier results from the bound list before the
                // new scan reports.
                DevList = new ObservableCollection<SerialPortDeviceRecord>();
                // The callback can run many times during one scan, once per progress report, until
                // the finished flag arrives or an error ends the scan.
                YKTCmdHelper.Cmd0x001E((resultCode, rndMSg) =>
                {
                    Log.WriteLog(string.Format("搜索串口设备状态：{0}", LanguageManager.GetString(resultCode)));
                    if (resultCode.IsOK())
                    {
                        // A report must carry at least three items: the finished flag, the
                        // progress index and the device info. Shorter reports are ignored, and the
                        // loading state stays on.
                        if (rndMSg.MessageData.Count > 2)
                        {
                            Boolean isFinish = (Boolean)rndMSg.MessageData[0];
                            Int32 index = (Int32)rndMSg.MessageData[1];
                            SerialPortDeviceInfo serialPortDeviceInfo = rndMSg.MessageData[2] as SerialPortDeviceInfo;
                            CurrentIndex = index;
                            if (serialPortDeviceInfo != null)
                            {
                                // Entries with an address of 0 or less are not added as devices,
                                // but they still update progress and can end the scan.
                                if (serialPortDeviceInfo.Address > 0)
                                {
                                    DevList.Add(SerialPortDeviceRecord.Create(serialPortDeviceInfo));
                                    Log.WriteLog(string.Format("正在添加设备：{0}", serialPortDeviceInfo.Address));
                                }
                            }
                            // Only the report flagged as finished clears the loading state and
                            // shows the completion message.
                            if (isFinish)
                            {
                                this.IsInProcessOfLoading = false;
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key860));
                            }
                        }
                    }
                    else
                    {
                        // A failing result code ends the loading state at once and shows the error
                        // text for that code.
                        this.IsInProcessOfLoading = false;
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1233), LanguageManager.GetString(resultCode)));
                    }
                }, (ObjectType)this.SelectedDeviceModel, this.SelectedSerialPortNum);
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1234));
            }
        }

        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            DevChkBox = sender as System.Windows.Controls.CheckBox;
        }

        private void chk_Device_Checked(object sender, RoutedEventArgs e)
        {
            // Ticking the header ticks every row, and unticking it clears every row. ToList gives
            // a snapshot list for ForEach.
            DevList.ToList().ForEach(c => c.IsChecked = true);
        }

        private void chk_Device_UnChecked(object sender, RoutedEventArgs e)
        {
            DevList.ToList().ForEach(c => c.IsChecked = false);
        }

        /// <summary>
        /// Runs when a row checkbox changes and keeps the header in step with the rows. All rows
        /// ticked sets the header, no rows ticked clears it, and a mix leaves it as it was. For
        /// example, two of three ticked changes nothing. An empty DevList matches the first test,
        /// so the header is set.
        /// </summary>
        private void chk_Device_Checked2(object sender, RoutedEventArgs e)
        {
            if (DevList.ToList().Count(c => c.IsChecked) == DevList.Count)
            {
                DevChkBox.IsChecked = true;
            }
            else
            if (DevList.ToList().Count(c => c.IsChecked) == 0)
            {
                DevChkBox.IsChecked = false;
            }
        }
        /// <summary>
        /// The override does not set e.Cancel and does not call the base implementation, so nothing
        /// here stops the window from closing.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
        }
    }
}

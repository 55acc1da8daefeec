/*
 * A WPF user control for one DK402 device node: it shows the device clock, syncs the device time
 * to the PC, uploads output-signal, time-check-mode and second settings, and resets the device
 * after a password check. Init applies the function config and then reads the device time with
 * Cmd0x402000B to start the clock. The Loaded handler runs once: it wires expander2's upload
 * action to upload_Click, fills the two option lists and subscribes to config changes.
 * FunctionConfig shows or hides the expanders held in ExpanderDic using the shared
 * DeviceFunctionConfig entries whose DevTypeID equals DK402. Each device command targets the
 * focused node of the shared device tree and handles its result in an asynchronous callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.Mellatro.Struct;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using CommHelper = Selnetix.YKT.Windows.CommHelper;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// 考勤时间设置界面
    /// </summary>
    public partial class DK402Control : UserControl, IBindingControl
    {
        /// <summary>
        /// Filled on first read of ExpanderDic; its keys are matched against the Tag of
        /// function-config items.
        /// </summary>
        Dictionary<int, BaseExpander> m_ExpanderDic = null;

        public DK402Control()
        {
            InitializeComponent();
            // The handler removes itself on first run, so list filling and event wiring happen
            // once even if the control is loaded again.
            Loaded += DK402Control_Loaded;
        }

        public Selnetix.DataStructure.ObjectType TreeType
        {
            get { return Selnetix.DataStructure.ObjectType.DK402; }
        }

        /// <summary>
        /// Applies the function config before querying the device, so expander visibility does not
        /// wait for the reply. The callback changes the clock and DevDateTime only when the result
        /// is OK and commInfo is not null; on failure both keep their earlier values.
        /// </summary>
        public void Init()
        {
            this.FunctionConfig();

            //初始化时，会出现Clock不走字的情况，所以得同步一次终端的时间
            DevBaseInfo devInfo = new DevBaseInfo();
            // FocusNode must be non-null here because it is dereferenced; if its ObjectInfo is not
            // a Device, the `as` cast leaves Device null.
            devInfo.Device = DeviceTreeHelper.Single.TreeView.FocusNode.ObjectInfo as Device;
            YKTCmdHelper.Cmd0x402000B(devInfo, (resultCode, commInfo) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode) && commInfo != null)
                {
                    // The clock is restarted from the device's own time, so the displayed time
                    // runs from the reply value rather than from the PC clock.
                    clock.Start(commInfo.StartTime);
                    this.DevDateTime = commInfo.StartTime;
                }
            });
        }

        public void Exit()
        {

        }

        /// <summary>
        /// 把展开模块加入字典
        /// </summary>
        public Dictionary<int, BaseExpander> ExpanderDic
        {
            get
            {
                // Built once; only keys 1 and 2 exist, so a config item with any other Tag is
                // ignored by FunctionConfig.
                if (m_ExpanderDic == null)
                {
                    m_ExpanderDic = new Dictionary<int, BaseExpander>();

                    m_ExpanderDic.Add(1, this.expander1);
                    m_ExpanderDic.Add(2, this.expander2);
                }

                return m_ExpanderDic;
            }
        }

        #region public Property
        /// <summary>
        /// 设备上的时间
        /// </summary>
        public DateTime DevDateTime
        {
            get { return (DateTime)GetValue(DevDateTimeProperty); }
            set { SetValue(DevDateTimeProperty, value); }
        }

        /// <summary>
        /// DateTime.Now in the metadata is evaluated once when the property is registered, so every
        /// instance's default is that moment until Init or a sync sets a real value.
        /// </summary>
        public static readonly DependencyProperty DevDateTimeProperty =
            DependencyProperty.Register("DevDateTime", typeof(DateTime), typeof(DK402Control), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// 系统设置时间
        /// </summary>
        public DateTime SysDateTime
        {
            get { return (DateTime)GetValue(SysDateTimeProperty); }
            set { SetValue(SysDateTimeProperty, value); }
        }

        public static readonly DependencyProperty SysDateTimeProperty =
            DependencyProperty.Register("SysDateTime", typeof(DateTime), typeof(DK402Control), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// 系统设置输出格式列表
        /// </summary>
        public ObservableCollection<KeyValuePair<OutputSignalType, string>> OutputSignalList
        {
            get { return (ObservableCollection<KeyValuePair<OutputSignalType, string>>)GetValue(OutputSignalListProperty); }
            set { SetValue(OutputSignalListProperty, value); }
        }

        /// <summary>
        /// Starts as null and is filled in the Loaded handler.
        /// </summary>
        public static readonly DependencyProperty OutputSignalListProperty =
            DependencyProperty.Register("OutputSignalList", typeof(ObservableCollection<KeyValuePair<OutputSignalType, string>>), typeof(DK402Control), new PropertyMetadata(null));

        /// <summary>
        /// 系统设置输出格式
        /// </summary>
        public OutputSignalType SelectedSignal
        {
            get { return (OutputSignalType)GetValue(SelectedSignalProperty); }
            set { SetValue(SelectedSignalProperty, value); }
        }

        /// <summary>
        /// DriveLock is the default and is sent to the device as its int value in upload_Click.
        /// </summary>
        public static readonly DependencyProperty SelectedSignalProperty =
            DependencyProperty.Register("SelectedSignal", typeof(OutputSignalType), typeof(DK402Control), new PropertyMetadata(OutputSignalType.DriveLock));


        /// <summary>
        /// 校时模式列表
        /// </summary>
        public ObservableCollection<KeyValuePair<TimeCheckMode, string>> TimeModeList
        {
            get { return (ObservableCollection<KeyValuePair<TimeCheckMode, string>>)GetValue(TimeModeListProperty); }
            set { SetValue(TimeModeListProperty, value); }
        }

        public static readonly DependencyProperty TimeModeListProperty =
            DependencyProperty.Register("TimeModeList", typeof(ObservableCollection<KeyValuePair<TimeCheckMode, string>>), typeof(DK402Control), new PropertyMetadata(null));

        /// <summary>
        /// 校时模式
        /// </summary>
        public TimeCheckMode SelectedTimeMode
        {
            get { return (TimeCheckMode)GetValue(SelectedTimeModeProperty); }
            set { SetValue(SelectedTimeModeProperty, value); }
        }

        public static readonly DependencyProperty SelectedTimeModeProperty =
            DependencyProperty.Register("SelectedTimeMode", typeof(TimeCheckMode), typeof(DK402Control), new PropertyMetadata(TimeCheckMode.Fast));

        /// <summary>
        /// 设置秒
        /// </summary>
        public int SetSecond
        {
            get { return (int)GetValue(SetSecondProperty); }
            set { SetValue(SetSecondProperty, value); }
        }

        /// <summary>
        /// Zero means upload_Click sends only Cmd0x402000D and skips the extra Cmd0x402000E step.
        /// </summary>
        public static readonly DependencyProperty SetSecondProperty =
            DependencyProperty.Register("SetSecond", typeof(int), typeof(DK402Control), new PropertyMetadata(0));

        //数据获取和添加模式属性
        public TreeMode Mode
        {
            get { return (TreeMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
        /// <summary>
        /// Bindings on Mode write back to their source without declaring TwoWay.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(TreeMode), typeof(DK402Control), new FrameworkPropertyMetadata(TreeMode.Normal, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion

        #region Private Method
        /// <summary>
        /// 初始化
        /// </summary>
        private void DK402Control_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= DK402Control_Loaded;

            //每一个模块都有一个上传按钮
            this.expander2.UploadAction = upload_Click;

            //填充系统设置界面输出格式列表和时间模式列表
            OutputSignalList = CommHelper.Fill<OutputSignalType>();
            // Both lists come from the aliased YKT.Windows CommHelper and hold enum value and
            // string pairs for the two selectors.
            TimeModeList = CommHelper.Fill<TimeCheckMode>();

            //应用功能配置文件
            DeviceFunctionConfig.Single.ConfigChanged += new System.EventHandler(this.Single_ConfigChanged);
        }

        /// <summary>
        /// 点击时间校时按钮
        /// </summary>
        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is sent when the user cancels.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key232), MessageBoxButtons.OKCancel, delegate(DialogResultEx dialogResultEx)
            {
                if (dialogResultEx == DialogResultEx.OK)
                {
                    DK402CommInfo runInfo = new DK402CommInfo();
                    runInfo.Device = DeviceTreeHelper.Single.TreeView.FocusNode.ObjectInfo;
                    // The PC's current time is sent; on success the reply's StartTime, not
                    // DateTime.Now, drives the clock, DevDateTime and SysDateTime, so all three
                    // show the same value.
                    runInfo.StartTime = DateTime.Now;

                    YKTCmdHelper.Cmd0x402000C(runInfo, (resultCode, resultInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            clock.Start(resultInfo.StartTime);

                            DevDateTime = resultInfo.StartTime;
                            SysDateTime = resultInfo.StartTime;

                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
                        }
                        else
                        {
                            // The result code is turned into text through LanguageManager and
                            // inserted into the Comm_Key440 message.
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key440), LanguageManager.GetString(resultCode)));
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Called by expander2 with a callback; every path, whether cancel, no node, first command
        /// failed, second of zero or after the second command, calls callback exactly once.
        /// </summary>
        private void upload_Click(Action callback)
        {
            string msg = LanguageManager.GetString(CommKey.Comm_Key235);

            MessageBoxEx.ShowDialog(msg, MessageBoxButtons.OKCancel, delegate(DialogResultEx dialogResult)
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    // Uses the focused tree node at confirm time, not at click time. If there is
                    // no BaseViewNode, it calls callback and returns early.
                    BaseViewNode node = DeviceTreeHelper.Single.TreeView.FocusNode;

                    if (node == null)
                    {
                        callback();
                        return;
                    }

                    // The settings are read from the bound properties at confirm time, so edits
                    // made while the dialog was open are included.
                    DK402SysInfo runInfo = new DK402SysInfo();
                    runInfo.Device = node.ObjectInfo as Device;
                    runInfo.OutputSignal = (int)this.SelectedSignal;
                    runInfo.SpeedMode = (int)this.SelectedTimeMode;
                    runInfo.Second = this.SetSecond;

                    // Two-step upload: Cmd0x402000D sends signal, mode and second; only if it
                    // succeeds and SetSecond is non-zero is Cmd0x402000E sent with the same
                    // runInfo. Example: SetSecond 15 sends both commands, SetSecond 0 sends only
                    // the first.
                    YKTCmdHelper.Cmd0x402000D(runInfo, (resultCode, resultRunInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            //若秒数非零则继续设置用户自定义秒数，否则直接退出设置
                            if (this.SetSecond != 0)
                            {
                                // SetSecond is read again inside the callback, while
                                // runInfo.Second keeps the value captured before the first
                                // command.
                                YKTCmdHelper.Cmd0x402000E(runInfo, (resultCode2, resultSysInfo2)=>
                                {
                                    // The callback runs before the result dialog appears, in both
                                    // the success and the failure branch.
                                    callback();

                                    if (YKTResultCodeHelper.IsOK(resultCode2))
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key441), LanguageManager.GetString(resultCode2)));
                                    }
                                });
                            }
                            else
                            {
                                callback();
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
                            }
                        }
                        else
                        {
                            callback();
                            // A failure of the first command uses Comm_Key442, a failure of the
                            // second uses Comm_Key441, so the message shows which step failed.
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key442), LanguageManager.GetString(resultCode)));
                        }
                    });
                }
                else
                {
                    callback();
                }
            });

        }

        private void Single_ConfigChanged(object sender, System.EventArgs e)
        {
            // Reapplies expander visibility whenever the shared function config raises
            // ConfigChanged.
            this.FunctionConfig();
        }

        /// <summary>
        /// 应用功能配置文件
        /// </summary>
        private void FunctionConfig()
        {
            //应用功能配置文件
            foreach (var item in DeviceFunctionConfig.Single.FuncList)
            {
                //找到相应的设备类型，应用配置
                if (item.DevTypeID == (int)this.TreeType)
                {
                    // ToList takes a snapshot of the items; if several entries match DK402, a
                    // later one overrides an earlier one for the same Tag.
                    item.DevFuncItems.ToList().ForEach(fio =>
                    {
                        if (this.ExpanderDic.ContainsKey(fio.Tag))
                        {
                            // Only IsChecked equal to true shows the expander; any other value
                            // collapses it.
                            this.ExpanderDic[fio.Tag].Visibility = (fio.IsChecked == true ? Visibility.Visible : Visibility.Collapsed);
                        }
                    });
                }
            }
        }

        //点击此按钮，恢复到出厂设置
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // The dialog checks input against the communication password; only IsSuccessed is
            // checked afterwards, whatever the dialog result.
            ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            dialog.ShowDialog(delegate(DialogResultEventArgs dialogResultArgs)
            {
                if (dialog.IsSuccessed)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key303), MessageBoxButtons.OKCancel, delegate(DialogResultEx dialogResult)
                    {
                        if (dialogResult == DialogResultEx.OK)
                        {
                            // This command takes the Device directly rather than an info object,
                            // and its callback gets only a result code.
                            YKTCmdHelper.Cmd0x402000F(DeviceTreeHelper.Single.TreeView.FocusNode.ObjectInfo as Device, delegate(YKTResultCode resultCode)
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key304));
                                }
                                else
                                {
                                    // A failed reset shows a fixed message without the result code
                                    // text.
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key305));
                                }
                            });
                        }
                    });
                }
            });
        }
        #endregion
    }
}

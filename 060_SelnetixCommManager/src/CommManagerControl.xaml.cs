/*
 * Hosts the communication-module tabs and tracks which module panel is active. Selecting a tab
 * whose content implements ICommModuleControl with a different module type initializes that panel,
 * disposes the panel that was active before, and stores the new one in PreControl. After the
 * control first loads, it listens for the system configuration to finish loading and copies that
 * configuration's UseSmartSite flag into a bindable property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnetix.CustomControl;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Language;

namespace Selnetix.CommManager
{
    /// <summary>
    /// CommManagerControl.xaml 的交互逻辑
    /// </summary>
    public partial class CommManagerControl : UserControl
    {
        /// <summary>
        /// Starts as Unknown, so the first selection of a panel with any other module type passes
        /// the type check in TabControl_SelectionChanged and runs Init.
        /// </summary>
        public static readonly DependencyProperty SelectedModuleTypeProperty =
            DependencyProperty.Register("SelectedModuleType",
            typeof(CommModuleType),
            typeof(CommManagerControl),
            new PropertyMetadata(CommModuleType.Unknown)
            );

        public static readonly DependencyProperty UseSmartSiteProperty =
            DependencyProperty.Register("UseSmartSite",
            typeof(bool),
            typeof(CommManagerControl),
            new PropertyMetadata(false)
            );

        public CommManagerControl()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(CommManagerControl_Loaded);
        }

        void CommManagerControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooks itself so the subscription below is made only once, even if the control is
            // loaded again.
            this.Loaded -= new RoutedEventHandler(CommManagerControl_Loaded);
            YKTCmdHelper.LoadSysConfigComplete += YKTCmdHelper_LoadSysConfigComplete;
        }

        void YKTCmdHelper_LoadSysConfigComplete(object sender, EventArgs e)
        {
            // If the configuration is still null when the event fires, UseSmartSite keeps its
            // previous value, which is false by default.
            if (YKTCmdHelper.SysConfig != null)
            {
                this.UseSmartSite = YKTCmdHelper.SysConfig.UseSmartSite;
            }
        }

        /// <summary>
        /// 平台通讯模块上一次打开窗口
        /// </summary>
        public ICommModuleControl PreControl { get; set; }
        
        public CommModuleType SelectedModuleType
        {
            get { return (CommModuleType)GetValue(SelectedModuleTypeProperty); }
            set { SetValue(SelectedModuleTypeProperty, value); }
        }

        /// <summary>
        /// 是否使用系统配置中的UseSmartSite
        /// </summary>
        public bool UseSmartSite
        {
            get { return (bool)GetValue(UseSmartSiteProperty); }
            set { SetValue(UseSmartSiteProperty, value); }
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedItem = tabControl.SelectedItem as BaseTabItem;
            if (selectedItem != null && selectedItem.Content != null)
            {
                var selectedVisPanel = selectedItem.Content as ICommModuleControl;
                if (selectedVisPanel == null) return;

                // Reselecting a panel of the module type already recorded does nothing, so that
                // panel is neither re-initialized nor disposed.
                if (this.SelectedModuleType != selectedVisPanel.CurrentModuleType)
                {
                    this.SelectedModuleType = selectedVisPanel.CurrentModuleType;
                    // The new panel is initialized before the old one is disposed, and only then
                    // does it replace PreControl.
                    selectedVisPanel.Init();

                    if (this.PreControl != null)
                    {
                        this.PreControl.Dispose();
                    }

                    this.PreControl = selectedVisPanel;
                }
            }
        }
    }
}

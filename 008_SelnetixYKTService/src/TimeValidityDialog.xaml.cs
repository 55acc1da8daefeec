/*
 * Popup exposing a bindable UseValidTime flag and a ValidTime date, both filled from
 * SystemSettingConfig.Single when the dialog first loads. OK only sets the dialog result, and
 * nothing is written back to the configuration here, so the caller must read the two properties
 * after the dialog closes.
 */
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.YKT.Handler;
using System;
using Selnetix.Config;
using System.Windows.Controls;

namespace Selnetix.YKT.Service
{
    /// <summary>
    /// TimeValidityDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TimeValidityDialog : BasePopupWindowV2
    {
        public TimeValidityDialog()
        {
            InitializeComponent();

            this.Loaded += TimeValidityDialog_Loaded;
        }

        void TimeValidityDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler unhooks itself, so the configuration is read only on the first Loaded.
            this.Loaded -= TimeValidityDialog_Loaded;

            // The values are read at Loaded rather than in the constructor, so anything a caller
            // assigns before showing the dialog is overwritten from the configuration.
            this.UseValidTime = SystemSettingConfig.Single.UseValidTime;
            this.ValidTime = SystemSettingConfig.Single.ValidTime;
        }

        #region 属性

        public static readonly DependencyProperty UseValidTimeProperty = DependencyProperty.Register(
            "UseValidTime",
            typeof(bool),
            typeof(TimeValidityDialog), new PropertyMetadata(false));
        public bool UseValidTime
        {
            get { return (bool)GetValue(UseValidTimeProperty); }
            set { SetValue(UseValidTimeProperty, value); }
        }

        /// <summary>
        /// The default date is computed once, when the property is registered, not per dialog.
        /// AddMonths clamps to the target month's last day, so a 31st can give the 30th or an
        /// earlier day.
        /// </summary>
        public static readonly DependencyProperty ValidTimeProperty = DependencyProperty.Register(
            "ValidTime",
            typeof(DateTime),
            typeof(TimeValidityDialog), new PropertyMetadata(DateTime.Now.Date.AddMonths(1)));
        public DateTime ValidTime
        {
            get { return (DateTime)GetValue(ValidTimeProperty); }
            set { SetValue(ValidTimeProperty, value); }
        }

        #endregion 属性

        #region 方法
        /// <summary>
        /// Closes with OK without checking the two values.
        /// </summary>
        protected override void OnOKClick(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = CustomControl.DialogResultEx.OK;
        }
        #endregion 方法
    }
}

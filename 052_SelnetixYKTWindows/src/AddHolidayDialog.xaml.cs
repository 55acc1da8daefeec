/*
 * Popup that collects a holiday name and a date as bindable dependency properties and reports OK
 * or Cancel through DialogResult. GetRecord turns the chosen date into a HolidayRecord.
 */
using System;
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// AddHolidayDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AddHolidayDialog : BasePopupWindow
    {
        #region 假日名称 依赖绑定属性
        /// <summary>
        /// 假日名称 依赖绑定属性
        /// </summary>
        public static readonly DependencyProperty HolidayNameProperty = DependencyProperty.Register(
            "HolidayName",
            typeof(string),
            typeof(AddHolidayDialog),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// 假日名称
        /// </summary>
        public string HolidayName
        {
            get { return (string)GetValue(HolidayNameProperty); }
            set { SetValue(HolidayNameProperty, value); }
        }
        #endregion
        #region 时间 依赖绑定属性
        /// <summary>
        /// 时间 依赖绑定属性
        /// </summary>
        public static readonly DependencyProperty HolidayTimeProperty = DependencyProperty.Register(
            "HolidayTime",
            typeof(DateTime),
            typeof(AddHolidayDialog),
            new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0)));

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime HolidayTime
        {
            // The default is midnight of the day the class was first used. The static field
            // initializer reads DateTime.Now only once, not each time a dialog opens, so a dialog
            // opened after midnight still defaults to the earlier day.
            get { return (DateTime)GetValue(HolidayTimeProperty); }
            set { SetValue(HolidayTimeProperty, value); }
        }
        #endregion
        public AddHolidayDialog()
        {
            InitializeComponent();
        }
        private void btnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // OK and Cancel only set DialogResult. Nothing is validated or built here; the record
            // comes from GetRecord.
            this.DialogResult = DialogResultEx.OK;
        }
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = DialogResultEx.Cancel;
        }
        #region 获取假日记录对象
        /// <summary>
        /// 获取假日记录对象
        /// </summary>
        /// <returns></returns>
        public HolidayRecord GetRecord()
        {
            // Only the date part is kept: a HolidayTime of 14:35 on 3 May becomes 00:00:00 on 3
            // May, so any time of day picked in the UI is dropped.
            return new HolidayRecord()
            {
                HolidayTime = new DateTime(HolidayTime.Year, HolidayTime.Month, HolidayTime.Day, 0, 0, 0)
            };
        }
        #endregion 获取假日记录对象
    } // end class
} // end namespace

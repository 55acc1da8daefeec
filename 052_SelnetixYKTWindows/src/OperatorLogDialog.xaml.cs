/*
 * Shows the operator log in a paged grid, filtered by a date range and a content keyword. When the
 * window loads, it gives the grid the shared communication object and runs the first query. The
 * query button reruns the query with the current StartTime, EndTime and SearchText.
 */
using System;
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 系统日志（操作记录）窗口：按时间段与内容关键字分页查询操作日志
    /// </summary>
    public partial class OperatorLogDialog : BasePopupWindowV2
    {
        /// <summary>
        /// The DateTime.Today default is read once, when this static field is initialized. Later
        /// windows in the same run keep that day as their default.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty =
            DependencyProperty.Register("StartTime", typeof(DateTime), typeof(OperatorLogDialog), new PropertyMetadata(DateTime.Today));

        public static readonly DependencyProperty EndTimeProperty =
            DependencyProperty.Register("EndTime", typeof(DateTime), typeof(OperatorLogDialog), new PropertyMetadata(DateTime.Today));

        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register("SearchText", typeof(string), typeof(OperatorLogDialog), new PropertyMetadata(string.Empty));

        public OperatorLogDialog()
        {
            InitializeComponent();
            this.Loaded += OperatorLogDialog_Loaded;
        }

        /// <summary>
        /// 起始日期（含当天）
        /// </summary>
        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        /// <summary>
        /// 结束日期（含当天）
        /// </summary>
        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        /// <summary>
        /// 日志内容关键字，为空时不按内容筛选
        /// </summary>
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        private void OperatorLogDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing keeps this setup to the first Loaded event only.
            Loaded -= OperatorLogDialog_Loaded;
            // 分页表格通过通讯对象查询数据库
            operatorLogGrid.Communication = YKTCmdHelper.Communication;
            // Communication must be set before Query, because Refresh fetches the rows through it.
            Query();
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            Query();
        }

        /// <summary>
        /// 按所选日期（结束日期整天在内）与关键字重新查询，从第一页开始
        /// </summary>
        private void Query()
        {
            // Both dates lose their time part, and the end moves to the last second of its day.
            // For example, StartTime and EndTime both on one day at 10:00 cover 00:00:00 to
            // 23:59:59 of that day.
            operatorLogGrid.SetFilterCondition(SearchText, StartTime.Date, EndTime.Date.AddDays(1).AddSeconds(-1));
            // Going back to page 1 stops a new filter from being shown at the page the previous
            // result was on.
            operatorLogGrid.CurrentPage = 1;
            operatorLogGrid.Refresh();
        }
    }
}

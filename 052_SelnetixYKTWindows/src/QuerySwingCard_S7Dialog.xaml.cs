/*
 * A dialog that queries swing-card records for one door node over a date range, showing the
 * results in the swingCardDataGrid control. The constructor hands the node to the grid, and the OK
 * handler passes that node and the StartTime and EndTime bindings to the grid's
 * QuerySwingCardAction. While a query runs, QueryEnabled is false. The callbacks on the two date
 * properties keep the start date no later than the end date.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.Communication;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// QuerySwingCard_S7Dialog.xaml 的交互逻辑
    /// </summary>
    public partial class QuerySwingCard_S7Dialog : BasePopupWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public QuerySwingCard_S7Dialog(BaseViewNode node)
        {
            this.InitializeComponent();

            // The same node goes to the grid so the query and the grid both work on this door.
            DoorNode = node;
            swingCardDataGrid.CurrentNode = node;

            // The Loaded handler removes itself, so it runs only once per dialog.
            this.Loaded += new RoutedEventHandler(QuerySwingCard_S7Dialog_Loaded);
            DataGrid.PreviewMouseRightButtonDown += new MouseButtonEventHandler(CurrentDataGrid_PreviewMouseRightButtonDown);
        }

        /// <summary>
        /// 门节点
        /// </summary>
        public BaseViewNode DoorNode
        {
            get;
            set;
        }

        /// <summary>
        /// 数据列表
        /// </summary>
        public BaseDataGrid DataGrid
        {
            get { return swingCardDataGrid.CurrentDataGrid; }
        }

        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        public bool QueryEnabled
        {
            get { return (bool)GetValue(QueryEnabledProperty); }
            set { SetValue(QueryEnabledProperty, value); }
        }

        /// <summary>
        /// 控件加载触发
        /// </summary>
        private void QuerySwingCard_S7Dialog_Loaded(object sender, RoutedEventArgs e)
        {
            // A new delegate for the same instance method equals the one added in the constructor,
            // so this unsubscribes it.
            this.Loaded -= new RoutedEventHandler(QuerySwingCard_S7Dialog_Loaded);
        }

        private void CurrentDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// The default is computed once, when the class's static fields are set up. It is a month
        /// before that moment, not before the dialog opened.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty =
            DependencyProperty.Register("StartTime", typeof(DateTime), typeof(QuerySwingCard_S7Dialog), new PropertyMetadata(DateTime.Now.AddMonths(-1), (o, e) =>
            {
                QuerySwingCard_S7Dialog owner = o as QuerySwingCard_S7Dialog;
                // If a new start is later than EndTime, the old value is restored and a message is
                // shown. For example, with an end of 10 March, picking 12 March puts the start
                // back. Restoring the value runs this callback again with the old value.
                if ((DateTime)e.NewValue > owner.EndTime)
                {
                    owner.StartTime = (DateTime)e.OldValue;
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key842));
                }
            }));

        public static readonly DependencyProperty EndTimeProperty =
            DependencyProperty.Register("EndTime", typeof(DateTime), typeof(QuerySwingCard_S7Dialog), new PropertyMetadata(DateTime.Now, (o, e) =>
            {
                QuerySwingCard_S7Dialog owner = o as QuerySwingCard_S7Dialog;
                // This mirrors the start check: an end earlier than StartTime is set back to its
                // old value, and a message is shown.
                if ((DateTime)e.NewValue < owner.StartTime)
                {
                    owner.EndTime = (DateTime)e.OldValue;
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1224));
                }
            }));

        public static readonly DependencyProperty QueryEnabledProperty =
            DependencyProperty.Register("QueryEnabled", typeof(bool), typeof(QuerySwingCard_S7Dialog), new PropertyMetadata(true));

        /// <summary>
        /// 应用按钮点击触发
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Turning QueryEnabled off here and back on only in the completion callback blocks a
            // second query while one is running.
            QueryEnabled = false;
            swingCardDataGrid.QuerySwingCardAction(() => { QueryEnabled = true; MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1080));}, DoorNode, "%", StartTime, EndTime);
        }

        /// <summary>
        /// 取消按钮点击触发
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = DialogResultEx.Cancel;
        }
    }
}

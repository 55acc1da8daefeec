/*
 * A popup dialog that shows the visitor records of one door node. The dialog keeps the node, and
 * on its first load it asks the grid control to query visitors for it. It refreshes the grid once
 * the query calls back. OK and Cancel only set DialogResult.
 */
using Selnetix.CustomControl;
using Selnetix.Language;
using System;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// QueryVisitor_DK402Dialog.xaml 的交互逻辑
    /// </summary>
    public partial class QueryVisitor_DK402Dialog : BasePopupWindow
    {

        public QueryVisitor_DK402Dialog(BaseViewNode node)
        {
            InitializeComponent();
            this.DoorNode = node;

            this.Loaded += new RoutedEventHandler(AuthorizeDownLoad_Loaded);
        }

        public BaseViewNode DoorNode { get; set; }

        private void AuthorizeDownLoad_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching before querying means a repeated Loaded event does not start a second
            // query.
            this.Loaded -= new RoutedEventHandler(AuthorizeDownLoad_Loaded);

            // The grid is redrawn from the completion callback, so it shows the query result and
            // not the state before loading.
            dataGrid.QueryVisitorAction(DoorNode,(Action)(() =>
            {
                //显示数据表格
                dataGrid.Refresh(null);
            }));
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = DialogResultEx.OK;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = DialogResultEx.Cancel;
        }

    }
}

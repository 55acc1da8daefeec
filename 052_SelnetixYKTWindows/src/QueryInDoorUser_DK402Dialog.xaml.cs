/*
 * A popup dialog that shows the users inside one door node. The dialog stores the node, and on its
 * first load it has the grid control query that node. It refreshes the grid once the query calls
 * back. OK and Cancel only set DialogResult.
 */
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Communication;
using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// QueryInDoorUser_DK402Dialog.xaml 的交互逻辑
    /// </summary>
    public partial class QueryInDoorUser_DK402Dialog : BasePopupWindow
    {

        public QueryInDoorUser_DK402Dialog(BaseViewNode node)
        {
            InitializeComponent();
            this.DoorNode = node;

            this.Loaded += new RoutedEventHandler(AuthorizeDownLoad_Loaded);
        }

        public BaseViewNode DoorNode { get; set; }

        private void AuthorizeDownLoad_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler here limits the query to the first load of the window.
            this.Loaded -= new RoutedEventHandler(AuthorizeDownLoad_Loaded);

            // The refresh runs in the completion callback, after the queried rows are available.
            dataGrid.QueryInDoorUserAction(DoorNode,(Action)(() =>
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

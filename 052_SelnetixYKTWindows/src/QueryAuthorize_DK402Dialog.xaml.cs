/*
 * A popup dialog that lists the authorization records of one door node. On its first load it asks
 * the grid control to query that node's records, and it refreshes the grid in the query's
 * callback. A right-click on a row builds a context menu whose delete item acts on the clicked row
 * or on the whole selection. OK and Cancel only set DialogResult.
 */
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Selnetix.Communication;
using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// QueryAuthorize_DK402Dialog.xaml 的交互逻辑
    /// </summary>
    public partial class QueryAuthorize_DK402Dialog : BasePopupWindow
    {

        /// <summary>
        /// The node is kept for the query run on load and is also handed to the grid control before
        /// any query starts.
        /// </summary>
        public QueryAuthorize_DK402Dialog(BaseViewNode node)
        {
            InitializeComponent();
            this.DoorNode = node;

            this.Loaded += new RoutedEventHandler(AuthorizeDownLoad_Loaded);
            dataGrid.CurrentNode = node;

        }

        public BaseViewNode DoorNode { get; set; }

        public BaseDataGrid DataGrid
        {
            get { return dataGrid.CurrentDataGrid; }
        }

        private void CurrentDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            #region 鼠标右键

            // The mouse position is taken relative to the grid, so a click outside any row gives a
            // null record and no delete item.
            var record = this.DataGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));

            ContextMenu menu = null;
            // A new menu is built on every right-click, so each menu's delete action captures only
            // the records chosen for that click.
            menu = new ContextMenu();

            //删除权限
            MenuItem delItem = null;

            var recordList = new List<AuthorizeRecord>();
            if (record != null)
            {
                // The action covers the whole selection only when the clicked row is part of a
                // multi-row selection. For example, with three rows selected, right-clicking one
                // of them targets all three, but right-clicking an unselected row targets just
                // that row.
                if (this.DataGrid.SelectedItems.Count == 1
                    || (!this.DataGrid.SelectedItems.Contains(record)))
                {
                    recordList.Add(record as AuthorizeRecord);
                }
                else
                {
                    foreach (AuthorizeRecord item in this.DataGrid.SelectedItems)
                    {
                        recordList.Add(item);
                    }
                }

            }

            if (recordList.Count >= 1)
            {
                //分割线
                menu.Items.Add(new Separator());

                delItem = new MenuItem
                {
                    Header = LanguageManager.GetString(CommKey.Comm_Key2973),
                };

                // The handler captures this click's recordList and passes it to
                // CommFunction.AsynForeachList, whose final callback shows the completion message.
                delItem.Click += (object o, RoutedEventArgs ex) =>
                {

                    CommFunction.AsynForeachList(recordList, new Action<AuthorizeRecord, Action>((itemRecord, nextAction) =>
                    {


                    }), new Action(() =>
                    { 
                        //提示修改完成
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1065));
                    }));
                };

                menu.Items.Add(delItem);
            }

            // The menu is assigned even when it is empty, which replaces any delete menu left over
            // from an earlier click.
            this.DataGrid.ContextMenu = menu;

            #endregion
        }

        private void AuthorizeDownLoad_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the query run only on the first Loaded event, even if the
            // window is loaded again.
            this.Loaded -= new RoutedEventHandler(AuthorizeDownLoad_Loaded);

            // The grid is refreshed inside the callback, so it shows the data only after the query
            // has finished.
            dataGrid.QueryAuthorizeAction(DoorNode, (Action)(() =>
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

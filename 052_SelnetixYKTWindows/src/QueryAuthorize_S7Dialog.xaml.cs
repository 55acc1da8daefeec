/*
 * Shows the authorization records queried for a door node in a grid, and keeps the window open
 * until that query has answered. The constructor hands the node to the grid control and waits for
 * Loaded. The Loaded handler runs the query once. Its callback sets IsFinished and, on a
 * successful result code, shows a message and refreshes the grid. The OK, Cancel and closing
 * handlers all read IsFinished, so the window cannot be dismissed while the query runs. A
 * right-click handler rebuilds the grid's context menu around the clicked row or the current
 * selection.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// QueryAuthorize_S7Dialog.xaml 的交互逻辑
    /// </summary>
    public partial class QueryAuthorize_S7Dialog : BasePopupWindow
    {
        public QueryAuthorize_S7Dialog(BaseViewNode node)
            : base()
        {
            InitializeComponent();
            DoorNode = node;
            // The query is started from Loaded rather than here, so it begins once the window has
            // been loaded.
            this.Loaded += AuthorizeDownLoad_Loaded;
            dataGrid.CurrentNode = node;
        }

        public BaseViewNode DoorNode { get; set; }

        public BaseDataGrid DataGrid
        {
            get
            {
                return dataGrid.CurrentDataGrid;
            }
        }

        /// <summary>
        /// IsFinished starts false and is set only by the query callback; every way of closing the
        /// window checks it.
        /// </summary>
        public bool IsFinished { get; private set; }

        /// <summary>
        /// A new menu is built on every right-button press and replaces DataGrid.ContextMenu. A
        /// press that hits no row leaves an empty menu.
        /// </summary>
        private void CurrentDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var row = DataGrid.GetRow(sender, e.GetPosition(sender as IInputElement));

            // 创建上下文菜单
            ContextMenu cm = null;
            cm = new ContextMenu();

            // 创建菜单子项1
            MenuItem item = null;
            var records = new List<AuthorizeRecord>();

            if (row != null)
            {
                // The clicked row alone is used when at most one item is selected or the row lies
                // outside the selection. For example, with three rows selected, right-clicking one
                // of them uses all three, while right-clicking an unselected row uses only that
                // row.
                if (DataGrid.SelectedItems.Count == 1 || !DataGrid.SelectedItems.Contains(row))
                    records.Add(row as AuthorizeRecord);
                else
                {
                    foreach (AuthorizeRecord record in DataGrid.SelectedItems)
                        records.Add(record);
                }
                if (records.Count >= 1)
                {
                    cm.Items.Add(new Separator());
                    item = new MenuItem();
                    item.Header = LanguageManager.GetString(CommKey.Comm_Key2973);
                    item.Click += (o, ex) =>
                    {
                        // The records are walked through AsynForeachList, and its completion
                        // callback shows Comm_Key1065.
                        CommFunction.AsynForeachList(records, (itemRecord, nextAction) =>
                        {

                        }, () =>
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1065));
                            
                        });
                    };
                    cm.Items.Add(item);
                }
            }
            DataGrid.ContextMenu = cm;
        }

        private void AuthorizeDownLoad_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler unsubscribes first so the query runs only once, even if Loaded is raised
            // again.
            this.Loaded -= AuthorizeDownLoad_Loaded;

            dataGrid.QueryAuthorizeAction(DoorNode, resultCode =>
            {
                // IsFinished becomes true for any result code, so the window can close after a
                // failed query too. Only a successful code shows Comm_Key1259 and refreshes the
                // grid.
                IsFinished = true;
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1259));
                    dataGrid.Refresh(null);
                }
            });
        }

        /// <summary>
        /// OK and Cancel only set the dialog result after the query has answered; before that both
        /// show Comm_Key2413.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (IsFinished)
                DialogResult = DialogResultEx.OK;
            else
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2413));
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (IsFinished)
                DialogResult = DialogResultEx.Cancel;
            else
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2413));
        }

        /// <summary>
        /// Every close attempt made before the query answers is cancelled here and Comm_Key2413 is
        /// shown instead.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!IsFinished)
            {
                e.Cancel = true;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2413));
            }
        }
    }
}

/*
 * Dialog that shows the card-swipe records of one DK402 door. When the dialog loads, the embedded
 * grid runs its swipe-record query with the door node as argument and is given a message callback.
 * A right-click collects the clicked or selected rows, but the menu it assigns has no items.
 */
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// DK402刷卡记录
    /// </summary>
    public partial class QuerySwingCard_DK402Dialog : BasePopupWindow
    {
        public QuerySwingCard_DK402Dialog(BaseViewNode node)
        {
            this.InitializeComponent();
            this.DoorNode = node;
            this.swingCardDataGrid.CurrentNode = node;
            // The query runs from Loaded, after the node has been given to the grid.
            Loaded += new RoutedEventHandler(this.QuerySwingCard_DK402Dialog_Loaded);
            DataGrid.PreviewMouseRightButtonDown += this.CurrentDataGrid_PreviewMouseRightButtonDown;
        }

        #region 属性及变量
        public BaseViewNode DoorNode { get; set; }
        public BaseDataGrid DataGrid { get { return this.swingCardDataGrid.CurrentDataGrid; } }
        #endregion

        #region 事件

        private void QuerySwingCard_DK402Dialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= QuerySwingCard_DK402Dialog_Loaded;
            // The first argument is a callback that shows a localized message; the door node is
            // passed in the argument array.
            this.swingCardDataGrid.QuerySwingCardAction(() =>
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1080));
            }, new object[] { this.DoorNode });
        }

        /// <summary>
        /// 右键菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var row = DataGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));
            //右键菜单
            ContextMenu contextMenu = null;
            contextMenu = new System.Windows.Controls.ContextMenu();
            var recordList = new List<AuthorizeRecord>();
            if (row != null)
            {
                // Uses the same rule as the authorization dialog: the clicked row alone, unless it
                // lies within a multi-selection.
                if (DataGrid.SelectedItems.Count == 1 || !DataGrid.SelectedItems.Contains(row))
                {
                    recordList.Add(row as AuthorizeRecord);
                }
                else
                {
                    foreach (AuthorizeRecord record in DataGrid.SelectedItems)
                    {
                        recordList.Add(record);
                    }
                }
            }
            // No items are added before this point, so every right-click assigns an empty menu.
            DataGrid.ContextMenu = contextMenu;
        }
        #endregion

        #region 按钮事件
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = DialogResultEx.OK;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = DialogResultEx.Cancel;
        }
        #endregion
    }
}

/*
 * Shows the authorization records of one device node in a data grid and closes with OK or Cancel.
 * The constructor hands the node to the grid control and hooks the right mouse button; once
 * loaded, the grid's query action runs for that node and its completion callback refreshes the
 * grid.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.Language;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// QueryAuthorizeCU5816Dialog.xaml 的交互逻辑
    /// </summary>
    public partial class QueryAuthorizeCU5816Dialog : CustomControl.BasePopupWindow
    {
        public QueryAuthorizeCU5816Dialog(BaseViewNode node)
        {
            InitializeComponent();
            DevNode = node;
            this.Loaded += AuthorizeDownLoad_Loaded;
            this.dataGrid.CurrentNode = node;
            DataGrid.PreviewMouseRightButtonDown += CurrentDataGrid_PreviewMouseRightButtonDown;
        }

        public BaseViewNode DevNode { get; set; }

        public BaseDataGrid DataGrid { get { return this.dataGrid.CurrentDataGrid; } }

        void CurrentDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the row under the mouse position; the result may be null, in which case no
            // record is gathered.
            BaseNotifyPropertyChanged currentItem = DataGrid.GetRow(sender, e.GetPosition(sender as UIElement));
            ContextMenu mContextMenu = null;
            mContextMenu = new ContextMenu();

            List<AuthorizeRecord> mSelectedList = new List<AuthorizeRecord>();
            if (currentItem != null)
            {
                // A right-click on one of several selected rows gathers the whole selection;
                // otherwise, for example on an unselected row while three others are selected,
                // only the clicked row is taken.
                if (DataGrid.SelectedItems.Count == 1 || !DataGrid.SelectedItems.Contains(currentItem))
                {
                    mSelectedList.Add(currentItem as AuthorizeRecord);
                }
                else
                {
                    foreach (AuthorizeRecord item in DataGrid.SelectedItems)
                    {
                        mSelectedList.Add(item);
                    }
                }
            }
            // A fresh, empty ContextMenu replaces the grid's menu on every right-click.
            DataGrid.ContextMenu = mContextMenu;
        }

        private void AuthorizeDownLoad_Loaded(object sender, RoutedEventArgs e)
        {
            // Detached so the query runs only once per dialog.
            Loaded -= AuthorizeDownLoad_Loaded;

            this.dataGrid.QueryAuthorizeAction(DevNode, () =>
            {
                dataGrid.Refresh(null);
            });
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

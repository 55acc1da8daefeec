/*
 * Dialog that lists the blacklist authorizations of one door and deletes them from a right-click
 * menu. When the dialog loads, the embedded grid queries the door's authorizations and then
 * refreshes. Each right-click builds a new context menu for the rows under or around the pointer.
 * Delete removes duplicate cards, stamps the door tag on each record and sends the removal. Cards
 * the device accepted are then dropped from the grid, and a message lists any that failed.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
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
    /// 查询授权信息
    /// </summary>
    public partial class QueryAuthorizeBLDialog : BasePopupWindow
    {
        /// <summary>
        /// The door node is given to both the dialog and the grid before Loaded triggers the query.
        /// </summary>
        public QueryAuthorizeBLDialog(BaseViewNode node)
        {
            this.InitializeComponent();
            this.DoorNode = node;
            this.Loaded += new RoutedEventHandler(this.AuthorizeDownLoad_Loaded);
            this.dataGrid.CurrentNode = node;
            this.DataGrid.PreviewMouseRightButtonDown += this.CurrentDataGrid_PreviewMouseRightButtonDown;
        }

        public BaseViewNode DoorNode { get; set; }
        public BaseDataGrid DataGrid { get { return this.dataGrid.CurrentDataGrid; } }

        private void CurrentDataGrid_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The menu is rebuilt on every right-click, so it always reflects the current
            // selection.
            var row = DataGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));
            //右键菜单
            ContextMenu contextMenu = null;
            contextMenu = new System.Windows.Controls.ContextMenu();
            MenuItem deleteItem = null;
            var recordList = new List<AuthorizeRecord>();
            if (row != null)
            {
                // A right-click on a single-selected row, or on a row outside a multi-selection,
                // acts on that row alone; a click inside a multi-selection acts on all selected
                // rows.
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
                if (recordList.Count >= 1)
                {
                    deleteItem = new MenuItem();
                    deleteItem.Header = LanguageManager.GetString(CommKey.Comm_Key2038);
                    // The click handler captures recordList, so it deletes the rows chosen when
                    // the menu was opened.
                    deleteItem.Click += new RoutedEventHandler((o, ex) =>
                           {
                               //移除多张重复的卡号
                               var removeList = recordList.Where((x, i) => recordList.FindIndex(c => c.CardNo == x.CardNo) == i).ToList();
                               var cmd = new BLAuthorize();
                               if (removeList.Count > 0)
                               {
                                   // Cast keeps the same record objects, so setting SDID here also
                                   // changes the records in removeList; a record that is not a
                                   // BLAuthorizeRecord makes Cast throw.
                                   var list = removeList.Cast<BLAuthorizeRecord>().ToList();
                                   list.ForEach(c =>
                                   {
                                       c.SDID = (DoorNode.ObjectInfo as Door).Tag;
                                   });
                                   //屏蔽默认权限的删除
                                   foreach (var item in removeList)
                                   {
                                       var node = PersonnelTreeHelper.Single.GetBindingPersonnel(item.CardNo);
                                       if (node == null)
                                       {
                                           item.AuthorizeParams = new BLAuthorizeParamsInfo();
                                       }
                                   }
                                   // The callback receives a result code and record per card; only
                                   // the codes for each card decide the grid update.
                                   cmd.RemoveAuthorize(removeList, (resultCodeTuple, isFinished) =>
                                   {
                                       var errorCards = string.Empty;
                                       if (resultCodeTuple != null)
                                       {
                                           foreach (var item in resultCodeTuple)
                                           {
                                               if (item.Item1 == YKT.Comm.YKTResultCode.OK)
                                               {
                                                   // Removes only the first grid row with a matching
                                                   // card, at the same index in RecordList and
                                                   // CacheList, so both lists must stay aligned.
                                                   for (int i = 0; i < dataGrid.RecordList.Count; i++)
                                                   {
                                                       var temp = dataGrid.RecordList[i] as BLAuthorizeRecord;
                                                       if (temp.CardNo == item.Item2.CardNo)
                                                       {
                                                           dataGrid.RecordList.RemoveAt(i);
                                                           dataGrid.CacheList.RemoveAt(i);
                                                           break;
                                                       }
                                                   }
                                               }
                                               else
                                               {
                                                   // Failed card numbers are joined with a full-width
                                                   // comma, and the trailing one is cut off below; for
                                                   // example, failures for A and B give "A，B".
                                                   errorCards += string.Format("{0}，", item.Item2.CardNo);
                                               }
                                           }
                                       }
                                       if (errorCards.Length > 0)
                                           errorCards = errorCards.Substring(0, errorCards.Length - 1);
                                       // A success message appears when nothing failed, including
                                       // when no results were returned; otherwise the failure
                                       // message is formatted with the card list.
                                       if (string.IsNullOrWhiteSpace(errorCards))
                                       {
                                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1066));
                                       }
                                       else
                                       {
                                           MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1067), errorCards));
                                       }
                                   });
                               }
                           });
                    contextMenu.Items.Add(deleteItem);
                }
            }
            DataGrid.ContextMenu = contextMenu;
        }

        /// <summary>
        /// Unsubscribes so the query runs only on the first load; the callback refreshes the grid
        /// with a null argument once the query completes.
        /// </summary>
        private void AuthorizeDownLoad_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= AuthorizeDownLoad_Loaded;
            this.dataGrid.QueryAuthorizeAction(this.DoorNode, () =>
            {
                this.dataGrid.Refresh(null);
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

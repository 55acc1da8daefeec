/*
 * Shows operator records in a grid and lets the user add, modify or delete them through edit
 * dialogs and cloud commands. When the window loads, it hooks the grid's double-click, selection
 * and right-click events, gives the grid the shared cloud communication channel and loads the
 * data. Every action checks the user-management privilege at the moment it runs. Deletion sends
 * one cloud command per record in turn, and a successful add or modify reloads the grid. The
 * number of selected rows decides the ModifyEnabled and DeleteEnabled flags.
 */
namespace Selnetix.YKT.Windows
{
    #region 使用命名空间
    using Selnetix.Cloud.Comm;
    using Selnetix.Comm;
    using Selnetix.CustomControl;
    using Selnetix.DataStructure;
    using Selnetix.Language;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    #endregion


    public partial class LKUserManagerDialog : BasePopupWindow
    {

        #region 公共属性

        /// <summary>
        /// 当前数据表格
        /// </summary>
        public BaseDataGrid CurrentGrid
        {
            get
            {
                // Passes through to the inner grid of operatorGrid, so it can only be used after
                // InitializeComponent has built that control.
                return this.operatorGrid.CurrentDataGrid;
            }
        }

        #endregion

        #region 依赖属性

        /// <summary>
        /// 是否允许删除
        /// </summary>
        public bool DeleteEnabled
        {
            get { return (bool)GetValue(DeleteEnabledProperty); }
            set { SetValue(DeleteEnabledProperty, value); }
        }
        /// <summary>
        /// Defaults to false. CurrentGrid_SelectionChanged sets it to true while at least one row
        /// is selected.
        /// </summary>
        public static readonly DependencyProperty DeleteEnabledProperty =
            DependencyProperty.Register("DeleteEnabled", typeof(bool), typeof(LKUserManagerDialog), new PropertyMetadata(false));

        /// <summary>
        /// 是否允许修改
        /// </summary>
        public bool ModifyEnabled
        {
            get { return (bool)GetValue(ModifyEnabledProperty); }
            set { SetValue(ModifyEnabledProperty, value); }
        }
        /// <summary>
        /// Defaults to false. It is true only while exactly one row is selected.
        /// </summary>
        public static readonly DependencyProperty ModifyEnabledProperty =
            DependencyProperty.Register("ModifyEnabled", typeof(bool), typeof(LKUserManagerDialog), new PropertyMetadata(false));

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public LKUserManagerDialog()
        {
            this.InitializeComponent();

            // The grid wiring and the first data load wait for the Loaded event.
            this.Loaded += UserManagerDialog_Loaded;

        }

        #endregion

        #region 事件处理

        void UserManagerDialog_Loaded(object sender, RoutedEventArgs e)
        {

            // Removing the handler first makes the wiring run only once, even if Loaded fires
            // again. Without this, the grid handlers would be attached twice and one double-click
            // would open two dialogs.
            this.Loaded -= UserManagerDialog_Loaded;

            this.CurrentGrid.MouseDoubleClick += CurrentGrid_MouseDoubleClick;
            this.CurrentGrid.SelectionChanged += CurrentGrid_SelectionChanged;

            this.CurrentGrid.PreviewMouseRightButtonDown += CurrentDataGrid_PreviewMouseRightButtonDown;

            // The channel must be set before Refresh, because the refresh loads its records
            // through it.
            this.operatorGrid.Communication = CloudCmdHelper.Communication;
            this.operatorGrid.Refresh();
        }

        void CurrentGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            object record = this.CurrentGrid.SelectedItem;
            // Opens the editor only when a row is selected and the user holds the Modify privilege
            // for user management. Otherwise the double-click does nothing.
            if (record != null && LKPrivilegeHelper.Single.CheckPrivilege(PrivilegeType.UserManager, PrivilegeTag.Modify))
            {
                LKEditOperatorDialog editDlg = new LKEditOperatorDialog(BusinessType.Modify, record as OperatorRecord);
                editDlg.ShowDialog();
            }

        }

        private void CurrentDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the row under the cursor. It is null when the click lands on an empty area,
            // and the menu then offers only Add.
            BaseNotifyPropertyChanged record = this.CurrentGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));

            ContextMenu contextMenu = null;
            // The menu is rebuilt on every right-click, so its items match the row clicked at that
            // moment.
            contextMenu = new ContextMenu();

            MenuItem menuItem = null;

            //新增菜单
            List<OperatorRecord> recordList = new List<OperatorRecord>();
            menuItem = new MenuItem();
            menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key62);
            // Add is always offered. The privilege is checked when the item is clicked, and the
            // grid reloads only if the dialog returns OK.
            menuItem.Click += (o, ex) =>
            {
                if (LKPrivilegeHelper.Single.CheckPrivilege(PrivilegeType.UserManager, PrivilegeTag.Modify))
                {
                    LKEditOperatorDialog editDlg = new LKEditOperatorDialog(BusinessType.Add);
                    editDlg.ShowDialog((dialogResultArgs) =>
                    {
                        if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                        {
                            this.operatorGrid.Refresh();
                        }
                    });
                }
            };
            contextMenu.Items.Add(menuItem);

            if (record != null && record != null)
            {
                // Picks the targets. If only one row is selected, or the clicked row is not part
                // of the selection, only the clicked row is used; otherwise the whole selection
                // is. Example: with three rows selected, right-clicking one of them gives three
                // targets, while right-clicking an unselected row gives one.
                if (this.CurrentGrid.SelectedItems.Count == 1 || !this.CurrentGrid.SelectedItems.Contains(record))
                {
                    recordList.Add(record as OperatorRecord);
                }
                else
                {
                    foreach (OperatorRecord item in this.CurrentGrid.SelectedItems)
                    {
                        recordList.Add(item);
                    }
                }

                // Modify is offered only for a single target.
                if (recordList.Count == 1)
                {
                    //修改菜单
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                    menuItem.Click += (o, ex) =>
                    {
                        if (LKPrivilegeHelper.Single.CheckPrivilege(PrivilegeType.UserManager, PrivilegeTag.Modify))
                        {
                            LKEditOperatorDialog editDlg = new LKEditOperatorDialog(BusinessType.Modify, recordList[0]);
                            editDlg.ShowDialog((dialogArgs) =>
                            {
                                if (dialogArgs.DialogResult == DialogResultEx.OK)
                                {
                                    this.operatorGrid.Refresh();
                                }
                            });
                        }
                    };
                    contextMenu.Items.Add(menuItem);
                }

                if (recordList.Count >= 1)
                {
                    //删除菜单
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    menuItem.Click += (o, ex) =>
                    {
                        if (LKPrivilegeHelper.Single.CheckPrivilege(PrivilegeType.UserManager, PrivilegeTag.Delete))
                        {
                            // Each record gets its own delete command, and the next one is started
                            // only through nextAction in the success branch. On an error, the
                            // record's name and the error text are shown and nextAction is not
                            // called.
                            CommFunction.AsynForeachList<OperatorRecord>(recordList,
                             (itemRecord, nextAction) =>
                             {
                                 // The record is identified to the cloud command by its TypeID and
                                 // ID pair.
                                 CloudCmdHelper.Cmd0x500B((resultCode) =>
                                 {
                                     if (resultCode.IsError())
                                     {
                                         MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1296), itemRecord.Name, LanguageManager.GetString(resultCode)));
                                     }
                                     else
                                     {
                                         nextAction();
                                     }
                                 }, new IdentityGUID(itemRecord.TypeID, itemRecord.ID));
                             }, () =>
                             {
                                 // The completion step shows a success message and reloads the
                                 // grid so the deleted rows disappear.
                                 MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key72));
                                 this.operatorGrid.Refresh();
                             });
                        }
                    };
                    contextMenu.Items.Add(menuItem);
                }
            }

            // Assigning the menu here, while the button is still down, puts it in place before the
            // grid opens a context menu for this click.
            this.CurrentGrid.ContextMenu = contextMenu;
        }

        /// <summary>
        /// 更新界面按钮可用性
        /// </summary>
        void CurrentGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //获取有几个记录被选中
            this.ModifyEnabled = this.CurrentGrid.SelectedItems.Count == 1;
            // Example: with no row selected both flags are false, with one row selected both are
            // true, and with three rows selected only DeleteEnabled is true.
            this.DeleteEnabled = this.CurrentGrid.SelectedItems.Count > 0;
        }

        #endregion

    }
}

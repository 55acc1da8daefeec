/*
 * Shows a popup with a grid of operator records and lets the user add, modify and delete them,
 * with each action gated by a UserManager privilege check. On load it gives the grid the shared
 * command communication and refreshes it, and a successful add, edit or full delete refreshes it
 * again. chk_Per_Checked and chk_Per_UnChecked check or clear every record. chk_Per_Checked2 sets
 * PerChkBox to checked when all records are checked and to unchecked when none are. After each of
 * these, ModifyEnabled becomes true for exactly one checked record and DeleteEnabled for at least
 * one. Deletion sends one command per checked record, one after another.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// UserManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class UserManagerDialog : BasePopupWindow
    {
        /// <summary>
        /// Defaults to false, so deleting starts disabled until a check handler runs.
        /// </summary>
        public static readonly DependencyProperty DeleteEnabledProperty
            = DependencyProperty.Register("DeleteEnabled", typeof(Boolean), typeof(UserManagerDialog),
                                          new PropertyMetadata(false));

        /// <summary>
        /// Defaults to false, and is true only while exactly one record is checked.
        /// </summary>
        public static readonly DependencyProperty ModifyEnabledProperty
            = DependencyProperty.Register("ModifyEnabled", typeof(Boolean), typeof(UserManagerDialog),
                                          new PropertyMetadata(false));

        public UserManagerDialog()
        {
            InitializeComponent();

            Loaded += UserManagerDialog_Loaded;
        }

        /// <summary>
        /// The handlers read this grid's ItemsSource as an ObservableCollection of
        /// BaseNotifyPropertyChanged; any other source type is treated as an empty list.
        /// </summary>
        public BaseDataGrid CurrentGrid
        {
            get
            {
                return operatorGrid.CurrentDataGrid;
            }
        }

        /// <summary>
        /// Set by CheckBox_Loaded1 when that check box loads; chk_Per_Checked2 dereferences it, so
        /// that box must have loaded first.
        /// </summary>
        public CheckBox PerChkBox { get; private set; }

        /// <summary>
        /// 选择的数据能否删除，即是不是有选择的数据
        /// </summary>
        public bool DeleteEnabled
        {
            get
            {
                return (bool)GetValue(DeleteEnabledProperty);
            }
            set
            {
                SetValue(DeleteEnabledProperty, value);
            }
        }

        public bool ModifyEnabled
        {
            get
            {
                return (bool)GetValue(ModifyEnabledProperty);
            }
            set
            {
                SetValue(ModifyEnabledProperty, value);
            }
        }

        private void UserManagerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself because WPF can raise Loaded more than once, which would otherwise
            // attach the double-click handler again and refresh twice.
            Loaded -= UserManagerDialog_Loaded;

            CurrentGrid.MouseDoubleClick += CurrentGrid_MouseDoubleClick;
            // The communication is assigned before the first Refresh so that the refresh has the
            // command channel.
            operatorGrid.Communication = YKTCmdHelper.Communication;
            operatorGrid.Refresh();
        }

        /// <summary>
        /// Double-click opens the edit dialog directly, after the same Modify privilege check the
        /// button performs.
        /// </summary>
        void CurrentGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            object item = CurrentGrid.SelectedItem;

            // Double-click edits the grid's selected item and ignores the check boxes.
            if (item != null && PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.UserManager, PrivilegeTag.Modify))
            {
                EditOperatorDialog editOperatorDialog = new EditOperatorDialog(BusinessType.Modify, item as OperatorRecord);
                editOperatorDialog.ShowDialog(dialogArgs =>
                {
                    if (dialogArgs.DialogResult == DialogResultEx.OK)
                    {
                        operatorGrid.Refresh();
                    }
                });
            }
        }

        private void CurrentDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            this.PerChkBox = sender as CheckBox;
        }

        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            System.Collections.ObjectModel.ObservableCollection<Selnetix.Comm.BaseNotifyPropertyChanged> collection = CurrentGrid.ItemsSource as System.Collections.ObjectModel.ObservableCollection<Selnetix.Comm.BaseNotifyPropertyChanged>;
            // Every item must be an OperatorRecord, since Cast throws when it reaches one that is
            // not; a null source gives an empty sequence, so both flags end up false.
            IEnumerable<OperatorRecord> filterItems = collection != null ? collection.Cast<OperatorRecord>() : Enumerable.Empty<OperatorRecord>();

            if (collection != null && collection.Count > 0)
            {
                filterItems.ToList().ForEach(a => a.IsChecked = true);
            }

            // With three records all checked, ModifyEnabled becomes false and DeleteEnabled true;
            // with a single record, both become true.
            this.ModifyEnabled = filterItems.Count(c => c.IsChecked) == 1;
            this.DeleteEnabled = filterItems.Count(c => c.IsChecked) > 0;
        }

        private void chk_Per_UnChecked(object sender, RoutedEventArgs e)
        {
            System.Collections.ObjectModel.ObservableCollection<Selnetix.Comm.BaseNotifyPropertyChanged> collection = CurrentGrid.ItemsSource as System.Collections.ObjectModel.ObservableCollection<Selnetix.Comm.BaseNotifyPropertyChanged>;
            IEnumerable<OperatorRecord> filterItems = collection != null ? collection.Cast<OperatorRecord>() : Enumerable.Empty<OperatorRecord>();

            if (collection != null && collection.Count > 0)
            {
                filterItems.ToList().ForEach(a => a.IsChecked = false);
            }

            // After every record is cleared, both flags come out false.
            this.ModifyEnabled = filterItems.Count(c => c.IsChecked) == 1;
            this.DeleteEnabled = filterItems.Count(c => c.IsChecked) > 0;
        }

        private void chk_Per_Checked2(object sender, RoutedEventArgs e)
        {
            System.Collections.ObjectModel.ObservableCollection<Selnetix.Comm.BaseNotifyPropertyChanged> collection = CurrentGrid.ItemsSource as System.Collections.ObjectModel.ObservableCollection<Selnetix.Comm.BaseNotifyPropertyChanged>;
            IEnumerable<OperatorRecord> filterItems = collection != null ? collection.Cast<OperatorRecord>() : Enumerable.Empty<OperatorRecord>();

            if (collection != null && collection.Count > 0)
            {
                // With four records, four checked sets PerChkBox to true and none sets it to
                // false; two checked leaves it unchanged.
                int checkedCount = filterItems.ToList().Count(c => c.IsChecked);

                if (checkedCount == filterItems.ToList().Count)
                {
                    PerChkBox.IsChecked = true;
                }
                else if (filterItems.ToList().Count(c => c.IsChecked) == 0)
                {
                    PerChkBox.IsChecked = false;
                }
            }

            this.ModifyEnabled = filterItems.Count(c => c.IsChecked) == 1;
            this.DeleteEnabled = filterItems.Count(c => c.IsChecked) > 0;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // When the Add privilege check fails, this handler does nothing more.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.UserManager, PrivilegeTag.Add))
            {
                EditOperatorDialog editOperatorDialog = new EditOperatorDialog(BusinessType.Add);
                editOperatorDialog.ShowDialog(dialogResultArgs =>
                {
                    if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                    {
                        operatorGrid.Refresh();
                    }
                });
            }
        }

        /// <summary>
        /// 编辑操作员信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            var collection = CurrentGrid.ItemsSource as System.Collections.ObjectModel.ObservableCollection<Selnetix.Comm.BaseNotifyPropertyChanged>;

            if (collection != null && collection.Count > 0)
            {
                IEnumerable<OperatorRecord> filterItems = collection.Cast<OperatorRecord>();
                // Selection here comes from the IsChecked flags, not from the grid's SelectedItem
                // as in the double-click path.
                List<OperatorRecord> checkedList = filterItems.ToList().FindAll(c => c.IsChecked).ToList();

                // The privilege is checked only when exactly one record is checked; zero or
                // several checked show a message instead.
                if (checkedList.Count == 1)
                {
                    OperatorRecord checkedRecord = checkedList[0];

                    if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.UserManager, PrivilegeTag.Modify))
                    {
                        if (checkedRecord.IsChecked)
                        {
                            EditOperatorDialog editOperatorDialog = new EditOperatorDialog(BusinessType.Modify, checkedRecord);
                            editOperatorDialog.ShowDialog(dialogArgs =>
                            {
                                if (dialogArgs.DialogResult == DialogResultEx.OK)
                                {
                                    operatorGrid.Refresh();
                                }
                            });
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1297));
                        }
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2535));
                }
            }
        }


        /// <summary>
        /// 删除操作员点击事件
        /// </summary>
        /// <param name="snder"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object snder, RoutedEventArgs e)
        {
            var collection = CurrentGrid.ItemsSource as System.Collections.ObjectModel.ObservableCollection<Selnetix.Comm.BaseNotifyPropertyChanged>;

            // A null or empty list makes the click do nothing.
            if (collection != null && collection.Count > 0)
            {
                IEnumerable<OperatorRecord> filterItems = collection.Cast<OperatorRecord>();
                // The checked records are captured at click time; the list sent for deletion does
                // not change after the confirmation is shown.
                List<OperatorRecord> filterList = filterItems.ToList().FindAll(c => c.IsChecked).ToList();

                if (filterList != null && filterList.Count > 0)
                {
                    if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.UserManager, PrivilegeTag.Delete))
                    {
                        String msg = LanguageManager.GetString(CommKey.Comm_Key1298);
                        MessageBoxEx.ShowDialog(msg, Selnetix.CustomControl.MessageBoxButtons.YesNO, dialogResult =>
                        {
                            if (dialogResult == DialogResultEx.Yes)
                            {
                                // One Cmd0x0011 is sent per record, identified by its TypeID and
                                // ID. Only a success calls nextAction to move on. An error shows
                                // the record's name with the result text and does not call it. The
                                // final callback shows the completion message and refreshes the
                                // grid.
                                CommFunction.AsynForeachList(filterList, (itemRecord, nextAction) =>
                                {
                                    YKTCmdHelper.Cmd0x0011(resultCode =>
                                    {
                                        if (YKTResultCodeHelper.IsError(resultCode))
                                        {
                                            MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1296), itemRecord.Name, LanguageManager.GetString(resultCode)));
                                        }
                                        else
                                        {
                                            nextAction();
                                        }
                                    }, new IdentityGUID(itemRecord.TypeID, itemRecord.ID));
                                }, () =>
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key72));
                                    operatorGrid.Refresh();
                                });
                            }
                        });
                    }
                }
                else
                {
                    // Shown when the list is not empty but no record is checked.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1299));
                }
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window without setting any dialog result.
            Close();
        }
    }
}

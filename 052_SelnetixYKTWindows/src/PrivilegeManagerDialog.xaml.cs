/*
 * Lists all privilege objects held by PrivilegeHelper.Single in a grid and offers add, modify and
 * delete through a context menu rebuilt on each right-click, plus modify by double-click. The list
 * is built once the window loads and rebuilt whenever the helper raises PrivilegeChanged. Add and
 * modify only open EditPrivilegeDialog; this class itself changes the list only in Init and after
 * a successful delete. Add and modify first require the device and personnel tree helpers to
 * report IsFinished, then a passing CheckPrivilege for the matching tag. The object with ID 1 is
 * refused for modify and delete, and deletion is sent through YKTCmdHelper.Cmd0x0004.
 */
using System;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Selnetix.Language;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Linq;
using Selnetix.YKT.Comm;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.YKT.Windows
{
    public partial class PrivilegeManagerDialog : BasePopupWindowV2
    {
        public PrivilegeManagerDialog()
        {
            InitializeComponent();
            // Filling the list waits for Loaded rather than running in the constructor.
            this.Loaded += new RoutedEventHandler(PrivilegeManagerDialog_Loaded);
        }

        public static readonly DependencyProperty PrivilegeListProperty = DependencyProperty.Register(
            "PrivilegeList", typeof(ObservableCollection<PrivilegeObject>), typeof(PrivilegeManagerDialog),
            new PropertyMetadata());

        public ObservableCollection<PrivilegeObject> PrivilegeList
        {
            get { return (ObservableCollection<PrivilegeObject>)GetValue(PrivilegeListProperty); }
            set { SetValue(PrivilegeListProperty, value); }
        }

        private void PrivilegeManagerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so a later Loaded neither rebuilds the list again nor
            // adds a second PrivilegeChanged subscription.
            this.Loaded -= new RoutedEventHandler(PrivilegeManagerDialog_Loaded);
            Init();
            PrivilegeHelper.Single.PrivilegeChanged += (o, ex) =>
                {
                    Init();
                };
        }

        private void Init()
        {
            // A new collection replaces the property value instead of clearing the old one. Rows
            // follow the dictionary's enumeration order, and a null dictionary leaves the list
            // empty.
            PrivilegeList = new ObservableCollection<PrivilegeObject>();
            if (PrivilegeHelper.Single.PrivilegeObjectDic != null)
            {
                foreach (KeyValuePair<int, PrivilegeObject> kv in PrivilegeHelper.Single.PrivilegeObjectDic)
                {
                    PrivilegeList.Add(kv.Value);
                }
            }
        }

        private void Privilege_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The row under the pointer, or null when the click is not on a row; then the menu
            // offers only Add.
            BaseNotifyPropertyChanged baseNotify = privilegeGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu cm = null;
            {
                cm = new ContextMenu();
                MenuItem item = null;
                // Captured by the Modify and Delete click handlers, so their targets are fixed
                // when the menu is built, not when an item is clicked.
                List<PrivilegeObject> recordList = new List<PrivilegeObject>();

                item = new MenuItem();
                item.Header = LanguageManager.GetString(CommKey.Comm_Key62);
                item.Click += (o, ex) =>
                {
                    // Each of the two trees must have finished loading before the editor opens;
                    // otherwise a message is shown and nothing else happens.
                    if (!DeviceTreeHelper.Single.IsFinished)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1218));
                        return;
                    }

                    if (!PersonnelTreeHelper.Single.IsFinished)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1219));
                        return;
                    }


                    if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.PrivilegeManager, PrivilegeTag.Add, true))
                    {
                        EditPrivilegeDialog addDialog = new EditPrivilegeDialog(null);
                        // The editor gets a separate list built by ToList, so changes to that list
                        // do not alter PrivilegeList.
                        addDialog.PrivilegeObjectList = this.PrivilegeList.ToList();

                        addDialog.ShowDialog();
                    }
                };
                cm.Items.Add(item);

                if (baseNotify != null && baseNotify!=null)
                {
                    // Picks the targets. If one row is selected, or the clicked row is outside the
                    // selection, only the clicked row is used. So with three rows selected,
                    // right-clicking one of them targets all three, while right-clicking an
                    // unselected row targets just that row.
                    if (this.privilegeGrid.SelectedItems.Count == 1 || !this.privilegeGrid.SelectedItems.Contains(baseNotify))
                    {
                        recordList.Add(baseNotify as PrivilegeObject);
                    }
                    else
                    {
                        foreach (PrivilegeObject data in this.privilegeGrid.SelectedItems)
                        {
                            recordList.Add(data);
                        }
                    }

                    // Modify is offered only for a single target; with several targets the menu
                    // shows Add alone.
                    if (recordList.Count == 1)
                    {
                        item = new MenuItem();
                        item.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                        item.Click += (o, ex) =>
                        {
                            if (!DeviceTreeHelper.Single.IsFinished)
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1218));
                                return;
                            }

                            if (!PersonnelTreeHelper.Single.IsFinished)
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1219));
                                return;
                            }

                            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.PrivilegeManager, PrivilegeTag.Modify, true))
                            {
                                // The object with ID 1 is never opened for editing; a message is
                                // shown instead.
                                if (recordList[0].ID != 1)
                                {
                                    EditPrivilegeDialog editPrivilegeDialog = new EditPrivilegeDialog(recordList[0]);
                                    editPrivilegeDialog.PrivilegeObjectList = this.PrivilegeList.ToList();


                                    editPrivilegeDialog.ShowDialog();
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1220));
                                }
                            }
                        };
                        cm.Items.Add(item);
                    }


                    // Delete, like Modify, is offered only for a single target.
                    if (recordList.Count == 1)
                    {
                        item = new MenuItem();
                        item.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                        item.Click += (o, ex) =>
                        {
                            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.PrivilegeManager, PrivilegeTag.Delete, true))
                            {
                                // The confirmation answer arrives in a callback, and the ID 1
                                // check happens only after the user answers Yes.
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2537), MessageBoxButtons.YesNO, (dialogResult) =>
                                {
                                    if (dialogResult == DialogResultEx.Yes)
                                    {
                                        if (recordList[0].ID != 1)
                                        {
                                            // The row is removed only in the result callback and
                                            // only when the code is not an error; on an error the
                                            // localized reason is logged and the list is left
                                            // unchanged.
                                            YKTCmdHelper.Cmd0x0004((resultCode) =>
                                            {
                                                if (YKTResultCodeHelper.IsError(resultCode))
                                                {
                                                    Log.WriteLog(string.Format("删除授权对象失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                                                    return;
                                                }

                                                PrivilegeList.Remove(recordList[0]);
                                            }, (recordList[0] as BaseObject).Identity);
                                        }
                                        else
                                        {
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2259));
                                        }
                                    }
                                });
                            }
                        };
                        cm.Items.Add(item);
                    }
                }
            }
            // The menu is replaced on every right-button press, before it opens, so its items
            // always match the row under the pointer.
            this.privilegeGrid.ContextMenu = cm;
        }

        private void privilegeGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The tree checks come before the row lookup, so the message appears even when the
            // double-click is not on a row.
            if (!DeviceTreeHelper.Single.IsFinished)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1218));
                return;
            }

            if (!PersonnelTreeHelper.Single.IsFinished)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1219));
                return;
            }

            BaseNotifyPropertyChanged baseNotify = privilegeGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            if (baseNotify != null)
            {
                if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.PrivilegeManager, PrivilegeTag.Modify, true))
                {
                    PrivilegeObject privilegeObject = baseNotify as PrivilegeObject;
                    // Same rule as the context menu: the object with ID 1 cannot be edited.
                    if (privilegeObject.ID != 1)
                    {
                        EditPrivilegeDialog editPrivilegeDialog = new EditPrivilegeDialog(privilegeObject);
                        editPrivilegeDialog.PrivilegeObjectList = this.PrivilegeList.ToList();

                        editPrivilegeDialog.ShowDialog();
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1220));
                    }
                }
            }
        }

        /// <summary>
        /// OK only closes; nothing is saved here, since changes go through the editor and the
        /// delete command.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}

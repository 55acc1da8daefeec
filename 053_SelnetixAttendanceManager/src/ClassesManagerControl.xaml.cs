/*
 * Lists attendance classes records in a grid and offers add, modify and delete. The list shown is
 * always rebuilt by Init from AttendanceClassesHelper.Single.ClassesDic. After the first Loaded
 * event, each ClassesChanged event from that helper calls Init again. The dialogs and delete
 * commands therefore never edit ClassesList directly; the grid picks up their results through that
 * event. Add and modify open ClassesDialog after a privilege check, and delete sends Cmd0x0004 for
 * each chosen record in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;

using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// ClassesManagerControl.xaml 的交互逻辑
    /// </summary>
    public partial class ClassesManagerControl : UserControl, IAttendanceModuleControl
    {
        public static readonly DependencyProperty ClassesListProperty =
           DependencyProperty.Register("ClassesList", typeof(ObservableCollection<AttendanceClasses>), typeof(ClassesManagerControl));

        public ObservableCollection<AttendanceClasses> ClassesList
        {
            get { return (ObservableCollection<AttendanceClasses>)GetValue(ClassesListProperty); }
            set { SetValue(ClassesListProperty, value); }
        }

        public ClassesManagerControl()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SchedualManagerControl_Loaded);
        }

        /// <summary>
        /// The handler detaches itself, so each control instance subscribes to ClassesChanged only
        /// once, even if Loaded fires again.
        /// </summary>
        private void SchedualManagerControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(SchedualManagerControl_Loaded);
            AttendanceClassesHelper.Single.ClassesChanged += (o, ex) =>
            {
                this.Init();
            };
        }

        /// <summary>
        /// Builds a new context menu on every right-click. Where no row lies under the cursor, the
        /// menu is left empty.
        /// </summary>
        private void classesGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            BaseNotifyPropertyChanged dragObj = classesGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));

            ContextMenu contentmenu = null;
            contentmenu = new ContextMenu();
            MenuItem menuitem = null;

            List<AttendanceClasses> recordList = new List<AttendanceClasses>();
            if (dragObj != null)
            {
                // With one selected row, or a right-click on a row outside the selection, the menu
                // acts on that row alone. Otherwise it acts on the whole selection; for example,
                // with three rows selected, right-clicking one of them targets all three.
                if (classesGrid.SelectedItems.Count == 1 || !classesGrid.SelectedItems.Contains(dragObj))
                {
                    recordList.Add(dragObj as AttendanceClasses);
                }
                else
                {
                    foreach (AttendanceClasses item in classesGrid.SelectedItems)
                    {
                        recordList.Add(item);
                    }
                }
                #region 修改
                // Modify is offered only for a single record, because ClassesDialog edits one
                // object.
                if (recordList.Count == 1)
                {
                    menuitem = new MenuItem();
                    menuitem.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                    menuitem.Click += (o, ex) =>
                    {
                        if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager,
                            PrivilegeTag.Modify, true))
                        {
                            ClassesDialog dlg = new ClassesDialog(recordList[0]);
                            dlg.ShowDialog(null);
                        }
                    };
                    contentmenu.Items.Add(menuitem);
                }
                #endregion
                #region 删除
                if (recordList.Count >= 1)
                {
                    menuitem = new MenuItem();
                    menuitem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    menuitem.Click += (o, ex) =>
                    {
                        if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager,
                            PrivilegeTag.Delete, true))
                        {

                            // Deletions run one at a time, and the next starts only when
                            // nextAction is called. A record with ID 1 is refused with a message,
                            // then skipped. When the server returns an error, the handler returns
                            // without calling nextAction, so the chain does not move on to later
                            // records.
                            recordList.AsynForeachList<AttendanceClasses>((deleteObj, nextAction) =>
                            {
                                if (deleteObj.ID == 1)
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key852),
                                        (dialogResult) =>
                                        {
                                            nextAction();
                                        });
                                    return;
                                }

                                YKTCmdHelper.Cmd0x0004(resultCode =>
                                {
                                    if (resultCode.IsError())
                                    {
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key853),
                                            deleteObj.Name, LanguageManager.GetString(resultCode)));
                                        return;
                                    }
                                    nextAction();
                                }, deleteObj.Identity);
                            }, () =>
                            {
                                // Called by AsynForeachList as its completion callback.
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key779));
                            });

                        }
                    };
                    contentmenu.Items.Add(menuitem);
                }
                #endregion
            }
            classesGrid.ContextMenu = contentmenu;
        }

        private void btnAddClasses_Click(object sende, RoutedEventArgs e)
        {
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager,
                        PrivilegeTag.Add, true))
            {
                ClassesDialog dlg = new ClassesDialog();
                dlg.ShowDialog(null);
            }
        }

        /// <summary>
        /// Double-clicking a row opens the same edit dialog as the Modify menu item. Any exception
        /// is logged with its message only.
        /// </summary>
        private void classesGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                BaseNotifyPropertyChanged dragObj = classesGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
                if (dragObj != null)
                {
                    if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager,
                        PrivilegeTag.Modify, true))
                    {
                        ClassesDialog dlg = new ClassesDialog(dragObj as AttendanceClasses);
                        dlg.ShowDialog(null);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex.Message, LogLevel.Error);
            }
        }

        /// <summary>
        /// A new collection replaces the old one instead of clearing it, and the bound grid follows
        /// the property change. The order follows the helper dictionary's enumeration.
        /// </summary>
        public void Init()
        {
            var dic = AttendanceClassesHelper.Single.ClassesDic;

            ClassesList = new ObservableCollection<AttendanceClasses>();
            if (dic != null && dic.Count > 0)
            {
                dic.ToList().ForEach(c =>
                {
                    ClassesList.Add(c.Value);
                });
            }
        }

        public AttendanceModuleType CurrentModuleType
        {
            get { return AttendanceModuleType.Classes; }
        }

        /// <summary>
        /// Holds no resources and does no work.
        /// </summary>
        public void Dispose()
        {

        }

    }
}

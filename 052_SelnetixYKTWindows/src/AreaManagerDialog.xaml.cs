/*
 * Shows the areas in a grid and keeps the grid's collection in step with the area commands. Init
 * replaces AreaManagerRecordList with an empty collection and fills it from the records passed to
 * the Cmd0x0025 callback. Init runs on the first Loaded event and again whenever
 * SelectedAreaManagerDialog returns OK. That dialog receives AlreadyAddDoorDic, the doors already
 * held by any area, and both the toolbar button and the context menu open it only after the Modify
 * privilege check. Deleting needs the Delete privilege and a Yes answer; it sends the chosen
 * record IDs to Cmd0x0028 and removes those rows locally only when the result code is OK.
 */
using Selnetix.CustomControl;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// AreaManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AreaManagerDialog : Selnetix.CustomControl.BasePopupWindowV2
    {
        /// <summary>
        /// <para>Stores the value for the <see cref="AreaManagerRecordListProperty"/> dependency property.</para>
        /// </summary>
        public static readonly DependencyProperty AreaManagerRecordListProperty = DependencyProperty.Register(
            "AreaManagerRecordList", typeof(ObservableCollection<AreaManagerRecord>), typeof(AreaManagerDialog),
            new PropertyMetadata(null));

        public AreaManagerDialog()
        {
            this.InitializeComponent();
            // Loading is deferred to Loaded so the first Cmd0x0025 request starts only once the
            // window is shown.
            this.Loaded += AreaManagerDialog_Loaded;
        }

        /// <summary>
        /// 已添加到区域的门列表
        /// </summary>
        public HashSet<IdentityGUID> AlreadyAddDoorDic
        {
            get
            {
                // A new set is built on every read, so each dialog gets the door assignments as
                // they are at click time; a door listed by two records appears once, and a null or
                // empty list gives an empty set.
                HashSet<IdentityGUID> alreadyList = new HashSet<IdentityGUID>();
                if (AreaManagerRecordList != null && AreaManagerRecordList.Count > 0)
                {
                    // Records whose DoorList is null are skipped instead of throwing.
                    AreaManagerRecordList.ToList().ForEach(c => { if (c.DoorList != null) { c.DoorList.ForEach(d => alreadyList.Add(d.Identity)); } });
                }
                return alreadyList;
            }
        }

        /// <summary>
        /// <para>Gets or sets the DependencyProperty value.For a description of this property, see the dependency property definition.</para>
        /// <para>Stores the value for the <see cref="AreaManagerRecordListProperty"/> dependency property.</para>
        /// </summary>
        public ObservableCollection<AreaManagerRecord> AreaManagerRecordList
        {
            get { return (ObservableCollection<AreaManagerRecord>)GetValue(AreaManagerRecordListProperty); }
            set { SetValue(AreaManagerRecordListProperty, value); }
        }

        private void AreaManagerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first keeps Init to a single run, since WPF can raise Loaded again
            // when the window re-enters the visual tree.
            Loaded -= AreaManagerDialog_Loaded;
            Init();
        }

        /// <summary>
        /// 右键菜单功能
        /// </summary>
        private void fqh_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // item may be null, as the check below allows; then the menu offers only the add
            // entry.
            BaseNotifyPropertyChanged item = fqhGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu contextMenu = null;
            // The menu is rebuilt on each right-button press and assigned at the end, so its
            // entries always match the row under the cursor.
            contextMenu = new ContextMenu();
            MenuItem m0 = null;
            // Filled below and captured by the delete handler, so a later click acts on the rows
            // chosen at right-click time.
            List<AreaManagerRecord> recordList = new List<AreaManagerRecord>();

            //添加
            m0 = new MenuItem();
            m0.Header = LanguageManager.GetString(CommKey.Comm_Key62);//添加
            m0.Click += (o, ex) =>
            {
                if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AuthorizeManager, PrivilegeTag.Modify, true))
                {
                    SelectedAreaManagerDialog dialog = new SelectedAreaManagerDialog(AlreadyAddDoorDic);
                    // On OK the whole list is reloaded through Init rather than the new area being
                    // inserted locally.
                    dialog.ShowDialog(dialogResultArgs => { if (dialogResultArgs.DialogResult == DialogResultEx.OK) { Init(); } });
                }
            };
            contextMenu.Items.Add(m0);

            //删除
            if (item != null)
            {
                // The clicked row alone is the target when it is the only selection or lies
                // outside the selection. Example: with three rows selected, right-clicking one of
                // them targets all three; right-clicking an unselected row targets just that row.
                if (fqhGrid.SelectedItems.Count == 1 || !fqhGrid.SelectedItems.Contains(item))
                {
                    recordList.Add(item as AreaManagerRecord);
                }
                else
                {
                    foreach (AreaManagerRecord record in fqhGrid.SelectedItems)
                    {
                        recordList.Add(record);
                    }
                }

                if (recordList.Count >= 1)
                {
                    m0 = new MenuItem();
                    m0.Header = LanguageManager.GetString(CommKey.Comm_Key455);//删除
                    m0.Click += (o, ex) =>
                    {
                        if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AuthorizeManager, PrivilegeTag.Delete, true))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1921),
                                 MessageBoxButtons.YesNO, dialogResult =>
                                 {
                                     if (dialogResult == DialogResultEx.Yes)
                                     {
                                         // The IDs come from each record's CurrentObject and are
                                         // gathered only after the user confirms.
                                         List<int> idList = recordList.Select(c => c.CurrentObject.ID).ToList();
                                         YKTCmdHelper.Cmd0x0028(idList, resultCode =>
                                         {
                                             if (YKTResultCodeHelper.IsOK(resultCode))
                                             {
                                                 // The local list is touched only after an OK result;
                                                 // on failure every row stays and a message is shown
                                                 // instead.
                                                 CommFunction.AsynForeachList(recordList, (recordItem, nextAction) =>
                                                 {
                                                     // Rows are matched by CurrentObject.ID, not by
                                                     // reference, and are read from the current
                                                     // AreaManagerRecordList, so after Init has swapped
                                                     // in new record objects the matching row is still
                                                     // found; an ID with no row gives -1 and is skipped.
                                                     int removeIndex = AreaManagerRecordList.ToList().FindIndex(c => c.CurrentObject.ID == recordItem.CurrentObject.ID);
                                                     if (removeIndex != -1)
                                                     {
                                                         AreaManagerRecordList.RemoveAt(removeIndex);
                                                     }
                                                     // Each step calls nextAction so AsynForeachList can
                                                     // go on; the final lambda runs after the last
                                                     // record.
                                                     nextAction.Invoke();
                                                 }, () =>
                                                 {
                                                     MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key72));//删除成功
                                                 });
                                             }
                                             else
                                             {
                                                 // The message joins the failure prefix and the
                                                 // localized text for the returned result code.
                                                 MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1848) + LanguageManager.GetString(resultCode));//删除失败，失败原因：
                                             }
                                         });
                                     }
                                 });
                        }
                    };
                    contextMenu.Items.Add(m0);
                }
            }
            fqhGrid.ContextMenu = contextMenu;
        }

        /// <summary>
        /// 添加区域
        /// </summary>
        private void btnAddAreaManager_Click(object sender, RoutedEventArgs e)
        {
            // This button follows the same privilege check and reload-on-OK path as the context
            // menu's add entry.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AuthorizeManager, PrivilegeTag.Modify, true))
            {
                SelectedAreaManagerDialog dialog = new SelectedAreaManagerDialog(AlreadyAddDoorDic);
                dialog.ShowDialog(dialogResultArgs => { if (dialogResultArgs.DialogResult == DialogResultEx.OK) { Init(); } });
            }
        }

        private void Init()
        {
            // The new empty collection is assigned before the request is sent, so the grid clears
            // at once. The records are appended in the callback, and a non-OK result leaves the
            // grid empty.
            AreaManagerRecordList = new ObservableCollection<AreaManagerRecord>();
            YKTCmdHelper.Cmd0x0025((resultCode, areaObjList) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    areaObjList.ForEach(c =>
                    {
                        // Each returned area object is wrapped by AreaManagerRecord.Create before
                        // it is appended.
                        AreaManagerRecord item = AreaManagerRecord.Create(c);
                        AreaManagerRecordList.Add(item);
                    });
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1849) + LanguageManager.GetString(resultCode));
                }
            });
        }
    }
}

/*
 * The dialog shows the privilege objects held by LKPrivilegeHelper.Single in a grid and offers
 * add, edit and delete through a context menu rebuilt on every right mouse press. The list is
 * rebuilt from the helper's dictionary on first load and again on each PrivilegeChanged event. The
 * dialog itself never inserts new or edited records, so those appear only when that event fires.
 * Deletion sends one cloud command per chosen record and removes the record from the bound list
 * when its command succeeds, then shows a single closing message. OK simply closes the window.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// LKPrivilegeManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class LKPrivilegeManagerDialog : BasePopupWindowV2
    {
        #region Fields

        /// <summary>
        /// The collection is a dependency property so the grid's binding picks up each new
        /// collection that Init assigns.
        /// </summary>
        public static readonly DependencyProperty PrivilegeListProperty = DependencyProperty.Register("PrivilegeList", typeof(ObservableCollection<Selnetix.DataStructure.PrivilegeObject>), typeof(LKPrivilegeManagerDialog), new PropertyMetadata(null));

        #endregion

        #region Constructors

        public LKPrivilegeManagerDialog()
        {
            this.InitializeComponent();

            this.Loaded += new RoutedEventHandler(PrivilegeManagerDialog_Loaded);
        }

        #endregion

        #region Properties

        /// <summary>
        /// 授权自动绑定
        /// </summary>
        public ObservableCollection<PrivilegeObject> PrivilegeList
        {
            get { return (ObservableCollection<PrivilegeObject>)this.GetValue(PrivilegeListProperty); }
            set { this.SetValue(PrivilegeListProperty, value); }
        }

        #endregion

        #region Events

        private void PrivilegeManagerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself so the first list load and the PrivilegeChanged
            // subscription happen once, even if Loaded fires again.
            this.Loaded -= new RoutedEventHandler(PrivilegeManagerDialog_Loaded);

            this.Init();
            LKPrivilegeHelper.Single.PrivilegeChanged += delegate(object o, EventArgs ex)
            {
                this.Init();
            };
        }

        private void Init()
        {
            // A new collection replaces the old one instead of being cleared, so the grid sees one
            // property change. With a null dictionary the grid shows an empty list.
            this.PrivilegeList = new ObservableCollection<Selnetix.DataStructure.PrivilegeObject>();

            if (LKPrivilegeHelper.Single.PrivilegeObjectDic != null)
            {
                // Records are added in the dictionary's enumeration order, and the Int32 keys are
                // not used.
                foreach (KeyValuePair<Int32, Selnetix.DataStructure.PrivilegeObject> pair in LKPrivilegeHelper.Single.PrivilegeObjectDic)
                {
                    this.PrivilegeList.Add(pair.Value);
                }
            }
        }

        private void Privilege_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // When no row is resolved and record is null, the menu holds only the add item.
            BaseNotifyPropertyChanged record = this.privilegeGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            var contextMenu = new System.Windows.Controls.ContextMenu();
            MenuItem menuItem = null;

            #region 新增

            {
                menuItem = new MenuItem();
                menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key62);
                menuItem.Click += delegate(object o, RoutedEventArgs ex)
                {
                    if (LKPrivilegeHelper.Single.CheckPrivilege(PrivilegeType.PrivilegeManager, PrivilegeTag.Add, true))
                    {
                        // Null gives the edit dialog no existing record to edit.
                        var dialog = new LKEditPrivilegeDialog(null);
                        dialog.ShowDialog();
                    }
                };

                contextMenu.Items.Add(menuItem);
            }

            #endregion

            if (record != null)
            {
                #region 变量定义

                List<Selnetix.DataStructure.PrivilegeObject> recordList = new List<Selnetix.DataStructure.PrivilegeObject>();

                #endregion

                #region 数据准备

                // Right-clicking a row outside the selection, or when only one row is selected,
                // acts on that row alone. Right-clicking inside a multi-row selection acts on the
                // whole selection. Example: with A, B and C selected, right-clicking B gives [A,
                // B, C], while right-clicking D gives [D].
                if (this.privilegeGrid.SelectedItems.Count == 1 || !this.privilegeGrid.SelectedItems.Contains(record))
                {
                    recordList.Add(record as Selnetix.DataStructure.PrivilegeObject);
                }
                else
                {
                    foreach (Selnetix.DataStructure.PrivilegeObject itemRecord in this.privilegeGrid.SelectedItems)
                    {
                        recordList.Add(itemRecord);
                    }
                }

                #endregion

                #region 编辑

                {
                    // Edit is offered only for a single record. Right-clicking one of two selected
                    // rows shows add and delete but no edit.
                    if (recordList.Count == 1)
                    {
                        menuItem = new MenuItem();
                        menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                        menuItem.Click += delegate(object o, RoutedEventArgs ex)
                        {
                            if (LKPrivilegeHelper.Single.CheckPrivilege(PrivilegeType.PrivilegeManager, PrivilegeTag.Modify, true))
                            {
                                // recordList is captured when the menu is built, so the record
                                // edited is the one chosen at right-click time.
                                var dialog = new LKEditPrivilegeDialog(recordList[0]);
                                dialog.ShowDialog();
                            }
                        };
                        contextMenu.Items.Add(menuItem);
                    }
                }

                #endregion

                #region 删除
                {
                    if (recordList.Count >= 1)
                    {
                        menuItem = new MenuItem();
                        menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                        menuItem.Click += delegate(object o, RoutedEventArgs ex)
                        {
                            if (LKPrivilegeHelper.Single.CheckPrivilege(PrivilegeType.PrivilegeManager, PrivilegeTag.Delete, true))
                            {
                                // Each record's callback gets nextAction. Every branch below calls
                                // it exactly once, either after the cloud reply or straight away
                                // for the skipped record, and the closing lambda shows the
                                // completion message.
                                CommFunction.AsynForeachList<Selnetix.DataStructure.PrivilegeObject>(recordList, (itemRecord, nextAction) =>
                                {
                                    //如果不是admin授权对象
                                    if (itemRecord.ID != 1)
                                    {
                                        // The record's Identity is the command argument. On an
                                        // error result the failure is only logged and the record
                                        // stays in the grid.
                                        CloudCmdHelper.Cmd0x5004((resultCode2) =>
                                        {
                                            if (CloudResultCodeHelper.IsError(resultCode2))
                                            {
                                                Log.WriteLog(String.Format("删除授权对象失败 原因：{0}", LanguageManager.GetString(resultCode2)), LogLevel.Error);
                                            }
                                            else
                                            {
                                                // A successful deletion removes only that record
                                                // from the list.
                                                this.PrivilegeList.Remove(itemRecord);
                                            }

                                            nextAction();
                                        }, itemRecord.Identity);
                                    }
                                    else
                                    {
                                        // This record is skipped without any command but still
                                        // advances to the next one, so it stays in the list.
                                        nextAction();
                                    }
                                }, () =>
                                {
                                    // This message is shown after the loop whether or not any
                                    // deletion failed.
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key72));
                                });
                            }
                        };
                        contextMenu.Items.Add(menuItem);
                    }
                }
                #endregion
            }

            // The menu is assigned during the preview press, so the context menu that then opens
            // is the one just built for this click.
            this.privilegeGrid.ContextMenu = contextMenu;
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // OK only closes the window, because deletions were already sent when each menu action
            // ran.
            this.Close();
        }
        #endregion
    }
}

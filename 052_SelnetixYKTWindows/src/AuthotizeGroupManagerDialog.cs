/*
 * Lists authorize groups fetched by Cmd0x002F and lets the user add or delete them through a
 * right-click menu on fqhGrid. Init rebuilds the bound list; it runs once on load and again when
 * the add dialog closes with OK. Each right-button press builds a new menu for the row under the
 * pointer. Delete asks for confirmation, sends the chosen rows' IDs through Cmd0x0032, and on an
 * OK code removes the matching rows from the bound list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// AuthotizeGroupManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AuthotizeGroupManagerDialog : BasePopupWindowV2
    {
        /// <summary>
        /// Rows shown in fqhGrid; Init assigns a new collection on every call, so a reload discards
        /// the previous rows.
        /// </summary>
        public static readonly DependencyProperty AuthorizeGroupManagerRecordListProperty = DependencyProperty.Register("AuthorizeGroupManagerRecordList", typeof(ObservableCollection<AuthorizeGroupManagerRecord>), typeof(AuthotizeGroupManagerDialog), new PropertyMetadata(null));
        public ObservableCollection<AuthorizeGroupManagerRecord> AuthorizeGroupManagerRecordList
        {
            get { return (ObservableCollection<AuthorizeGroupManagerRecord>)GetValue(AuthorizeGroupManagerRecordListProperty); }
            set { this.SetValue(AuthorizeGroupManagerRecordListProperty, value); }
        }

        public AuthotizeGroupManagerDialog()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(AuthotizeGroupManagerDialog_Loaded);
        }

        /// <summary>
        /// Unsubscribes before calling Init so that Loaded triggers it only once; later reloads
        /// come from the add dialog.
        /// </summary>
        void AuthotizeGroupManagerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(AuthotizeGroupManagerDialog_Loaded);
            this.Init();
        }

        /// <summary>
        /// Builds a new context menu on every right-button press and assigns it to the grid, so its
        /// items match the row under the pointer at that moment.
        /// </summary>
        private void fqh_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // GetRow gives the row under the pointer, or null over an empty area; in the null case
            // the menu offers only the add item.
            BaseNotifyPropertyChanged baseNotifyPropertyChanged = fqhGrid.GetRow(sender, e.GetPosition(sender as System.Windows.Controls.ItemsControl));
            System.Windows.Controls.ContextMenu contextMenu = null;
            contextMenu = new System.Windows.Controls.ContextMenu();
            System.Windows.Controls.MenuItem menuItem = null;
            List<AuthorizeGroupManagerRecord> recordList = new List<AuthorizeGroupManagerRecord>();

            {
                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key62);
                menuItem.Click += (object o, RoutedEventArgs ex) =>
                {
                    SelectedAuthorizeGroupManagerDialog dialog = new SelectedAuthorizeGroupManagerDialog();
                    // The grid is reloaded only when the add dialog closes with OK.
                    dialog.ShowDialog((dialogResultArgs) =>
                    {
                        if (dialogResultArgs.DialogResult == Selnetix.CustomControl.DialogResultEx.OK)
                        {
                            this.Init();
                        }
                    });
                };
                contextMenu.Items.Add(menuItem);
                if (baseNotifyPropertyChanged != null)
                {
                    // Pressing on a row that is part of a multi-row selection targets every
                    // selected row; otherwise only the pressed row is targeted. Example: with A, B
                    // and C selected, pressing on B targets all three, while pressing on an
                    // unselected D targets D alone.
                    if (fqhGrid.SelectedItems.Count <= 1 || !fqhGrid.SelectedItems.Contains(baseNotifyPropertyChanged))
                    {
                        recordList.Add(baseNotifyPropertyChanged as AuthorizeGroupManagerRecord);
                    }
                    else
                    {
                        foreach (AuthorizeGroupManagerRecord groupRecord in fqhGrid.SelectedItems)
                        {
                            recordList.Add(groupRecord);
                        }
                    }
                    if (recordList.Count >= 1)
                    {
                        menuItem = new System.Windows.Controls.MenuItem();
                        menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                        menuItem.Click += (object o, RoutedEventArgs ex) =>
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1921), MessageBoxButtons.OKCancel, (dialogResult) =>
                            {
                                if (dialogResult == Selnetix.CustomControl.DialogResultEx.OK)
                                {
                                    // Sends the IDs of all target rows in one Cmd0x0032 call. Rows
                                    // are removed locally only on an OK code; otherwise the
                                    // Comm_Key2279 text joined with the result code's text is
                                    // shown and the grid is left unchanged.
                                    List<int> idList = recordList.Select((c) => { return c.CurrentObject.ID; }).ToList();
                                    YKTCmdHelper.Cmd0x0032(idList, (resultCode) =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode))
                                            {
                                                CommFunction.AsynForeachList<AuthorizeGroupManagerRecord>(recordList, (recordItem, nextAction) =>
                                                {
                                                    // Looks the row up by CurrentObject.ID in the
                                                    // current collection, so a row that is no longer
                                                    // there gives -1 and is skipped.
                                                    int index = AuthorizeGroupManagerRecordList.ToList().FindIndex((c) => { return c.CurrentObject.ID == recordItem.CurrentObject.ID; });
                                                    if (index != -1)
                                                    {
                                                        this.AuthorizeGroupManagerRecordList.RemoveAt(index);
                                                    }
                                                    nextAction();
                                                },
                                                () =>
                                                {
                                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key72));
                                                });
                                            }
                                            else
                                            {
                                                MessageBoxEx.ShowDialog(string.Concat(LanguageManager.GetString(CommKey.Comm_Key2279), LanguageManager.GetString(resultCode)));
                                            }
                                        });
                                }
                            });
                        };
                        contextMenu.Items.Add(menuItem);
                    }
                }
            }
            this.fqhGrid.ContextMenu = contextMenu;
        }

        private void Init()
        {
            AuthorizeGroupManagerRecordList = new ObservableCollection<AuthorizeGroupManagerRecord>();
            // Rows are added inside the Cmd0x002F callback; on a failing code the new list stays
            // empty, and the Comm_Key2280 text joined with the result code's text is shown.
            YKTCmdHelper.Cmd0x002F((resultCode, areaObjList) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    areaObjList.ForEach((c) =>
                    {
                        AuthorizeGroupManagerRecord record = AuthorizeGroupManagerRecord.Create(c);
                        AuthorizeGroupManagerRecordList.Add(record);
                    });
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Concat(LanguageManager.GetString(CommKey.Comm_Key2280), LanguageManager.GetString(resultCode)));
                }
            });
        }
    }
}

/*
 * Lets the user edit multi-card groups. Each group row's add button opens a multi-select personnel
 * dialog and appends people who have a card number to that group's Items, up to eight members.
 * Right-clicking a member grid builds a fresh context menu whose commands remove the targeted
 * members or empty the grid's bound collection. The group collection and a parameter visibility
 * value are exposed as dependency properties so they can be bound.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Selnetix.YKT.Windows;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.CustomControl;
using Selnetix.Comm;
using System.Windows.Controls.Primitives;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// BH804GroupControl.xaml 的交互逻辑
    /// </summary>
    public partial class BH804GroupControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Defaults to null, so the control holds no groups until a collection is assigned.
        /// </summary>
        public static readonly DependencyProperty MutiCardGroupListProperty = DependencyProperty.Register("MutiCardGroupList", typeof(ObservableCollection<MultiCardGroupRecord>),
            typeof(BH804GroupControl), new PropertyMetadata(null));
        public ObservableCollection<MultiCardGroupRecord> MutiCardGroupList
        {
            get { return (ObservableCollection<MultiCardGroupRecord>)GetValue(MutiCardGroupListProperty); }
            set { SetValue(MutiCardGroupListProperty, value); }
        }

        /// <summary>
        /// Defaults to Collapsed until a caller sets another value.
        /// </summary>
        public static readonly DependencyProperty ParamsVisibilityModeProperty = DependencyProperty.Register("ParamsVisibilityMode", typeof(Visibility),
            typeof(BH804GroupControl), new PropertyMetadata(Visibility.Collapsed));
        public Visibility ParamsVisibilityMode
        {
            get { return (Visibility)GetValue(ParamsVisibilityModeProperty); }
            set { SetValue(ParamsVisibilityModeProperty, value); }
        }

        public BH804GroupControl()
        {
            InitializeComponent();
        }
        
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's Tag carries the group row it belongs to; a Tag of another type
            // gives null and falls to the message branch below.
            MultiCardGroupRecord record = (sender as PathButton).Tag as MultiCardGroupRecord;
            // Eight is the member limit per group. A missing record or a full group shows the same
            // message as the in-loop overflow, and the dialog is never opened.
            if (record != null && record.Items.Count < 8)
            {
                SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(Selnetix.YKT.Windows.SelectedTreeType.Personnel, SelectedMode.Multi);
                // The selection is handled in this callback after the dialog closes; any result
                // other than OK leaves the group unchanged.
                dialog.ShowDialog(dialogResultArgs =>
                    {
                        if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                        {
                            if (dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                            {
                                foreach (var item in dialog.SelectedTreeNodeList)
                                {
                                    // The limit is rechecked for each person because the dialog
                                    // can return more people than there are free slots. Example:
                                    // with six members and three selected people who all have
                                    // cards, the first two fill slots seven and eight, and the
                                    // third shows the message and ends the loop.
                                    if (record.Items.Count < 8)
                                    {
                                        BasePeronnelInfo p = new BasePeronnelInfo();
                                        p.Init(item.Node.ObjectInfo as Personnel);
                                        // People without a card number are skipped silently and do
                                        // not use up a slot.
                                        if (!string.IsNullOrWhiteSpace(p.CardNo))
                                        {
                                            record.Items.Add(p);
                                        }
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key421));
                                        break;
                                    }
                                }
                            }
                        }
                    });
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key421));
            }
        }

        /// <summary>
        /// Rebuilds the grid's context menu on every right-button press so its commands target the
        /// row under the pointer at that moment; a press outside any row leaves an empty menu.
        /// </summary>
        private void mode_DataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            BaseDataGrid dataGrid = sender as BaseDataGrid;
            if (dataGrid == null)
            {
                return;
            }

            BaseNotifyPropertyChanged row = dataGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));

            System.Windows.Controls.ContextMenu cMenu = null;

            cMenu = new System.Windows.Controls.ContextMenu();

            MenuItem cMenuItem = null;

            List<BasePeronnelInfo> recordList = new List<BasePeronnelInfo>();

            if (row != null)
            {
                // A single selection, or a click on a row outside the current selection, targets
                // only the clicked row. A click inside a multi-row selection targets every
                // selected row.
                if (dataGrid.SelectedItems.Count == 1 || !dataGrid.SelectedItems.Contains(row))
                {
                    recordList.Add(row as BasePeronnelInfo);
                }
                else
                {
                    foreach (BasePeronnelInfo item in dataGrid.SelectedItems)
                    {
                        recordList.Add(item);
                    }
                }

                if (recordList.Count >= 1)
                {
                    cMenuItem = new MenuItem();

                    cMenuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);

                    // Removes each targeted member from the grid's bound collection by locating it
                    // with IndexOf; recordList was captured when the menu was built, not when the
                    // item is clicked.
                    cMenuItem.Click += delegate
                    {
                        ObservableCollection<BasePeronnelInfo> items = dataGrid.ItemsSource as ObservableCollection<BasePeronnelInfo>;

                        recordList.ForEach(c =>
                            {
                                int index = items.IndexOf(c);
                                items.RemoveAt(index);
                            });

                    };

                    cMenu.Items.Add(cMenuItem);

                    cMenuItem = new MenuItem();

                    cMenuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2266);

                    // The second command empties the whole bound collection, whichever rows were
                    // targeted.
                    cMenuItem.Click += delegate
                    {
                        ObservableCollection<BasePeronnelInfo> items = dataGrid.ItemsSource as ObservableCollection<BasePeronnelInfo>;
                        items.Clear();
                    };

                    cMenu.Items.Add(cMenuItem);
                }

            }
            // Assigned even when no row was hit, replacing any menu left from a previous press.
            dataGrid.ContextMenu = cMenu;
        }
    }
}

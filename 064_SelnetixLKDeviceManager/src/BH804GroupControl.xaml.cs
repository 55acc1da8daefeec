/*
 * Code-behind for two BH804 editors: a group editor that fills each multi-card group with up to
 * eight people picked in a tree dialog and removes rows through a right-click menu, and a
 * time-interval editor with a day count and an interval list. Data comes in through dependency
 * properties for XAML binding. The add button carries its target group in its Tag, and the grid
 * handlers edit the bound ObservableCollection in place, so bound views follow without a separate
 * refresh.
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
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.DataStructure;

namespace Selnetix.LK.DeviceManager
{
    /// <summary>
    /// BL分组控件
    /// </summary>
    public partial class BH804GroupControl : UserControl
    {
        /// <summary>
        /// 多卡组列表
        /// </summary>
        public ObservableCollection<MultiCardGroupRecord> MutiCardGroupList
        {
            get { return (ObservableCollection<MultiCardGroupRecord>)GetValue(MutiCardGroupListProperty); }
            set { SetValue(MutiCardGroupListProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so the list is null until a caller or binding supplies one.
        /// </summary>
        public static readonly DependencyProperty MutiCardGroupListProperty =
             DependencyProperty.Register("MutiCardGroupList", typeof(ObservableCollection<MultiCardGroupRecord>), typeof(BH804GroupControl));

        /// <summary>
        /// 参数可见模式
        /// </summary>
        public Visibility ParamsVisibilityMode
        {
            get { return (Visibility)GetValue(ParamsVisibilityModeProperty); }
            set { SetValue(ParamsVisibilityModeProperty, value); }
        }

        /// <summary>
        /// Defaults to Collapsed, so anything bound to this stays hidden until the host sets
        /// another value.
        /// </summary>
        public static readonly DependencyProperty ParamsVisibilityModeProperty =
             DependencyProperty.Register("ParamsVisibilityMode", typeof(Visibility), typeof(BH804GroupControl), new PropertyMetadata(Visibility.Collapsed));

        public BH804GroupControl()
        {
            this.InitializeComponent();
        }

        #region events

        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's Tag says which group the add applies to; a Tag that is not a
            // MultiCardGroupRecord gives null, which leads to the message branch below.
            var record = (sender as PathButton).Tag as MultiCardGroupRecord;
            // Eight members is the cap per group; a group already holding eight, or a missing
            // record, only shows the message.
            if (record != null && record.Items.Count < 8)
            {
                // Multi-select personnel picker whose result arrives through the callback, so the
                // group changes only when the dialog closes with Yes.
                var dialog = new SelectedTreeNodeDialog(SelectedTreeType.Personnel, SelectedMode.Multi);
                dialog.ShowDialog((dialogResultArgs) =>
                    {
                        if (dialogResultArgs.DialogResult == Selnetix.CustomControl.DialogResultEx.Yes)
                        {
                            if (dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                            {
                                foreach (var c in dialog.SelectedTreeNodeList)
                                {
                                    // The cap is checked again for each person because a selection
                                    // can overshoot it: with 6 members and 4 people chosen, two
                                    // are added, the third finds 8 and shows the message, and the
                                    // loop stops with the fourth left out.
                                    if (record.Items.Count < 8)
                                    {
                                        var info = new BasePeronnelInfo();
                                        info.Init(c.Node.ObjectInfo as Personnel);
                                        // People without a card number are skipped silently and do
                                        // not count toward the cap.
                                        if (!string.IsNullOrWhiteSpace(info.CardNo)) record.Items.Add(info);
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

        private void mode_DataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var dataGrid = sender as BaseDataGrid;
            if (dataGrid == null) return;

            // Finds the item under the pointer; a press on no row leaves the menu built below
            // empty.
            var row = dataGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));

            // A new menu is built on each right press, so its actions capture the rows this click
            // targets.
            var menu = new ContextMenu();
            MenuItem menuItem = null;
            List<BasePeronnelInfo> recordList = new List<BasePeronnelInfo>();
            if (row != null)
            {
                // Only the clicked row is targeted when the selection is a single row or does not
                // include it; a press inside a multi-row selection targets the whole selection.
                if (dataGrid.SelectedItems.Count == 1 || !dataGrid.SelectedItems.Contains(row))
                {
                    recordList.Add(row as BasePeronnelInfo);

                }
                else
                {
                    foreach (var item in dataGrid.SelectedItems) recordList.Add(item as BasePeronnelInfo);
                }
                if (recordList.Count >= 1)
                {
                    #region 删除
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    menuItem.Click += (o, ex) =>
                    {
                        var items = dataGrid.ItemsSource as ObservableCollection<BasePeronnelInfo>;
                        recordList.ForEach(c =>
                        {
                            // Each target is found by position in the grid's ItemsSource as it is
                            // at click time and removed one at a time.
                            var index = items.IndexOf(c);
                            items.RemoveAt(index);
                        });
                    };
                    menu.Items.Add(menuItem);
                    #endregion

                    #region 清空

                    menuItem = new MenuItem();
                    menuItem.Header = "清空";
                    // Unlike delete, this empties the whole bound collection, whatever rows were
                    // selected.
                    menuItem.Click += (o, ex) =>
                    {
                        var items = dataGrid.ItemsSource as ObservableCollection<BasePeronnelInfo>;
                        items.Clear();
                    };
                    menu.Items.Add(menuItem);
                    #endregion
                }
            }
            // Replaces any earlier menu, so the menu that opens belongs to this press.
            dataGrid.ContextMenu = menu;
        }
        #endregion

    }

    /// <summary>
    /// BL时间区间设置控件
    /// </summary>
    public partial class BH804TimeIntervalControl : UserControl
    {
        /// <summary>
        /// 数量
        /// </summary>
        public int Days
        {
            get { return (int)GetValue(DaysProperty); }
            set { SetValue(DaysProperty, value); }
        }

        /// <summary>
        /// Defaults to 7 when the host sets nothing.
        /// </summary>
        public static readonly DependencyProperty DaysProperty =
             DependencyProperty.Register("Days", typeof(int), typeof(BH804TimeIntervalControl), new PropertyMetadata(7));

        /// <summary>
        /// 时间区间表
        /// </summary>
        public ObservableCollection<TimeIntervalBH804Record> TimeIntervalList
        {
            get { return (ObservableCollection<TimeIntervalBH804Record>)GetValue(TimeIntervalListProperty); }
            set { SetValue(TimeIntervalListProperty, value); }
        }

        public static readonly DependencyProperty TimeIntervalListProperty =
             DependencyProperty.Register("TimeIntervalList", typeof(ObservableCollection<TimeIntervalBH804Record>), typeof(BH804TimeIntervalControl));

        public BH804TimeIntervalControl()
        {
            this.InitializeComponent();

            this.Loaded += new RoutedEventHandler(BH804TimeIntervalControl_Loaded);
        }

        private void BH804TimeIntervalControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself on its first run, so it fires at most once per instance.
            this.Loaded -= new RoutedEventHandler(BH804TimeIntervalControl_Loaded);
        }

        /// <summary>
        /// 设置TabControl的激活选项卡
        /// </summary>
        /// <param name="index"></param>
        public void SetTabControlIndex(int index = 0)
        {
            // Selects the tab at the given position in the XAML-declared tabControl; the default 0
            // is the first tab.
            tabControl.SelectedIndex = index;
        }
    }
}

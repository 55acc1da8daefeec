/*
 * Edits a list of time-interval records row by row, with one header check box for all rows and a
 * set of per-column check boxes collected as they load. Row buttons reset a row's time items,
 * spread the first item's start and end times across the row's other items, or copy the row into
 * every checked row, limited to the checked columns. The header box and the column boxes are
 * captured in Loaded handlers, so the check-all and copy logic only sees boxes that have already
 * loaded.
 */
using Selnetix.Comm;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Selnetix.CustomControl;
using Selnetix.Language;


namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// BH804TimeIntervalControlV3.xaml 的交互逻辑
    /// </summary>
    public partial class BH804TimeIntervalControlV3 : System.Windows.Controls.UserControl
    {
        public static readonly DependencyProperty TimeIntervalListProperty = DependencyProperty.Register("TimeIntervalList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>),
            typeof(BH804TimeIntervalControlV3), new PropertyMetadata(null));
        public ObservableCollection<TimeIntervalBH804RecordV2> TimeIntervalList
        {
            get { return (ObservableCollection<TimeIntervalBH804RecordV2>)GetValue(TimeIntervalListProperty); }
            set { SetValue(TimeIntervalListProperty, value); }
        }

        public BH804TimeIntervalControlV3()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(BH804TimeIntervalControl_Loaded);
        }

        void BH804TimeIntervalControl_Loaded(object sender, RoutedEventArgs e)
        {
           this.Loaded-=new RoutedEventHandler(BH804TimeIntervalControl_Loaded);
        }

        /// <summary>
        /// Set by CheckBoxTimeInterval_Loaded; it stays null until that box has loaded, and any
        /// later load replaces it.
        /// </summary>
        CheckBox TimeIntervalChkBox;

        /// <summary>
        /// Maps a column index, parsed from each column check box's Tag, to that box.
        /// CheckBoxTimeInterval_Loaded2 fills it, and the check-all handlers and copyRow_Click read
        /// it.
        /// </summary>
        Dictionary<int, CheckBox> ColumnChkDic = new Dictionary<int, CheckBox>();

        private void CheckBoxTimeInterval_Loaded(object sender, RoutedEventArgs e)
        {
            TimeIntervalChkBox = sender as CheckBox;
        }

        private void chk_AllTimeInterval_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the all box marks every record and every registered column box, so a copy
            // that follows covers all rows and all columns.
            TimeIntervalList.ToList().ForEach(c => c.IsChecked = true);

            if (ColumnChkDic.Count > 0)
            {
                foreach (var item in ColumnChkDic)
                {
                    item.Value.IsChecked = true;
                }
            }
        }

        private void chk_AllTimeInterval_UnChecked(object sender, RoutedEventArgs e)
        {
            TimeIntervalList.ToList().ForEach(c => c.IsChecked = false);

            if (ColumnChkDic.Count > 0)
            {
                foreach (var item in ColumnChkDic)
                {
                    item.Value.IsChecked = false;
                }
            }
        }

        private void chk_TimeInterval_Checked(object sender, RoutedEventArgs e)
        {
            var list = TimeIntervalList.ToList();
            var count = list.Count(c => c.IsChecked);
            // Only the extremes change the all box: all rows checked ticks it, none checked
            // unticks it, and a partial selection leaves it as it was.
            if (count == TimeIntervalList.Count)
            {
                TimeIntervalChkBox.IsChecked = true;
            }
            else if (count == 0)
            {
                TimeIntervalChkBox.IsChecked = false;
            }
        }

        private void copyRow_Click(object sender, RoutedEventArgs e)
        {
            TimeIntervalBH804RecordV2 record = (sender as PathButton).Tag as TimeIntervalBH804RecordV2;

            // A copy needs at least one checked row and at least one checked column; otherwise the
            // message is shown and nothing changes.
            if (TimeIntervalList.ToList().Count(c => c.IsChecked) > 0)
            {
                if (ColumnChkDic.ToList().Count(c => c.Value.IsChecked == true) > 0)
                {
                    List<TimeIntervalBH804RecordV2> list = TimeIntervalList.ToList().FindAll(c => c.IsChecked);

                    List<int> findList = ColumnChkDic.ToList().FindAll(c => c.Value.IsChecked == true).Select(c => c.Key).ToList();

                    // The clicked row is copied into each checked row, itself included if it is
                    // checked, along with the checked column indices. Example: with columns 1 and
                    // 3 checked, findList holds 1 and 3.
                    list.ForEach(c => { record.CopyTo(c, findList); });

                    return;
                }
            }

            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key435));
        }

        private void resetRow_Click(object sender, RoutedEventArgs e)
        {
            TimeIntervalBH804RecordV2 record = (sender as PathButton).Tag as TimeIntervalBH804RecordV2;

            foreach (ItemTimeRecord itm in record.Items)
            {
                itm.Reset2();
            }
        }

        private void setRow_Click(object sender, RoutedEventArgs e)
        {
            TimeIntervalBH804RecordV2 record = (sender as PathButton).Tag as TimeIntervalBH804RecordV2;

            // Starts at 1 so item 0 acts as the template. With seven items, items 1 through 6 take
            // item 0's start and end times; a row with one item or none is left unchanged.
            for (int i = 1; i < record.Items.Count; i++)
            {
                record.Items[i].StartTime = record.Items[0].StartTime;
                record.Items[i].EndTime = record.Items[0].EndTime;
            }
        }

        private void CheckBoxTimeInterval_Loaded2(object sender, RoutedEventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            int index;
            object obj = (sender as CheckBox).Tag;
            // Non-numeric tags are ignored. An index that is already present is skipped, so a box
            // that loads again does not make Add throw on a duplicate key, and the first box
            // registered for an index is the one kept.
            if (int.TryParse(obj.ToString(), out index) && !ColumnChkDic.ContainsKey(index))
            {
                ColumnChkDic.Add(index, chkBox);
            }
        }
    }
}

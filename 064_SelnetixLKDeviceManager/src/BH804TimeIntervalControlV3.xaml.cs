/*
 * Shows a list of time-interval records, each with its own check state. A header check box checks
 * or clears every row, and per-row buttons either copy one record onto all checked records or
 * reset that record's items. The header box is captured when it loads, and row check events keep
 * it in step: it is ticked when every row is checked and cleared when none is.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Windows;

namespace Selnetix.LK.DeviceManager
{
    public partial class BH804TimeIntervalControlV3 : UserControl
    {
        /// <summary>
        /// Bindable record list with a null default, so the handlers below need it set before any
        /// header, row or button event fires.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalListProperty = DependencyProperty.Register("TimeIntervalList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(BH804TimeIntervalControlV3), new PropertyMetadata(null));

        CheckBox TimeIntervalChkBox;

        public BH804TimeIntervalControlV3()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(BH804TimeIntervalControl_Loaded);
        }

        void BH804TimeIntervalControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler means its body runs only on the first load.
            this.Loaded -= new RoutedEventHandler(BH804TimeIntervalControl_Loaded);
        }

        public ObservableCollection<TimeIntervalBH804RecordV2> TimeIntervalList
        {
            get { return (ObservableCollection<TimeIntervalBH804RecordV2>)GetValue(TimeIntervalListProperty); }
            set { SetValue(TimeIntervalListProperty, value); }
        }


        void CheckBoxTimeInterval_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps the check box that raised Loaded so the row handler can change its state
            // later.
            TimeIntervalChkBox = sender as CheckBox;
        }

        private void chk_AllTimeInterval_Checked(object sender, RoutedEventArgs e)
        {
            TimeIntervalList.ToList().ForEach(c => c.IsChecked = true);
        }

        private void chk_AllTimeInterval_UnChecked(object sender, RoutedEventArgs e)
        {
            TimeIntervalList.ToList().ForEach(c => c.IsChecked = false);
        }

        private void chk_TimeInterval_Checked(object sender, RoutedEventArgs e)
        {
            // A partial selection matches neither branch, so the header keeps its last state; with
            // 3 records and 2 checked, nothing changes.
            if (TimeIntervalList.ToList().Count(c => c.IsChecked) == TimeIntervalList.Count)
            {
                TimeIntervalChkBox.IsChecked = true;
            }
            else if (TimeIntervalList.ToList().Count(c => c.IsChecked) == 0)
            {
                TimeIntervalChkBox.IsChecked = false;
            }
        }

        private void copyRow_Click(object sender, RoutedEventArgs e)
        {
            TimeIntervalBH804RecordV2 record = (sender as PathButton).Tag as TimeIntervalBH804RecordV2;
            // With no row checked there is nothing to copy onto, so a localized message is shown
            // and the method returns.
            if (TimeIntervalList.ToList().Count(c => c.IsChecked) <= 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key572));
                return;
            }

            var records = TimeIntervalList.ToList().FindAll(c => c.IsChecked).ToList();
            records.ForEach(c =>
            {
                // The source record is itself one of the targets when it is checked.
                record.CopyTo(c);
            });
        }

        private void resetRow_Click(object sender, RoutedEventArgs e)
        {
            TimeIntervalBH804RecordV2 record = (sender as PathButton).Tag as TimeIntervalBH804RecordV2;
            // Only the clicked row's items are reset; other rows, checked or not, are left as they
            // are.
            foreach (ItemTimeRecord itemRecord in record.Items)
            {
                itemRecord.Reset2();
            }
        }

    }
}

/*
 * Shows alarm records in a popup and lets the user remove them one at a time. The constructor
 * copies the given records into an observable collection held in a dependency property, so each
 * removal raises change notifications. A remove button carries its record in Tag. The click
 * handler finds the matching entry by node identity, tells SpeechSoundsHelper to drop that alarm,
 * removes the entry and then raises RemoveHandler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.CustomControl;
using Selnetix.YKT.Windows.Helper;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// AlarmManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AlarmManagerDialog : BasePopupWindow
    {
        public AlarmManagerDialog(List<AlarmDescriptRecord> recordList)
        {
            InitializeComponent();
            // The collection is a copy, so removing entries here leaves the caller's recordList
            // unchanged.
            AlarmRecordList = new ObservableCollection<AlarmDescriptRecord>(recordList);
            Loaded += AlarmManagerDialog_Loaded;
        }

        #region DependencyProperty
        public static readonly DependencyProperty AlarmRecordListProperty =
            DependencyProperty.Register("AlarmRecordList", typeof(ObservableCollection<AlarmDescriptRecord>), typeof(AlarmManagerDialog), new PropertyMetadata(null));
        public ObservableCollection<AlarmDescriptRecord> AlarmRecordList
        {
            get { return (ObservableCollection<AlarmDescriptRecord>)GetValue(AlarmRecordListProperty); }
            set { SetValue(AlarmRecordListProperty, value); }
        }
        #endregion

        private void AlarmManagerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler unsubscribes itself so it runs only once, and it does no other work.
            Loaded -= AlarmManagerDialog_Loaded;
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            var record = (sender as PathButton).Tag as AlarmDescriptRecord;
            if (AlarmRecordList.Count > 0)
            {
                // Entries are matched on Node.Identity, not by reference, so the first entry
                // sharing the clicked record's identity is the one removed.
                int index = AlarmRecordList.ToList().FindIndex(c => c.Node.Identity == record.Node.Identity);
                if (index != -1)
                {
                    // The helper is told about the alarm before the entry is removed, while the
                    // index still points at it.
                    SpeechSoundsHelper.Single.RemoveAlarm(AlarmRecordList[index].Node.Identity);
                    AlarmRecordList.RemoveAt(index);
                    OnRemoveHandler();
                }
            }

        }

        #region Event
        public event EventHandler RemoveHandler;
        /// <summary>
        /// The event fires only when someone has subscribed, with this dialog as sender and empty
        /// event args.
        /// </summary>
        public void OnRemoveHandler()
        {
            if (RemoveHandler != null)
            {
                RemoveHandler(this, new EventArgs());
            }
        } 
        #endregion
    }
}

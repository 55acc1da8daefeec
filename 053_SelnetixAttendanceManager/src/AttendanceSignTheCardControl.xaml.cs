/*
 * A WPF user control that pairs a personnel tree with a tab control of three record views (leave,
 * trip and sign-card), all sharing one date range held in dependency properties. On first load it
 * trims the range to midnight and hooks tree selection. Once the shared personnel tree helper
 * reports it has finished loading, it sets the tree root and queries every tab for that range.
 * Choosing a tree node passes it to all three views and filters the visible one. Search, import
 * and export each act on the selected tab, and a successful import reruns the search to refresh
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using Selnetix.CustomControl;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.Controls;
using Selnetix.Language;

namespace Selnetix.AttendanceManager
{
    public partial class AttendanceSignTheCardControl : UserControl, IAttendanceModuleControl
    {
        public static readonly DependencyProperty PerTreeNodeListProperty = DependencyProperty.Register("PerTreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(AttendanceSignTheCardControl), new PropertyMetadata(null));
        /// <summary>
        /// The default is computed once, when the static field is initialised, and carries the
        /// current time of day: on 17 March, AddDays(1 - 17) moves back 16 days to 1 March.
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty = DependencyProperty.Register("BeginTime", typeof(DateTime), typeof(AttendanceSignTheCardControl), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day)));
        /// <summary>
        /// The default is the last day of the current month: 17 March goes to 1 March, then 1
        /// April, then back one day to 31 March.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register("EndTime", typeof(DateTime), typeof(AttendanceSignTheCardControl), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(1).AddDays(-1)));
        /// <summary>
        /// Set true while a search is running; it is cleared only in the search's completion
        /// callback.
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(AttendanceSignTheCardControl), new PropertyMetadata(false));

        public AttendanceSignTheCardControl()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(AttendanceSignTheCardControl_Loaded);
        }

        public ObservableCollection<NormalViewNode> PerTreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(PerTreeNodeListProperty); }
            set { SetValue(PerTreeNodeListProperty, value); }
        }

        public DateTime BeginTime
        {
            get { return (DateTime)GetValue(BeginTimeProperty); }
            set { SetValue(BeginTimeProperty, value); }
        }

        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }

        private void AttendanceSignTheCardControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires each time the control enters the visual tree, so unsubscribing keeps
            // this setup and the tree subscription from running more than once.
            this.Loaded -= new RoutedEventHandler(AttendanceSignTheCardControl_Loaded);

            // The defaults carry the time of day they were created at, so both ends are reset to
            // midnight before the first query uses them.
            this.BeginTime = new DateTime(BeginTime.Year, BeginTime.Month, BeginTime.Day, 0, 0, 0);
            this.EndTime = new DateTime(EndTime.Year, EndTime.Month, EndTime.Day, 0, 0, 0);

            this.perTreeCtr.Tree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(PersonnelTree_SelectedItemChanged);

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The tree root and the first query must wait until the shared personnel tree
                // helper has finished reading, so this work is wrapped in a handler rather than
                // run here.
                EventHandler perTreeLoaded = delegate(object o, EventArgs ex)
                {
                    this.PerTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode>() { PersonnelTreeHelper.Single.ServiceNode });
                    // Each tab's content is cast to IAskForLeave and queried with the trimmed
                    // range and an empty callback. At this point EndTime is still midnight on its
                    // day.
                    foreach (object item in tabControl.Items)
                    {
                        BaseTabItem baseTabItem = item as BaseTabItem;
                        IAskForLeave askForLeave = baseTabItem.Content as IAskForLeave;
                        askForLeave.Query(delegate()
                        {
                        }, BeginTime, EndTime);
                    }
                };
                PersonnelTreeHelper.Single.EndLoading += perTreeLoaded;
                // The tree may have been read before this page was first shown.
                if (PersonnelTreeHelper.Single.IsFinished) { perTreeLoaded(this, EventArgs.Empty); }
            }
        }

        private void PersonnelTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Nothing happens unless the tree has a focused node and a tab is selected.
            if (this.perTreeCtr.Tree.FocusNode != null && tabControl.SelectedItem != null)
            {
                // All three views receive the node, so switching tabs later keeps the same person.
                // Only the visible tab is filtered at once.
                this.m_AskForLeaveControl.FocusNode = this.perTreeCtr.Tree.FocusNode;
                this.m_TripControl.FocusNode = this.perTreeCtr.Tree.FocusNode;
                this.m_SignCardControl.FocusNode = this.perTreeCtr.Tree.FocusNode;

                BaseTabItem tabItem = tabControl.SelectedItem as BaseTabItem;
                IAskForLeave selectTabCtr = tabItem.Content as IAskForLeave;
                selectTabCtr.Filter(this.perTreeCtr.Tree.FocusNode);
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The range must run forward and span at most 365 days. For example, 1 January to 1
            // January of the next non-leap year is exactly 365 days and passes, while one more day
            // is rejected.
            if (this.BeginTime > this.EndTime)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key842));
                return;
            }
            else if ((this.EndTime - this.BeginTime).TotalDays > 365)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key859));
                return;
            }

            // The loading flag and the disabled button stay set until the Query callback below
            // resets them.
            this.IsInProcessOfLoading = true;
            btnSearch.IsEnabled = false;

            if (tabControl.SelectedItem != null)
            {
                BaseTabItem tabItem = tabControl.SelectedItem as BaseTabItem;
                IAskForLeave selectTabCtr = tabItem.Content as IAskForLeave;
                // Moving the end to 23:59:59 makes the query include the whole last day. The
                // stored EndTime keeps this time, so the span check on a later search measures up
                // to that second.
                this.EndTime = new DateTime(EndTime.Year, EndTime.Month, EndTime.Day, 23, 59, 59);
                selectTabCtr.Query(delegate()
                {
                    this.IsInProcessOfLoading = false;
                    this.btnSearch.IsEnabled = true;

                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key860));
                }, 
                this.BeginTime, this.EndTime);
            }
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // The tab position decides which record type the dialog and the command use: 0 is
            // leave, 1 is trip, 2 is sign-card.
            AttendanceSignCardType type = default(AttendanceSignCardType);

            if (tabControl.SelectedIndex == 0)
            {
                type = AttendanceSignCardType.AskForLeave;
            }
            else if (tabControl.SelectedIndex == 1)
            {
                type = AttendanceSignCardType.Trip;
            }
            else if (tabControl.SelectedIndex == 2)
            {
                type = AttendanceSignCardType.SignCard;
            }

            ImportAskTripSignDialog dialog = new ImportAskTripSignDialog(type);
            dialog.ShowDialog(delegate(DialogResultEventArgs dialogResult)
            {
                // Records are sent only when the dialog closes with OK and returned at least one
                // record.
                if (dialogResult.DialogResult == DialogResultEx.OK && dialog.ImportTagRecordList != null && dialog.ImportTagRecordList.Count > 0)
                {
                    switch (type)
                    {
                        case AttendanceSignCardType.AskForLeave:
                            // The imported records are sent with CmdType.Add. Enumerable.Cast
                            // throws if any record is not an AskForLeaveRecord.
                            YKTCmdHelper.Cmd0x001B(delegate(YKTResultCode resultCode)
                            {
                                if (resultCode.IsOK())
                                {
                                    // On success the search handler is called directly, so the
                                    // selected tab is queried again with the current range. That
                                    // rerun also repeats the range checks and shows the search
                                    // completion message.
                                    btnSearch_Click(null, null);
                                }
                                else
                                {
                                    // On failure the localized text for the result code is
                                    // inserted into the Comm_Key2996 message.
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2996), LanguageManager.GetString(resultCode)));
                                }
                            }, CmdType.Add, dialog.ImportTagRecordList.Cast<AskForLeaveRecord>().ToList());
                            break;
                        case AttendanceSignCardType.Trip:
                            // Same flow as the leave case, but sends TripRecord items through
                            // Cmd0x001C.
                            YKTCmdHelper.Cmd0x001C(delegate(YKTResultCode resultCode)
                            {
                                if (resultCode.IsOK())
                                {
                                    btnSearch_Click(null, null);
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2996), LanguageManager.GetString(resultCode)));
                                }
                            }, CmdType.Add, dialog.ImportTagRecordList.Cast<TripRecord>().ToList());
                            break;
                        case AttendanceSignCardType.SignCard:
                            // Same flow as the leave case, but sends SignCardRecord items through
                            // Cmd0x001D.
                            YKTCmdHelper.Cmd0x001D(delegate(YKTResultCode resultCode)
                            {
                                if (resultCode.IsOK())
                                {
                                    btnSearch_Click(null, null);
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2996), LanguageManager.GetString(resultCode)));
                                }
                            }, CmdType.Add, dialog.ImportTagRecordList.Cast<SignCardRecord>().ToList());
                            break;
                    }
                }
            });
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // The selected tab's list is copied item by item into a list of the shared base type,
            // which the export dialog takes along with the record type.
            List<BaseTagRecord> exportList = new List<BaseTagRecord>();
            AttendanceSignCardType type = default(AttendanceSignCardType);
            if (tabControl.SelectedIndex == 0)
            {
                type = AttendanceSignCardType.AskForLeave;
                foreach (AskForLeaveRecord item in this.m_AskForLeaveControl.AskForLeaveInfoList)
                {
                    exportList.Add(item);
                }
            }
            else if (tabControl.SelectedIndex == 1)
            {
                type = AttendanceSignCardType.Trip;
                foreach (TripRecord item in this.m_TripControl.TripList)
                {
                    exportList.Add(item);
                }
            }
            else if (tabControl.SelectedIndex == 2)
            {
                type = AttendanceSignCardType.SignCard;
                foreach (SignCardRecord item in this.m_SignCardControl.SignCardList)
                {
                    exportList.Add(item);
                }
            }

            ExportAskTripSignDialog dialog = new ExportAskTripSignDialog(type, exportList);
            
            // No result callback is passed, so nothing on this control changes after the dialog
            // closes.
            dialog.ShowDialog(null);
        }

        #region IAttendanceModuleControl 成员

        public void Init()
        {
            // The tree root is switched to single selection when it already exists.
            if (PersonnelTreeHelper.Single.ServiceNode != null)
                PersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Single;
        }

        public AttendanceModuleType CurrentModuleType
        {
            get 
            {
                // Reports this control as the sign-card module whichever tab is showing.
                return AttendanceModuleType.SignCard;
            }
        }

        #endregion

        #region IDisposable 成员

        public void Dispose()
        {
        }

        #endregion
    }
}

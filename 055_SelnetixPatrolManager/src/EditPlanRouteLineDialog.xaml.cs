/*
 * Edits one route line schedule: which route line, start time, time consuming, loop time and loop
 * count. On first load it fills RouteLineList from the PatrolRouteLine table through a callback
 * query. Only after that does it copy the existing plan's values in, so the stored route line ID
 * can match a loaded item. OK validates the route line and time consuming, then writes the values
 * back into ModifyObject. It also derives the plan's EndTime from the chosen route's door timings.
 * With no plan passed, OK only validates and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using System.Collections.ObjectModel;

namespace Selnetix.PatrolManager
{
    /// <summary>
    /// EditPlanRouteLineDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditPlanRouteLineDialog : BasePopupWindowV2
    {
        /// <summary>
        /// The controls are filled in the Loaded handler rather than here, because the route line
        /// list has to be queried before a selection can be applied.
        /// </summary>
        public EditPlanRouteLineDialog(PatrolRouteLinePlan m_PatrolRouteLinePlan = null)
        {
            InitializeComponent();
            this.Loaded += EditPlanRouteLineDialog_Loaded;
            if (m_PatrolRouteLinePlan != null)
                this.ModifyObject = m_PatrolRouteLinePlan;
        }

        public PatrolRouteLinePlan ModifyObject { get; set; }

        #region RouteLineList

        /// <summary>
        /// Pairs of route line ID and name, rebuilt by QueryRouteLine on each call.
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> RouteLineList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(RouteLineListProperty); }
            set { SetValue(RouteLineListProperty, value); }
        }
        public static readonly DependencyProperty RouteLineListProperty = DependencyProperty.Register("RouteLineList", typeof(ObservableCollection<KeyValuePair<int, string>>),
              typeof(EditPlanRouteLineDialog), new PropertyMetadata(null));

        #endregion

        #region SelectedRouteLine

        /// <summary>
        /// Zero means no route line is chosen, and OnOKClick rejects it.
        /// </summary>
        public int SelectedRouteLine
        {
            get { return (int)GetValue(SelectedRouteLineProperty); }
            set { SetValue(SelectedRouteLineProperty, value); }
        }
        public static readonly DependencyProperty SelectedRouteLineProperty = DependencyProperty.Register("SelectedRouteLine", typeof(int),
              typeof(EditPlanRouteLineDialog), new PropertyMetadata(0));

        #endregion

        #region StartTime

        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }
        /// <summary>
        /// The default date is computed once when the type is initialized, not for each dialog;
        /// only the time of day is ever saved from StartTime.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register("StartTime", typeof(DateTime),
              typeof(EditPlanRouteLineDialog), new PropertyMetadata(DateTime.Now.Date));

        #endregion

        #region EndTime

        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register("EndTime", typeof(DateTime),
              typeof(EditPlanRouteLineDialog), new PropertyMetadata(DateTime.Now.Date));

        #endregion

        #region TimeConsuming

        public int TimeConsuming
        {
            get { return (int)GetValue(TimeConsumingProperty); }
            set { SetValue(TimeConsumingProperty, value); }
        }
        public static readonly DependencyProperty TimeConsumingProperty = DependencyProperty.Register("TimeConsuming", typeof(int),
              typeof(EditPlanRouteLineDialog), new PropertyMetadata(0));

        #endregion

        #region LoopTime

        public int LoopTime
        {
            get { return (int)GetValue(LoopTimeProperty); }
            set { SetValue(LoopTimeProperty, value); }
        }
        public static readonly DependencyProperty LoopTimeProperty = DependencyProperty.Register("LoopTime", typeof(int),
              typeof(EditPlanRouteLineDialog), new PropertyMetadata(0));

        #endregion

        #region NumList

        public List<int> NumList
        {
            get { return (List<int>)GetValue(NumListProperty); }
            set { SetValue(NumListProperty, value); }
        }
        /// <summary>
        /// Offers loop counts 0 through 10; the pick lands in SelectedNum and is saved as LoopNum.
        /// </summary>
        public static readonly DependencyProperty NumListProperty = DependencyProperty.Register("NumList", typeof(List<int>),
              typeof(EditPlanRouteLineDialog), new PropertyMetadata(new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }));

        #endregion

        #region SelectedNum

        public int SelectedNum
        {
            get { return (int)GetValue(SelectedNumProperty); }
            set { SetValue(SelectedNumProperty, value); }
        }
        public static readonly DependencyProperty SelectedNumProperty = DependencyProperty.Register("SelectedNum", typeof(int),
              typeof(EditPlanRouteLineDialog), new PropertyMetadata(0));

        #endregion


        private void EditPlanRouteLineDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the list creation and query run only once, even if Loaded
            // fires again.
            Loaded -= EditPlanRouteLineDialog_Loaded;
            RouteLineList = new ObservableCollection<KeyValuePair<int, string>>();
            QueryRouteLine(() =>
            {
                if (ModifyObject != null)
                {
                    SelectedRouteLine = ModifyObject.RouteLineID;
                    // The plan stores only a time of day, so it is placed on today's date for the
                    // picker; for example, 07:30:00 becomes today at 07:30:00.
                    StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, ModifyObject.StartTime.Hours, ModifyObject.StartTime.Minutes, ModifyObject.StartTime.Seconds);
                    TimeConsuming = ModifyObject.TimeConsuming;
                    LoopTime = ModifyObject.LoopTime;
                    SelectedNum = ModifyObject.LoopNum;
                }
            });
        }


        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Validation stops at the first failure and keeps the dialog open; LoopTime and the
            // loop count may be zero.
            if (SelectedRouteLine == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2343));
                return;
            }

            if (TimeConsuming <= 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2344));
                return;
            }

            if (ModifyObject != null)
            {
                ModifyObject.RouteLineID = SelectedRouteLine;
                ModifyObject.StartTime = StartTime.TimeOfDay;
                ModifyObject.TimeConsuming = TimeConsuming;
                ModifyObject.LoopTime = LoopTime;
                ModifyObject.LoopNum = SelectedNum;

                // Door timings come from PatrolHelper's route line list, not from the rows just
                // queried into RouteLineList.
                var tmpPatrolRouteLine = PatrolHelper.Single.PatrolRouteLineList.Find(c => c.ID == SelectedRouteLine);
                TimeSpan timeSpan = TimeSpan.Zero;
                // Sums the IntervalTime of every door except the last, plus the last door's
                // ErrorTime; with fewer than two doors the loop does not run and this adds
                // nothing. For example, with intervals 5 and 10 on the first two of three doors
                // and ErrorTime 3 on the third: i=1 adds 5, then i=2 adds 10 and 3, giving 18
                // minutes.
                for (int i = 1; i < tmpPatrolRouteLine.DoorCount; i++)
                {
                    timeSpan += TimeSpan.FromMinutes(tmpPatrolRouteLine.DoorList[i - 1].IntervalTime);
                    if (i + 1 == tmpPatrolRouteLine.DoorCount)
                    {
                        timeSpan += TimeSpan.FromMinutes(tmpPatrolRouteLine.DoorList[i].ErrorTime);
                    }
                }
                // End = start + (LoopTime + TimeConsuming) × loop count + door time, cut to a time
                // of day, so it wraps past midnight. For example, start 08:00 with loop 10,
                // consuming 20, count 2 and door time 18 gives 60 + 18 = 78 minutes, so 09:18;
                // from 23:30 the same values give 00:48.
                ModifyObject.EndTime = StartTime.AddMinutes((LoopTime + TimeConsuming) * SelectedNum + timeSpan.TotalMinutes).TimeOfDay;
            }
            DialogResult = Selnetix.CustomControl.DialogResultEx.OK;
        }

        /// <summary>
        /// 查询RouteLine并填充下拉框
        /// </summary>
        public void QueryRouteLine(Action callBack = null)
        {
            string sqlStr = string.Format("select * from PatrolRouteLine");
            // The query text goes to Cmd0x0008, whose callback receives the result as a DataTable;
            // the list is changed and callBack is run only inside that callback.
            YKTCmdHelper.Cmd0x0008(dataTable =>
            {
                // Cleared first so that a repeated query does not duplicate entries.
                this.RouteLineList.Clear();
                foreach (DataRow row in dataTable.Rows)
                {
                    var routeLine = PatrolRouteLine.FillObject(row);
                    string tmpStr = string.Empty;
                    if (routeLine.DoorList.Count > 0)
                    {
                        routeLine.DoorList.ToList().ForEach(c =>
                        {
                            //巡更点门名称
                            BaseViewNode node = DeviceTreeHelper.Single.GetNode(c.DoorGUID);
                            if (node != null)
                            {
                                // Each location gets a leading newline; for example, locations A
                                // and B build "\nA\nB".
                                tmpStr += string.Format("\n{0}", node.LocationEasy);
                            }
                        });
                        // Cuts everything through the first newline, turning "\nA\nB" into "A\nB".
                        // If no door node was found the string is empty, IndexOf gives -1 and
                        // Substring(0) keeps it empty.
                        tmpStr = tmpStr.Substring(tmpStr.IndexOf('\n') + 1);
                    }
                    routeLine.DoorNames = tmpStr;
                    this.RouteLineList.Add(new KeyValuePair<int, string>(routeLine.ID, routeLine.Name));
                }

                // Runs only after every row has been added, which lets the Loaded handler set
                // SelectedRouteLine to an item that already exists in the list.
                if (callBack != null)
                {
                    callBack();
                }
            }, sqlStr);
        }
    }
}

/*
 * Shows a full-screen, single-instance window of card-swipe records for a set of monitored areas,
 * one area at a time. SetMonitorList takes the areas, shows the first through ShowArea, starts a
 * DispatcherTimer whose Timer_Tick cycles through them, and places the window on the configured
 * screen. ShowArea clears the record grid and queries it for the area's doors. Live swipes from
 * DeviceTreeHelper's ActualTimeState event are then pushed onto the same grid. Settings are read
 * from LCDConfig.Single at each use, and closing the window unhooks the event and clears the
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 大屏（LCD）全屏显示：显示所监控区域的门上的刷卡记录，多个区域时按 LCDConfig 的间隔轮显；
    /// 统计模式为 History 时按统计起始时间回放历史记录并显示在场、进、出人数。只有一个实例。
    /// </summary>
    public partial class LCDFullScreenDialog : Window
    {
        public static readonly DependencyProperty AreaNameProperty = DependencyProperty.Register("AreaName", typeof(string), typeof(LCDFullScreenDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty TipProperty = DependencyProperty.Register("Tip", typeof(string), typeof(LCDFullScreenDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty StatisticsVisibilityProperty = DependencyProperty.Register("StatisticsVisibility", typeof(Visibility), typeof(LCDFullScreenDialog), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Cleared in the Closed handler, because a WPF window cannot be shown again once it has
        /// been closed.
        /// </summary>
        static LCDFullScreenDialog m_Single = null;

        /// <summary>
        /// 唯一实例；窗口关闭后下次取用时重新创建
        /// </summary>
        public static LCDFullScreenDialog Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new LCDFullScreenDialog();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// A DispatcherTimer ticks on the window's dispatcher, so Timer_Tick can update the grid
        /// and bound properties directly.
        /// </summary>
        private readonly DispatcherTimer m_Timer = new DispatcherTimer();
        /// <summary>
        /// Index into MonitorList of the area on screen; SetMonitorList resets it to 0.
        /// </summary>
        private int m_CurrentIndex;

        private LCDFullScreenDialog()
        {
            InitializeComponent();
            MonitorList = new List<AreaManagerObject>();
            m_Timer.Tick += Timer_Tick;
            swingCardDataGrid.Communication = YKTCmdHelper.Communication;
            // Subscribed for the life of this instance and removed in LCDFullScreenDialog_Closed,
            // so a closed window stops receiving swipes.
            DeviceTreeHelper.Single.ActualTimeState += Single_ActualTimeState;
            this.Closed += LCDFullScreenDialog_Closed;
        }

        /// <summary>
        /// 监控的区域
        /// </summary>
        public List<AreaManagerObject> MonitorList { get; private set; }

        /// <summary>
        /// 当前显示的区域
        /// </summary>
        public AreaManagerObject CurrentArea { get; private set; }

        public string AreaName
        {
            get { return (string)GetValue(AreaNameProperty); }
            set { SetValue(AreaNameProperty, value); }
        }

        public string Tip
        {
            get { return (string)GetValue(TipProperty); }
            set { SetValue(TipProperty, value); }
        }

        public Visibility StatisticsVisibility
        {
            get { return (Visibility)GetValue(StatisticsVisibilityProperty); }
            set { SetValue(StatisticsVisibilityProperty, value); }
        }

        private bool UseStatistics
        {
            // Re-read on every use, so a changed Mode affects the next area shown or swipe
            // received.
            get { return LCDConfig.Single.Mode == (int)LCDStatisticsMode.History; }
        }

        /// <summary>
        /// 设置监控的区域并全屏显示（按 LCDConfig 选择主屏或副屏）；没有区域时关闭已显示的窗口
        /// </summary>
        public void SetMonitorList(List<AreaManagerObject> monitorList)
        {
            // The timer is stopped first, so a tick cannot rotate through the old list while the
            // new one is being set up.
            MonitorList = monitorList ?? new List<AreaManagerObject>();
            m_Timer.Stop();
            if (MonitorList.Count == 0)
            {
                if (IsVisible)
                {
                    Close();
                }
                return;
            }

            Tip = LCDConfig.Single.Tip;
            StatisticsVisibility = UseStatistics ? Visibility.Visible : Visibility.Collapsed;
            m_CurrentIndex = 0;
            ShowArea(MonitorList[0]);

            // 多个区域时按设定秒数轮显
            if (MonitorList.Count > 1 && LCDConfig.Single.Second > 0)
            {
                // With only one area, or a Second of 0 or less, the timer stays off and the first
                // area stays on screen.
                m_Timer.Interval = TimeSpan.FromSeconds(LCDConfig.Single.Second);
                m_Timer.Start();
            }

            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.PrimaryScreen;
            if (LCDConfig.Single.SelectedLCDDisplayType == (int)LCDDisplayType.Sub)
            {
                // Sub picks the first non-primary screen and falls back to the primary one when
                // only one screen exists.
                screen = System.Windows.Forms.Screen.AllScreens.FirstOrDefault(c => !c.Primary) ?? screen;
            }
            // The window is sized to the screen bounds while Normal, then shown, then maximized,
            // so maximizing happens on the screen where it was placed.
            WindowState = WindowState.Normal;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = screen.Bounds.Left;
            Top = screen.Bounds.Top;
            Width = screen.Bounds.Width;
            Height = screen.Bounds.Height;
            Show();
            WindowState = WindowState.Maximized;
            Activate();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Wraps around: with 3 areas the index goes 0, 1, 2, 0.
            m_CurrentIndex = (m_CurrentIndex + 1) % MonitorList.Count;
            ShowArea(MonitorList[m_CurrentIndex]);
        }

        /// <summary>
        /// 显示一个区域：按区域的门与统计起始时间查询记录，统计模式为 History 时回放历史计数
        /// </summary>
        private void ShowArea(AreaManagerObject area)
        {
            CurrentArea = area;
            AreaName = area.Name;
            // The grid is cleared before the door check, so an area without doors shows an empty
            // list rather than the previous area's records.
            swingCardDataGrid.Reset();
            swingCardDataGrid.TotalCount = 0;
            // 没有门的区域不查询（空的门条件会列出所有门的记录）
            if (area.DoorList == null || area.DoorList.Count == 0)
            {
                return;
            }

            // Records start at midnight today, unless TimeMode is Diy and a Time has been saved.
            DateTime beginTime = DateTime.Today;
            if (LCDConfig.Single.TimeMode == (int)LCDStatisticsTimeMode.Diy && LCDConfig.Single.Time != DateTime.MinValue)
            {
                beginTime = LCDConfig.Single.Time;
            }
            swingCardDataGrid.SetFilterCondition(area.DoorList.ToList(), beginTime);
            swingCardDataGrid.CurrentPage = 1;
            swingCardDataGrid.Refresh();
            if (UseStatistics)
            {
                // History counts are built after Refresh is called, and UpdateFieldCount runs as
                // their callback to set the in-place count.
                swingCardDataGrid.InitHistoryCount(UpdateFieldCount);
            }
        }

        /// <summary>
        /// 在场人数：在场卡号中绑定了人员的个数
        /// </summary>
        private void UpdateFieldCount()
        {
            // Card-number keys are turned into strings for the binding lookup. Cards not bound to
            // any personnel are left out of the count.
            swingCardDataGrid.FieldCount = swingCardDataGrid.CardRecordDic.Keys.Count(c => PersonnelTreeHelper.Single.GetBindingPersonnel(c.ToString()) != null);
        }

        /// <summary>
        /// 实时刷卡：只取当前区域的门上、有人员的设备记录（与查询条件一致），插到最前
        /// </summary>
        private void Single_ActualTimeState(SwingCardInfoEventArgs e)
        {
            // Swipes from doors outside the current area are ignored, which keeps the live list
            // matched to the area after the timer switches.
            if (CurrentArea == null || CurrentArea.DoorList == null || e.ActualTimeState == null || !CurrentArea.DoorList.Contains(e.DoorGuid))
            {
                return;
            }
            SwingCardRecord record = swingCardDataGrid.CreateSwingCardRecord(e);
            if (record.MonitorType != MonitorType.Device || record.PersonnelID <= 0)
            {
                return;
            }
            swingCardDataGrid.RecordList.Insert(0, record);
            swingCardDataGrid.TotalCount++;
            // Keeps the list at ShowCount entries by dropping the oldest record, which is the last
            // one because new records go to the front.
            if (swingCardDataGrid.RecordList.Count > swingCardDataGrid.ShowCount)
            {
                swingCardDataGrid.RecordList.RemoveAt(swingCardDataGrid.RecordList.Count - 1);
            }
            if (UseStatistics)
            {
                swingCardDataGrid.CheckSwingCard(record);
                UpdateFieldCount();
            }
        }

        /// <summary>
        /// Esc 退出全屏显示
        /// </summary>
        private void dialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void LCDFullScreenDialog_Closed(object sender, EventArgs e)
        {
            m_Timer.Stop();
            DeviceTreeHelper.Single.ActualTimeState -= Single_ActualTimeState;
            // The next access of Single builds a fresh window.
            m_Single = null;
        }
    }
}

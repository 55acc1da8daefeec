/*
 * Shows a popup that slides in at the bottom-right of the work area and displays the number of
 * pending alarm records. The popup keeps the caller's list by reference, so both the alarm
 * manager's removals and the speech helper's notifications update PendingCount by counting that
 * same list again. The cancel button tells the speech helper to stop reminding and then closes the
 * popup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Windows.Helper;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// NotifyPopupDialog.xaml 的交互逻辑
    /// </summary>
    public partial class NotifyPopupDialog : BasePopupWindow
    {
        public static readonly DependencyProperty PendingCountProperty = DependencyProperty.Register("PendingCount"
            , typeof(int)
            , typeof(NotifyPopupDialog)
            , new PropertyMetadata(0));
        public int PendingCount
        {
            get { return (int)GetValue(PendingCountProperty); }
            set { SetValue(PendingCountProperty, value); }
        }
        /// <summary>
        /// This is the caller's list instance, not a copy. It stays null when the constructor
        /// receives null, and in that case btnProcess_Click only shows a message.
        /// </summary>
        private List<AlarmDescriptRecord> PendingList;
        public NotifyPopupDialog(List<AlarmDescriptRecord> recordList)
        {
            InitializeComponent();
            this.Loaded += NotifyPopupDialog_Loaded;
            if (recordList != null)
            {
                PendingList = recordList;
                PendingCount = recordList.Count;
            }
            // Subscribes to a singleton, and unsubscribes when the window closes so the helper
            // does not keep this window referenced.
            SpeechSoundsHelper.Single.AlarmListNotify += Single_AlarmListNotify;
            this.Closed += (s, args) => SpeechSoundsHelper.Single.AlarmListNotify -= Single_AlarmListNotify;
        }
        private void NotifyPopupDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= NotifyPopupDialog_Loaded;
            this.CurrentHookHelper.LogoutHook();
            // Forces a layout pass so ActualWidth and ActualHeight hold real values before they
            // are used for positioning.
            this.UpdateLayout();
            System.Media.SystemSounds.Asterisk.Play();

            // 位置动画处理
            double right = System.Windows.SystemParameters.WorkArea.Right;
            // The popup sits 5 units above the work-area bottom. Left is animated over 500 ms from
            // the right edge to right minus the window width, so the window slides fully into
            // view.
            this.Top = (System.Windows.SystemParameters.WorkArea.Bottom - 5) - this.ActualHeight;
            DoubleAnimation dbAnm = new DoubleAnimation();
            dbAnm.Duration = new Duration(TimeSpan.FromMilliseconds(500));
            dbAnm.From = right;
            dbAnm.To = right - this.ActualWidth;
            this.BeginAnimation(Window.LeftProperty, dbAnm);
        }
        // proposal:点击处理按钮--弹出报警器管理对话框
        private void btnProcess_Click(object sender, RoutedEventArgs e)
        {
            if (PendingList != null && PendingList.Count > 0)
            {
                AlarmManagerDialog dialog = new AlarmManagerDialog(PendingList);
                // The count is refreshed after each removal, which relies on the manager dialog
                // removing items from the shared PendingList.
                dialog.RemoveHandler += (identity, ex) =>
                {
                    PendingCount = PendingList.Count;
                };
                dialog.ShowDialog(null);
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key3165));
            }
        }
        // proposal:点击取消按钮--取消报警提示
        private void btnCancelNotify_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before Close, so the helper sees it even though the window is going
            // away.
            SpeechSoundsHelper.Single.NoLongerRemind = true;
            this.Close();
        }
        void Single_AlarmListNotify(object sender, EventArgs e)
        {
            if (PendingList != null)
            {
                PendingCount = PendingList.Count;
            }
        }
    }
}

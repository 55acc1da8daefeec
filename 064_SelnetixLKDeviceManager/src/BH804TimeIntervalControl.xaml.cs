/*
 * Code-behind for a BH804 time-interval editor that exposes its interval list as a dependency
 * property for XAML binding and lets the host choose the active tab; unlike the similar control in
 * the group file, it has no day count.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Windows;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.LK.DeviceManager
{
    /// <summary>
    /// BL时间区間设置
    /// </summary>
    public partial class BH804TimeIntervalControlV2 : UserControl
    {
        /// <summary>
        /// 时间区间表
        /// </summary>
        public ObservableCollection<TimeIntervalBH804Record> TimeIntervalList
        {
            get { return (ObservableCollection<TimeIntervalBH804Record>)GetValue(TimeIntervalListProperty); }
            set { SetValue(TimeIntervalListProperty, value); }
        }

        /// <summary>
        /// No default metadata, so the list is null until a host supplies one.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalListProperty =
             DependencyProperty.Register("TimeIntervalList", typeof(ObservableCollection<TimeIntervalBH804Record>), typeof(BH804TimeIntervalControlV2));

        public BH804TimeIntervalControlV2()
        {
            this.InitializeComponent();

            this.Loaded += new RoutedEventHandler(BH804TimeIntervalControl_Loaded);
        }

        private void BH804TimeIntervalControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself on the first Loaded event and does nothing else, so it runs at most
            // once per instance.
            this.Loaded -= new RoutedEventHandler(BH804TimeIntervalControl_Loaded);
        }

        /// <summary>
        /// 设置TabControl的激活选项卡
        /// </summary>
        /// <param name="index"></param>
        public void SetTabControlIndex(int index = 0)
        {
            tabControl.SelectedIndex = index;
        }
    }
}

/*
 * Defines a user control that holds a tab control and exposes a bindable TimeIntervalList of
 * TimeIntervalBH804Record items. Callers choose which tab is shown through SetTabControlIndex.
 */
using System.Collections.ObjectModel;
using Selnetix.YKT.Windows;
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Comm;
using Selnetix.Language;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// BH804TimeIntervalControlV2.xaml 的交互逻辑
    /// </summary>
    public partial class BH804TimeIntervalControlV2 : UserControl
    {
        /// <summary>
        /// Defaults to null, so the list stays empty until a caller or binding assigns a
        /// collection.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalListProperty =
            DependencyProperty.Register("TimeIntervalList", typeof(ObservableCollection<TimeIntervalBH804Record>), typeof(BH804TimeIntervalControlV2), new PropertyMetadata(null));

        public ObservableCollection<TimeIntervalBH804Record> TimeIntervalList
        {
            get { return (ObservableCollection<TimeIntervalBH804Record>)GetValue(TimeIntervalListProperty); }
            set { SetValue(TimeIntervalListProperty, value); }
        }

        public BH804TimeIntervalControlV2()
        {
            InitializeComponent();

            this.Loaded += BH804TimeIntervalControl_Loaded;
        }

        private void BH804TimeIntervalControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself on first run, so the handler runs once even if the control is loaded
            // again.
            this.Loaded -= BH804TimeIntervalControl_Loaded;

        }


        /// <summary>
        /// 设置TabControl选项卡索引
        /// </summary>
        /// <param name="index" />索引，默认为0
        public void SetTabControlIndex(int index = 0)
        {
            // The index is passed straight to the tab control without a range check.
            tabControl.SelectedIndex = index;
        }
    }
}

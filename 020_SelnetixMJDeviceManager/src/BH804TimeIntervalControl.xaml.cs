/*
 * Hosts a tabbed editor for a list of time-interval records, exposing the list and a day count as
 * bindable dependency properties and letting callers choose which tab is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Windows;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// BH804TimeIntervalControl.xaml 的交互逻辑
    /// </summary>
    public partial class BH804TimeIntervalControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Defaults to null, so the editor shows no records until a collection is assigned.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalListProperty = DependencyProperty.Register("TimeIntervalList", typeof(ObservableCollection<TimeIntervalBH804Record>),
            typeof(BH804TimeIntervalControl), new PropertyMetadata(null));
        public ObservableCollection<TimeIntervalBH804Record> TimeIntervalList
        {
            get { return (ObservableCollection<TimeIntervalBH804Record>)GetValue(TimeIntervalListProperty); }
            set { SetValue(TimeIntervalListProperty, value); }
        }

        /// <summary>
        /// Defaults to 7 when no value is set.
        /// </summary>
        public static readonly DependencyProperty DaysProperty = DependencyProperty.Register("Days", typeof(Int32),
            typeof(BH804TimeIntervalControl), new PropertyMetadata(7));
        public Int32 Days
        {
            get { return (Int32)GetValue(DaysProperty); }
            set { SetValue(DaysProperty, value); }
        }

        public BH804TimeIntervalControl()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(BH804TimeIntervalControl_Loaded);
        }

        void BH804TimeIntervalControl_Loaded(object sender, RoutedEventArgs e)
        {
           this.Loaded-=new RoutedEventHandler(BH804TimeIntervalControl_Loaded);
        }

        /// <summary>
        /// Switches the tabControl declared in the XAML; called with no argument it returns to the
        /// first tab, index 0.
        /// </summary>
        public void SetTabControlIndex(Int32 index = 0)
        {
            tabControl.SelectedIndex = index;
        }
    }
}

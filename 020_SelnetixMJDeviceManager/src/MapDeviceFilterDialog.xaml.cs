/*
 * Lets the user pick which map device controls count as shown. The constructor turns each
 * MapDeviceControl into a ListBoxItemRecord holding its node name, identity and visible state.
 * Three text-block handlers check all, invert, or clear every record. OK and Cancel only set
 * DialogResult; neither changes the visibility of any control in DoorCtrList.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Selnetix.CustomControl;
using Selnetix.YKT.Windows;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// MapDeviceFilterDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MapDeviceFilterDialog : BasePopupWindowV2  
    {
        /// <summary>
        /// Holds one record per control, in the same order as the list passed to the constructor.
        /// </summary>
        public static readonly DependencyProperty DoorlListProperty = DependencyProperty.Register
       ("DoorlList", typeof(ObservableCollection<ListBoxItemRecord>), typeof(MapDeviceFilterDialog), new PropertyMetadata(null));

        /// <summary>
        /// A null device list leaves DoorlList empty but not null. A record starts checked only
        /// when its control is Visible, so Hidden and Collapsed both start unchecked.
        /// </summary>
        public MapDeviceFilterDialog(List<MapDeviceControl> devList)
        {
            InitializeComponent();
            DoorCtrList = devList;
            DoorlList = new ObservableCollection<ListBoxItemRecord>();
            if (DoorCtrList!=null)
            {
                foreach (var item in DoorCtrList)
                {                    
                    var record = new ListBoxItemRecord();
                    record.Name = item.Node.NodeNameV2;
                    record.IsChecked = item.Visibility == Visibility.Visible;
                    record.Identity = item.Node.Identity;
                    DoorlList.Add(record);
                }
            }
        }

        /// <summary>
        /// Keeps the caller's list itself; the records in DoorlList are built from it once, in the
        /// constructor.
        /// </summary>
        public List<MapDeviceControl> DoorCtrList { get; set; }


        public ObservableCollection<ListBoxItemRecord> DoorlList
        {
            get { return (ObservableCollection<ListBoxItemRecord>)GetValue(DoorlListProperty); }
            set { SetValue(DoorlListProperty, value); }
        }

        private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (DoorlList != null)
            {
                DoorlList.ToList().ForEach((c) =>
                {
                    c.IsChecked = true;
                });
            }
        }

        private void TextBlock_PreviewMouseLeftButtonDown2(object sender, MouseButtonEventArgs e)
        {
            if (DoorlList != null)
            {
                DoorlList.ToList().ForEach((c) =>
                {
                    // Each record is flipped on its own, so checked ones become unchecked and
                    // unchecked ones become checked in a single pass.
                    c.IsChecked = !c.IsChecked;
                });
            }
        }

        private void TextBlock_PreviewMouseLeftButtonDown3(object sender, MouseButtonEventArgs e)
        {
            if (DoorlList != null)
            {
                DoorlList.ToList().ForEach((c) =>
                {
                    c.IsChecked = false;
                });
            }
        }

        /// <summary>
        /// Only records the result. The records' IsChecked values are not applied to the device
        /// controls here.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
           DialogResult = DialogResultEx.OK;
        }
        protected override void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = DialogResultEx.Cancel;
        }
    }
}

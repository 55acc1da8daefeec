/*
 * Shows a checklist of map devices so the user can choose which ones to show. The constructor
 * builds one ListBoxItemRecord per MapDeviceControl, ticked when the control is currently visible.
 * Three text handlers tick all items, invert the ticks, or clear them. OK and Cancel only set
 * DialogResult; the dialog never changes the controls' visibility itself.
 */
using Selnetix.CustomControl;
using Selnetix.YKT.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Selnetix.LK.DeviceManager
{
    /// <summary>
    /// MapDeviceFilterDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MapDeviceFilterDialog : BasePopupWindowV2
    {
        public static readonly DependencyProperty DoorlListProperty = DependencyProperty.Register("DoorlList",
          typeof(ObservableCollection<ListBoxItemRecord>), typeof(MapDeviceFilterDialog), new PropertyMetadata(null));

        /// <summary>
        /// Holds the list exactly as passed in, which may be null.
        /// </summary>
        public List<MapDeviceControl> DoorCtrList { get; set; }

        public ObservableCollection<ListBoxItemRecord> DoorlList
        {
            get { return (ObservableCollection<ListBoxItemRecord>)GetValue(DoorlListProperty); }
            set { SetValue(DoorlListProperty, value); }
        }

        public MapDeviceFilterDialog(List<MapDeviceControl> devList)
        {
            InitializeComponent();
            DoorCtrList = devList;
            DoorlList = new ObservableCollection<ListBoxItemRecord>();
            // A null list leaves DoorlList empty rather than null, so the handlers below always
            // find a collection.
            if (DoorCtrList != null)
            {
                foreach (var door in DoorCtrList)
                {
                    ListBoxItemRecord item = new ListBoxItemRecord();
                    item.Name = door.Node.NodeNameV2;
                    // Only Visible counts as ticked; Hidden and Collapsed both start unticked.
                    item.IsChecked = door.Visibility == Visibility.Visible;
                    // Identity is copied so a caller can match each record back to its node.
                    item.Identity = door.Node.Identity;
                    DoorlList.Add(item);
                }
            }
        }
        private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.DoorlList != null)
            {
                // ToList makes a new list so ForEach can be used, but the items are the same
                // records, so the ticks change in DoorlList.
                this.DoorlList.ToList().ForEach(c => c.IsChecked = true);
            }
        }
        private void TextBlock_PreviewMouseLeftButtonDown2(object sender, MouseButtonEventArgs e)
        {
            if (this.DoorlList != null)
            {
                // Each item's tick is flipped on its own, so two clicks restore the original
                // selection.
                this.DoorlList.ToList().ForEach(c => c.IsChecked = !c.IsChecked);
            }
        }
        private void TextBlock_PreviewMouseLeftButtonDown3(object sender, MouseButtonEventArgs e)
        {
            if (this.DoorlList != null)
            {
                this.DoorlList.ToList().ForEach(c => c.IsChecked = false);
            }
        }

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

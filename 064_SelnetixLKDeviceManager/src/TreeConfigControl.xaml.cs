/*
 * Dialog that configures the device tree: which device models are shown, which function mode is
 * active, and which function items are checked. The constructor stores the tree mode and the
 * filtered types. The lists are built once, on the first Loaded event, from DeviceConfig.Single
 * and DeviceFunctionConfig.Single. OK turns the unchecked models back into FilterType, writes the
 * function list and mode to DeviceFunctionConfig.Single and raises its change notice. FilterType
 * and DevTreeType hold the results after the dialog closes, and the text-block handlers check,
 * invert or clear a whole list at once.
 */
using Selnetix.Config;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.Language;
namespace Selnetix.LK.DeviceManager
{
    public partial class TreeConfigControl : BasePopupWindowV2
    {
        /// <summary>
        /// Defaults to None until the constructor sets the mode passed in, so the caller's
        /// value always wins.
        /// </summary>
        public static readonly DependencyProperty DevTreeTypeProperty = DependencyProperty.Register("DevTreeType", typeof(TreeMode), typeof(TreeConfigControl), new PropertyMetadata(TreeMode.None));
        /// <summary>
        /// These three stay null until the Loaded handler runs. FunctionModeList then stays empty,
        /// and FunctionList stays null, when DeviceFunctionConfig has no function list.
        /// </summary>
        public static readonly DependencyProperty ModelListProperty = DependencyProperty.Register("ModelList", typeof(ObservableCollection<ListBoxItemRecord>), typeof(TreeConfigControl), new PropertyMetadata(null));
        public static readonly DependencyProperty FunctionModeListProperty = DependencyProperty.Register("FunctionModeList", typeof(ObservableCollection<ListBoxItemRecord>), typeof(TreeConfigControl), new PropertyMetadata(null));
        public static readonly DependencyProperty FunctionListProperty = DependencyProperty.Register("FunctionList", typeof(ObservableCollection<FunctionInfo>), typeof(TreeConfigControl), new PropertyMetadata(null));

        /// <summary>
        /// filterType holds the types to hide. It is only read on Loaded, and OK replaces the list
        /// rather than changing it.
        /// </summary>
        public TreeConfigControl(TreeMode devType, List<ObjectType> filterType)
        {
            this.InitializeComponent();
            this.Loaded += TreeConfigControl_Loaded;
            this.DevTreeType = devType;
            this.FilterType = filterType;
        }
        void TreeConfigControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed first, so the lists are built only once even if the window is loaded
            // again.
            this.Loaded -= TreeConfigControl_Loaded;
            this.ModelList = new ObservableCollection<ListBoxItemRecord>();
            this.FunctionModeList = new ObservableCollection<ListBoxItemRecord>();
			foreach (var device in DeviceConfig.Single.DeviceInfoDic)
			{
				var item = new ListBoxItemRecord();
				item.Name = device.Key;
				// One entry is made per configured device model, named by its key. Each entry
				// starts checked unless its type is in FilterType, so models that share a filtered
				// type all start unchecked together.
				item.IsChecked = !this.FilterType.Contains((ObjectType)device.Value.TypeID);
                item.Tag = device.Value.TypeID;
				ModelList.Add(item);
			}
			var functionInfo = DeviceFunctionConfig.Single.FuncList;
            if (functionInfo != null)
            {
                // One entry is made per FunctionMode value, with a localized name and the value as
                // Tag. Only the entry equal to the stored Mode starts checked, so at most one is
                // checked, and none is checked if Mode matches no value.
                foreach (FunctionMode funcMode in Enum.GetValues(typeof(FunctionMode)))
                {
                    var item = new ListBoxItemRecord();
                    item.Name = LanguageManager.GetString(funcMode);
                    item.Tag = (int)funcMode;
                    item.IsChecked = DeviceFunctionConfig.Single.Mode == (int)funcMode;
                    FunctionModeList.Add(item);
                }
				//功能模式清单
				this.FunctionList = new ObservableCollection<FunctionInfo>(functionInfo);
            }
        }
        public List<ObjectType> FilterType
        {
            get;
            set;
        }
        public TreeMode DevTreeType
        {
            get { return (TreeMode)GetValue(DevTreeTypeProperty); }
			set { SetValue(DevTreeTypeProperty, value); }
        }
        public ObservableCollection<ListBoxItemRecord> ModelList
        {
            get { return (ObservableCollection<ListBoxItemRecord>)GetValue(ModelListProperty); }
            set { SetValue(ModelListProperty, value); }
        }
        public ObservableCollection<ListBoxItemRecord> FunctionModeList
        {
            get { return (ObservableCollection<ListBoxItemRecord>)GetValue(FunctionModeListProperty); }
            set { SetValue(FunctionModeListProperty, value); }
        }

        public ObservableCollection<FunctionInfo> FunctionList
        {
            get { return (ObservableCollection<FunctionInfo>)GetValue(FunctionListProperty); }
            set { SetValue(FunctionListProperty, value); }
        }
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // FilterType is rebuilt from scratch and each unchecked model adds its type. A type
            // shared by two models is therefore filtered if either one is unchecked, and it is
            // added twice if both are.
            FilterType = new List<ObjectType>();
            ModelList.ToList().ForEach(c =>
            {
                if (!c.IsChecked)
                {
                    FilterType.Add((ObjectType)c.Tag);
                }
            });

            // The function settings are written back only when a function list was loaded. The
            // first checked mode wins, and with none checked the stored Mode is kept.
            // OnConfigChanged is raised even when nothing was changed.
            if (FunctionList != null)
            {
                DeviceFunctionConfig.Single.FuncList = FunctionList.ToList();
                var selectedMode = FunctionModeList.FirstOrDefault(c => c.IsChecked);
                if (selectedMode != null)
                {
                    DeviceFunctionConfig.Single.Mode = selectedMode.Tag;
                }
                DeviceFunctionConfig.Single.OnConfigChanged();
            }
            this.DialogResult = DialogResultEx.OK;
        }
        protected override void OnCancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = DialogResultEx.Cancel;
        }

        /// <summary>
        /// This handler and the next two check, invert or clear every model entry. Each one does
        /// nothing before the list exists.
        /// </summary>
        private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ModelList != null)
            {
                ModelList.ToList().ForEach(c => { c.IsChecked = true; });
            }
        }

        private void TextBlock_PreviewMouseLeftButtonDown2(object sender, MouseButtonEventArgs e)
        {
            if (ModelList != null)
            {
                ModelList.ToList().ForEach(c => { c.IsChecked = !c.IsChecked; });
            }
        }

        private void TextBlock_PreviewMouseLeftButtonDown3(object sender, MouseButtonEventArgs e)
        {
            if (ModelList != null)
            {
                ModelList.ToList().ForEach(c => { c.IsChecked = false; });
            }
        }

        /// <summary>
        /// This handler and the next two check, invert or clear both the device and the door
        /// function items of every function. Each one does nothing when no function list was
        /// loaded.
        /// </summary>
        private void TextBlock_PreviewMouseLeftButtonDown4(object sender, MouseButtonEventArgs e)
        {
            if (FunctionList != null)
            {
                FunctionList.ToList().ForEach(c => {
                    c.DevFuncItems.ToList().ForEach(d=> { d.IsChecked = true; });
                    c.DoorFuncItems.ToList().ForEach(d => { d.IsChecked = true; });
                });
            }
        }

        private void TextBlock_PreviewMouseLeftButtonDown5(object sender, MouseButtonEventArgs e)
        {
            if (FunctionList != null)
            {
                FunctionList.ToList().ForEach(c => {
                    c.DevFuncItems.ToList().ForEach(d => { d.IsChecked = !d.IsChecked; });
                    c.DoorFuncItems.ToList().ForEach(d => { d.IsChecked = !d.IsChecked; });
                });
            }
        }

        private void TextBlock_PreviewMouseLeftButtonDown6(object sender, MouseButtonEventArgs e)
        {
            if (FunctionList != null)
            {
                FunctionList.ToList().ForEach(c => {
                    c.DevFuncItems.ToList().ForEach(d => { d.IsChecked = false; });
                    c.DoorFuncItems.ToList().ForEach(d => { d.IsChecked = false; });
                });
            }
        }

		private void RadioButton_Checked(object sender, RoutedEventArgs e)
		{
			var radioButton = sender as RadioButton;
            // The radio button's Tag must hold the integer value of a TreeMode as text; it is
            // parsed and cast straight to TreeMode.
            this.DevTreeType = (TreeMode)int.Parse(radioButton.Tag.ToString());
		}
	}
}

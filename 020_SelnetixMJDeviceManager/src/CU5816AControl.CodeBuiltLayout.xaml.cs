/*
 * Builds the whole view in code as a scrolling stack of expanders: clock, password, board mode,
 * parameters, door and floors, and open-door time intervals. Most controls bind to properties of
 * the control itself. Every button comes from AddPathButton and calls a shared click handler,
 * which tells buttons apart by their Tag.
 */
using Selnetix.CustomControl;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Windows;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Selnetix.MJDeviceManager
{
    public partial class CU5816AControl : UserControl,IBindingControl
    {
        // The parts InitializeComponent builds below; this view has no XAML.
        private CU5816AControl dialog;
        /// <summary>
        /// expander3 is added with no content; each other expander holds one section.
        /// </summary>
        private BaseExpander expander1, expander2, expander3, expander4, expander5, expander7, expander8;
        private Clock clock;
        private RadioButton radioBtn;
        private BH804TimeIntervalControlV3 timeIntervalControlV2;
        private Border border;

        /// <summary>
        /// dialog is set first because every binding below uses it as its Source.
        /// </summary>
        private void InitializeComponent()
        {
            dialog = this;

            var root = new StackPanel();

            AddPathButton(root, btnReset_Click);

            expander1 = new BaseExpander();
            var timePanel = new StackPanel();
            clock = new Clock();
            timePanel.Children.Add(clock);
            AddPathButton(timePanel, PathButton_Click);
            expander1.Content = timePanel;
            root.Children.Add(expander1);

            expander2 = new BaseExpander();
            var passwordPanel = new StackPanel();
            var usePassword = new SwitchButton();
            usePassword.SetBinding(ToggleButton.IsCheckedProperty, new Binding("UseBLPassword") { Source = dialog });
            usePassword.Checked += usePasswod_Checked;
            passwordPanel.Children.Add(usePassword);
            var password = new TextBox();
            password.SetBinding(TextBox.TextProperty, new Binding("Password2") { Source = dialog });
            password.SetBinding(UIElement.IsEnabledProperty, new Binding("UseBLPassword") { Source = dialog });
            passwordPanel.Children.Add(password);
            AddPathButton(passwordPanel, btnSetPassword_Click);
            AddPathButton(passwordPanel, btnSetDefaultPassword_Click);
            expander2.Content = passwordPanel;
            root.Children.Add(expander2);

            expander3 = new BaseExpander();
            root.Children.Add(expander3);

            expander4 = new BaseExpander();
            var boardPanel = new StackPanel();
            radioBtn = new RadioButton();
            radioBtn.SetBinding(ToggleButton.IsCheckedProperty, new Binding("BoardMode") { Source = dialog, Converter = new LiftBoardModeConverter() });
            boardPanel.Children.Add(radioBtn);
            AddPathButton(boardPanel, btnSetBoardMode_Click);
            AddPathButton(boardPanel, btnSetUseExpandBoard_Click);
            expander4.Content = boardPanel;
            root.Children.Add(expander4);

            expander5 = new BaseExpander();
            var settingPanel = new StackPanel();
            // Tag: the parameter index btnSetting_Click copies and sends (0 to 10).
            for (int i = 0; i < 4; i++)
            {
                AddPathButton(settingPanel, btnSetting_Click).Tag = i;
            }
            // Tag: DeviceAlarmType.FireFighting
            AddPathButton(settingPanel, btnTrigger_Click).Tag = (int)DeviceAlarmType.FireFighting;
            AddPathButton(settingPanel, btnRemoveTrigger_Click).Tag = (int)DeviceAlarmType.FireFighting;
            for (int i = 0; i < 7; i++)
            {
                AddPathButton(settingPanel, btnSetting_Click).Tag = 4 + i;
            }
            AddPathButton(settingPanel, btn_SetDiscardAlarm_Click);
            expander5.Content = settingPanel;
            root.Children.Add(expander5);

            expander7 = new BaseExpander();
            var doorPanel = new StackPanel();
            AddPathButton(doorPanel, btnSetOpenDoorTime_Click);
            AddPathButton(doorPanel, btnSetRelayOutput_Click);
            AddPathButton(doorPanel, btnSaveName_Click);
            // Tag: 1 OpenDoor, 2 CloseDoor, 3 NormallyOpen, 4 Unlock, 5 Lock (btnSetDoorAction_Click)
            for (int i = 0; i < 5; i++)
            {
                AddPathButton(doorPanel, btnSetDoorAction_Click).Tag = i + 1;
            }

            // The all-floors box stands above the list (the list is not grouped, so a group
            // header would never show and chk_Floor_Checked would find no FloorChkBox).
            var allFloor = new CheckBox();
            allFloor.Loaded += CheckBoxFloor_Loaded;
            allFloor.Checked += chk_AllFloor_Checked;
            allFloor.Unchecked += chk_AllFloor_UnChecked;

            var floorFactory = new FrameworkElementFactory(typeof(CheckBox));
            floorFactory.SetBinding(ContentControl.ContentProperty, new Binding("Name"));
            floorFactory.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsChecked") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            floorFactory.AddHandler(CheckBox.CheckedEvent, new RoutedEventHandler(chk_Floor_Checked));
            floorFactory.AddHandler(CheckBox.UncheckedEvent, new RoutedEventHandler(chk_Floor_Checked));

            var floorList = new ItemsControl();
            floorList.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("DoorItems") { Source = dialog });
            floorList.ItemTemplate = new DataTemplate { VisualTree = floorFactory };
            doorPanel.Children.Add(allFloor);
            doorPanel.Children.Add(floorList);

            expander7.Content = doorPanel;
            root.Children.Add(expander7);

            expander8 = new BaseExpander();
            var intervalPanel = new StackPanel();
            var openDoorTimeInterval = new ComboBox { DisplayMemberPath = "Value", SelectedValuePath = "Key" };
            openDoorTimeInterval.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("TimeIntervalGroupList") { Source = dialog });
            openDoorTimeInterval.SetBinding(Selector.SelectedValueProperty, new Binding("SelectedTimeIntervalGroup") { Source = dialog });
            openDoorTimeInterval.SelectionChanged += openDoorTimeInterval_SelectionChanged;
            intervalPanel.Children.Add(openDoorTimeInterval);
            AddPathButton(intervalPanel, btnPaste_Click);
            timeIntervalControlV2 = new BH804TimeIntervalControlV3();
            timeIntervalControlV2.SetBinding(BH804TimeIntervalControlV3.TimeIntervalListProperty, new Binding("OpenDoorTimeIntervalList") { Source = dialog });
            intervalPanel.Children.Add(timeIntervalControlV2);
            expander8.Content = intervalPanel;
            root.Children.Add(expander8);

            border = new Border();
            border.Child = new ScrollViewer { Content = root };
            Content = border;
        }

        /// <summary>
        /// Every button shares the passed handler, so handlers like btnSetting_Click serve many
        /// buttons and tell them apart by the Tag the caller gives the returned button.
        /// </summary>
        private static PathButton AddPathButton(Panel panel, RoutedEventHandler handler)
        {
            var button = new PathButton();
            // The button is returned so the caller can set its Tag after it joins the panel.
            button.Click += handler;
            panel.Children.Add(button);
            return button;
        }

        /// <summary>
        /// The board radio button is ticked for BoardMode.Lift; unticked is BoardMode.Cupboard.
        /// </summary>
        private class LiftBoardModeConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // The cast has no check, so value must be a BoardMode: Lift gives true and
                // Cupboard gives false.
                return (BoardMode)value == BoardMode.Lift;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Only a boxed true maps to Lift; false or null give Cupboard.
                return true.Equals(value) ? BoardMode.Lift : BoardMode.Cupboard;
            }
        }
    }
}

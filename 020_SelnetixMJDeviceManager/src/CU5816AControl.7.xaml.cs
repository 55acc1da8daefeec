using Selnetix.CustomControl;
using Selnetix.YKT.Windows;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.MJDeviceManager
{
    public partial class CU5816AControl : UserControl,IBindingControl
    {
        // The parts InitializeComponent builds below; this view has no XAML.
        private CU5816AControl dialog;
        private BaseExpander expander1, expander2, expander3, expander4, expander5, expander7, expander8;
        private Clock clock;
        private RadioButton radioBtn;
        private BH804TimeIntervalControlV3 timeIntervalControlV2;
        private Border border;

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
            usePassword.Checked += usePasswod_Checked;
            passwordPanel.Children.Add(usePassword);
            AddPathButton(passwordPanel, btnSetPassword_Click);
            AddPathButton(passwordPanel, btnSetDefaultPassword_Click);
            expander2.Content = passwordPanel;
            root.Children.Add(expander2);

            expander3 = new BaseExpander();
            root.Children.Add(expander3);

            expander4 = new BaseExpander();
            var boardPanel = new StackPanel();
            radioBtn = new RadioButton();
            boardPanel.Children.Add(radioBtn);
            AddPathButton(boardPanel, btnSetBoardMode_Click);
            AddPathButton(boardPanel, btnSetUseExpandBoard_Click);
            expander4.Content = boardPanel;
            root.Children.Add(expander4);

            expander5 = new BaseExpander();
            var settingPanel = new StackPanel();
            for (int i = 0; i < 4; i++)
            {
                AddPathButton(settingPanel, btnSetting_Click);
            }
            AddPathButton(settingPanel, btnTrigger_Click);
            AddPathButton(settingPanel, btnRemoveTrigger_Click);
            for (int i = 0; i < 7; i++)
            {
                AddPathButton(settingPanel, btnSetting_Click);
            }
            AddPathButton(settingPanel, btn_SetDiscardAlarm_Click);
            expander5.Content = settingPanel;
            root.Children.Add(expander5);

            expander7 = new BaseExpander();
            var doorPanel = new StackPanel();
            AddPathButton(doorPanel, btnSetOpenDoorTime_Click);
            AddPathButton(doorPanel, btnSetRelayOutput_Click);
            AddPathButton(doorPanel, btnSaveName_Click);
            for (int i = 0; i < 5; i++)
            {
                AddPathButton(doorPanel, btnSetDoorAction_Click);
            }

            var allFloorFactory = new FrameworkElementFactory(typeof(CheckBox));
            allFloorFactory.AddHandler(CheckBox.LoadedEvent, new RoutedEventHandler(CheckBoxFloor_Loaded));
            allFloorFactory.AddHandler(CheckBox.CheckedEvent, new RoutedEventHandler(chk_AllFloor_Checked));
            allFloorFactory.AddHandler(CheckBox.UncheckedEvent, new RoutedEventHandler(chk_AllFloor_UnChecked));

            var floorFactory = new FrameworkElementFactory(typeof(CheckBox));
            floorFactory.AddHandler(CheckBox.CheckedEvent, new RoutedEventHandler(chk_Floor_Checked));
            floorFactory.AddHandler(CheckBox.UncheckedEvent, new RoutedEventHandler(chk_Floor_Checked));

            var floorList = new ItemsControl();
            floorList.GroupStyle.Add(new GroupStyle { HeaderTemplate = new DataTemplate { VisualTree = allFloorFactory } });
            floorList.ItemTemplate = new DataTemplate { VisualTree = floorFactory };
            doorPanel.Children.Add(floorList);

            expander7.Content = doorPanel;
            root.Children.Add(expander7);

            expander8 = new BaseExpander();
            var intervalPanel = new StackPanel();
            var openDoorTimeInterval = new ComboBox();
            openDoorTimeInterval.SelectionChanged += openDoorTimeInterval_SelectionChanged;
            intervalPanel.Children.Add(openDoorTimeInterval);
            AddPathButton(intervalPanel, btnPaste_Click);
            timeIntervalControlV2 = new BH804TimeIntervalControlV3();
            intervalPanel.Children.Add(timeIntervalControlV2);
            expander8.Content = intervalPanel;
            root.Children.Add(expander8);

            border = new Border();
            border.Child = new ScrollViewer { Content = root };
            Content = border;
        }

        /// <summary>
        /// Every button shares the passed handler, so handlers like btnSetting_Click serve many
        /// buttons and must tell them apart themselves.
        /// </summary>
        private static PathButton AddPathButton(Panel panel, RoutedEventHandler handler)
        {
            var button = new PathButton();
            button.Click += handler;
            panel.Children.Add(button);
            return button;
        }
    }
}

/*
 * Control that places one device node on a map, holding its Node, plain X/Y coordinates and a
 * checked state. Open-door and close-door routed commands are bound per instance and forwarded to
 * caller-set delegates along with the control itself. GetMapDevice snapshots the identity,
 * position and visibility into a MapDevice.
 */
using Selnetix.DataStructure;
using Selnetix.Language;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnetix.CustomControl
{
    public class MapDeviceControl : Control
    {
        public static readonly DependencyProperty NodeProperty = DependencyProperty.Register("Node", typeof(BaseViewNode), typeof(MapDeviceControl), new PropertyMetadata(null));

        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(MapDeviceControl), new PropertyMetadata(false));

        /// <summary>
        /// Command texts are localized once, at type initialization, and are shared by every
        /// instance.
        /// </summary>
        public static RoutedUICommand OpenDoorCommand = new RoutedUICommand(LanguageManager.GetString(CommKey.Comm_Key1425), "OpenDoorCommand", typeof(MapDeviceControl));
        public static RoutedUICommand CloseDoorCommand = new RoutedUICommand(LanguageManager.GetString(CommKey.Comm_Key1426), "CloseDoorCommand", typeof(MapDeviceControl));

        public MapDeviceControl()
        {
            CommandBindings.Add(new CommandBinding(OpenDoorCommand, OpenDoorClick));
            CommandBindings.Add(new CommandBinding(CloseDoorCommand, CloseDoorClick));
        }

        /// <summary>
        /// Chaining to the parameterless constructor keeps the command bindings in place for this
        /// overload as well.
        /// </summary>
        public MapDeviceControl(BaseViewNode node)
            : this()
        {
            Node = node;
        }

        /// <summary>
        /// Plain CLR properties, not dependency properties, so they cannot be bound or styled, and
        /// changing them does not move the control by itself.
        /// </summary>
        public double PointX
        {
            get; set;
        }

        public double PointY
        {
            get; set;
        }

        public BaseViewNode Node
        {
            get { return (BaseViewNode)GetValue(NodeProperty); }
            set { SetValue(NodeProperty, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        /// <summary>
        /// Node must be set before calling, because its Identity is read. Both Hidden and Collapsed
        /// count as not visible; for example, Visibility.Hidden gives IsVisble = false.
        /// </summary>
        public MapDevice GetMapDevice()
        {
            MapDevice device = new MapDevice();
            device.Identity = Node.Identity;
            device.PointX = PointX;
            device.PointY = PointY;
            device.IsVisble = Visibility == System.Windows.Visibility.Visible ? true : false;
            return device;
        }

        public Action<MapDeviceControl> OpenDoorAction
        {
            get; set;
        }

        public Action<MapDeviceControl> CloseDoorAction
        {
            get; set;
        }

        /// <summary>
        /// Passing the control itself lets one delegate serve many devices and tell them apart.
        /// </summary>
        void OpenDoorClick(object sender, ExecutedRoutedEventArgs e)
        {
            if (OpenDoorAction != null)
            {
                OpenDoorAction(this);
            }
        }

        void CloseDoorClick(object sender, ExecutedRoutedEventArgs e)
        {
            if (CloseDoorAction != null)
            {
                CloseDoorAction(this);
            }
        }
    }
}

/*
 * Shows the focused area's map image on a canvas with one draggable control for each door node
 * found under that area, and writes their positions back to the area when editing ends. Init reads
 * the focused tree node and loads the map bytes. It places each door control from the area's saved
 * map-device entry, or by automatic row layout once the control has loaded if no entry exists.
 * Dragging uses mouse capture, is clamped to the canvas and is blocked while UseLock is set. Exit
 * collects each control's canvas position by identity and hands the result to the area, so it
 * needs CurrentArea set by an earlier Init.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Selnetix.CustomControl;
using Selnetix.Comm.Helper;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Windows;

namespace Selnetix.LK.DeviceManager
{
    public partial class ElectronicMapControl : UserControl, IBindingControl
    {
        public static readonly DependencyProperty MapSourceProperty = DependencyProperty.Register("MapSource", typeof(BitmapImage), typeof(ElectronicMapControl));

        public static readonly DependencyProperty StretchListProperty = DependencyProperty.Register("StretchList", typeof(ObservableCollection<KeyValuePair<string, Stretch>>), typeof(ElectronicMapControl));
        /// <summary>
        /// Uniform is the default until another entry from StretchList is chosen.
        /// </summary>
        public static readonly DependencyProperty SelectedStretchProperty = DependencyProperty.Register("SelectedStretch", typeof(Stretch), typeof(ElectronicMapControl), new PropertyMetadata(Stretch.Uniform));

        /// <summary>
        /// False by default, so door controls can be dragged until the lock is switched on.
        /// </summary>
        public static readonly DependencyProperty UseLockProperty = DependencyProperty.Register("UseLock", typeof(bool), typeof(ElectronicMapControl), new PropertyMetadata(false));

        public static readonly DependencyProperty CommandListProperty = DependencyProperty.Register("CommandList", typeof(ObservableCollection<KeyValuePair<MapCommandType, string>>), typeof(ElectronicMapControl));
        /// <summary>
        /// OpenDoor is the default command for the batch button.
        /// </summary>
        public static readonly DependencyProperty SelectedCommandProperty = DependencyProperty.Register("SelectedCommand", typeof(MapCommandType), typeof(ElectronicMapControl), new PropertyMetadata(MapCommandType.OpenDoor));

        public ElectronicMapControl()
        {
            InitializeComponent();

            StretchList = new ObservableCollection<KeyValuePair<string, Stretch>>();
            CacheMapCtrList = new List<MapDeviceControl>();
            //图片拉伸属性
            StretchList.Add(new KeyValuePair<string, Stretch>("原始大小", Stretch.None));
            StretchList.Add(new KeyValuePair<string, Stretch>("填充尺寸，不保留纵横比", Stretch.Fill));
            StretchList.Add(new KeyValuePair<string, Stretch>("适合目标尺寸", Stretch.Uniform));
            StretchList.Add(new KeyValuePair<string, Stretch>("保留内容原有纵横比的同时调整内容的大小", Stretch.UniformToFill));

            CommandList = Selnetix.YKT.Windows.CommHelper.Fill<MapCommandType>();
        }

        public ObjectType TreeType
        {
            get { return ObjectType.Map; }
        }

        public Area CurrentArea
        {
            get;
            set;
        }

        public List<MapDeviceControl> CacheMapCtrList
        {
            get;
            set;
        }

        public BitmapImage MapSource
        {
            get { return (BitmapImage)GetValue(MapSourceProperty); }
            set { SetValue(MapSourceProperty, value); }
        }

        public ObservableCollection<KeyValuePair<string, Stretch>> StretchList
        {
            get { return (ObservableCollection<KeyValuePair<string, Stretch>>)GetValue(StretchListProperty); }
            set { SetValue(StretchListProperty, value); }
        }

        public Stretch SelectedStretch
        {
            get { return (Stretch)GetValue(SelectedStretchProperty); }
            set { SetValue(SelectedStretchProperty, value); }
        }

        public bool UseLock
        {
            get { return (bool)GetValue(UseLockProperty); }
            set { SetValue(UseLockProperty, value); }
        }

        public ObservableCollection<KeyValuePair<MapCommandType, string>> CommandList
        {
            get { return (ObservableCollection<KeyValuePair<MapCommandType, string>>)GetValue(CommandListProperty); }
            set { SetValue(CommandListProperty, value); }
        }

        public MapCommandType SelectedCommand
        {
            get { return (MapCommandType)GetValue(SelectedCommandProperty); }
            set { SetValue(SelectedCommandProperty, value); }
        }

        public void Init()
        {
            // Clearing both the canvas and the cache first keeps a repeated Init from adding a
            // second set of controls for the same doors.
            canvas.Children.Clear();
            CacheMapCtrList.Clear();
            tmpX = 0;
            setTop = 0;
            index2 = 1;

            // Without a tree or a focused node the canvas stays empty, and CurrentArea keeps
            // whatever value it had before.
            if (LKDeviceTreeHelper.Single.TreeView != null && LKDeviceTreeHelper.Single.TreeView.FocusNode != null)
            {
                var currentNode = LKDeviceTreeHelper.Single.TreeView.FocusNode;
                // The as cast yields null when the focused object is not an Area.
                CurrentArea = currentNode.ObjectInfo as Area;

                // The area's stored byte buffer becomes the bitmap behind MapSource.
                MapSource = ImageHelper.ByteArrayToBitmapImage(CurrentArea.MapBuff);

                //从TreeView中比对门与Area的匹配情况
                var nodes = LKDeviceTreeHelper.Single.GetSpecifyTypeNodes(currentNode, ObjectType.Door);

                foreach (var node in nodes)
                {
                    MapDeviceControl ctr = new MapDeviceControl(node);
                    ctr.MouseLeftButtonDown += new MouseButtonEventHandler(ctr_MouseLeftButtonDown);
                    ctr.MouseLeftButtonUp += new MouseButtonEventHandler(ctr_MouseLeftButtonUp);
                    ctr.MouseMove += new MouseEventHandler(ctr_MouseMove);
                    // The per-control open and close actions go through the same ProcessAction
                    // path as the batch button, but with a fixed command in place of
                    // SelectedCommand.
                    ctr.OpenDoorAction = OpenDoorClick;
                    ctr.CloseDoorAction = CloseDoorClick;
                    CacheMapCtrList.Add(ctr);

                    canvas.Children.Add(ctr);

                    MapDevice dev;
                    // A saved entry for this door restores both its visibility and its canvas
                    // position; the Count check skips the lookup when the area has no saved
                    // entries at all.
                    if (CurrentArea.MapDeviceList.Count > 0 && CurrentArea.MapDeviceList.TryGetValue(node.Identity, out dev))
                    {
                        ctr.Visibility = dev.IsVisble ? Visibility.Visible : Visibility.Collapsed;
                        Canvas.SetLeft(ctr, dev.PointX);
                        Canvas.SetTop(ctr, dev.PointY);
                    }
                    else
                    {
                        // Doors with no saved entry are placed on Loaded, because their
                        // ActualWidth and ActualHeight are only known after layout.
                        ctr.Loaded += new RoutedEventHandler(ctr_Loaded);
                    }
                }
            }
        }

        /// <summary>
        /// This layout state lives on the control and is reset by Init, so auto-placement starts
        /// at the top left for each area.
        /// </summary>
        int index2 = 1;
        double setTop;
        double tmpX = 0;
        void ctr_Loaded(object o, RoutedEventArgs e)
        {
            MapDeviceControl ctr = o as MapDeviceControl;
            // Unsubscribing means a later Loaded, such as after the control is added to a visual
            // tree again, does not move it a second time.
            ctr.Loaded -= new RoutedEventHandler(ctr_Loaded);

            Canvas.SetLeft(ctr, tmpX);

            Canvas.SetTop(ctr, setTop);

            // A new row starts once the next slot would come too close to the right edge. With a
            // 500-wide canvas and 100-wide controls, slots fall at 0, 115, 230 and 345. After the
            // fourth, 345 + 115 = 460 is not under 400, so the cursor returns to 0.
            if (tmpX + ctr.ActualWidth + 15 < canvas.ActualWidth - ctr.ActualWidth)
            {
                tmpX += ctr.ActualWidth + 15;
            }
            else
            {
                // The next row's top is the control height times the row counter plus 15, so with
                // 40-high controls rows two and three start at 55 and 95.
                setTop = (ctr.ActualHeight) * index2 + 15;
                tmpX = 0;
                index2 += 1;
            }
        }

        public void Exit()
        {
            // Keyed by door identity; when two controls share an identity, only the first one's
            // position is kept.
            Dictionary<IdentityGUID, MapDevice> mapDevList = new Dictionary<IdentityGUID, MapDevice>();
            if (CacheMapCtrList.Count > 0)
            {
                CacheMapCtrList.ToList().ForEach(c =>
                {
                    // Each control supplies its MapDevice, which then takes the control's current
                    // canvas left and top, so dragged positions are what get saved.
                    var dev = c.GetMapDevice();
                    dev.PointX = Canvas.GetLeft(c);
                    dev.PointY = Canvas.GetTop(c);

                    if (!mapDevList.ContainsKey(dev.Identity))
                    {
                        mapDevList.Add(dev.Identity, dev);
                    }
                });
            }

            // When the area reports false, the area's node is looked up again in the tree by its
            // identity and service id.
            var isSuccessed = CurrentArea.ComparentDevice(mapDevList);
            if (!isSuccessed)
            {
                LKDeviceTreeHelper.Single.GetNode(CurrentArea.Identity, CurrentArea.Identity.ServiceID);
            }
        }

        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives the cached controls. On OK, each returned door's check state
            // sets the visibility of the control with the same identity, and doors with no
            // matching control are skipped.
            var dialog = new MapDeviceFilterDialog(CacheMapCtrList);
            dialog.ShowDialog(dialogArgs =>
            {
                if (dialogArgs.DialogResult == DialogResultEx.OK)
                {
                    foreach (var item in dialog.DoorlList)
                    {
                        var d = CacheMapCtrList.Find(c => c.Node.Identity == item.Identity);
                        if (d != null)
                        {
                            d.Visibility = item.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                        }
                    }
                }
            });
        }

        private void PathButton_Click_1(object sender, RoutedEventArgs e)
        {
            if (CacheMapCtrList != null && CacheMapCtrList.Count > 0)
            {
                // Hidden doors, whether hidden by the filter dialog or by saved settings, are left
                // out of the batch command; the message appears after every visible door has been
                // processed.
                var list = CacheMapCtrList.FindAll(c => c.Visibility == Visibility.Visible);
                list.ForEach(mapDevCtr => ProcessAction(mapDevCtr, SelectedCommand));
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key651));
            }
        }

        private void OpenDoorClick(MapDeviceControl mapDevCtr)
        {
            ProcessAction(mapDevCtr, MapCommandType.OpenDoor);
        }

        private void CloseDoorClick(MapDeviceControl mapDevCtr)
        {
            ProcessAction(mapDevCtr, MapCommandType.CloseDoor);
        }

        private void ProcessAction(MapDeviceControl mapDevCtr, MapCommandType cmdType)
        {
        }

        #region v拖动控件

        /// <summary>
        /// Offset of the press point inside the grabbed element, so the element keeps the same spot
        /// under the pointer instead of jumping its corner to it.
        /// </summary>
        private Point targetPoint;

        private void ctr_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!UseLock)
            {
                IInputElement target = e.Source as IInputElement;
                if (target != null)
                {
                    targetPoint = e.GetPosition(target);
                    // Capture makes this element the target of later mouse events, and it is how
                    // ctr_MouseMove knows a drag is under way.
                    target.CaptureMouse();
                }
            }
        }

        private void ctr_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Any left-button release drops capture, which ends the drag because ctr_MouseMove
            // then finds nothing captured.
            Mouse.Capture(null);
        }

        private void ctr_MouseMove(object sender, MouseEventArgs e)
        {
            FrameworkElement target = Mouse.Captured as FrameworkElement;
            // UseLock is checked again here, so switching the lock on mid-drag stops movement even
            // while capture is held.
            if (e.LeftButton == MouseButtonState.Pressed && target != null && !UseLock)
            {
                Point position = e.GetPosition(canvas);
                var targetValue = position.X - targetPoint.X;

                var toY = position.Y - targetPoint.Y;

                // Clamping keeps the whole element on the canvas. With an 800-wide canvas, a
                // 100-wide element, a grab offset of 20 and the pointer at 790, the left edge of
                // 770 is cut back to 700.
                if (targetValue < 0)
                {
                    targetValue = 0;
                }

                if (targetValue > canvas.ActualWidth - target.ActualWidth)
                {
                    targetValue = canvas.ActualWidth - target.ActualWidth;
                }

                if (toY < 0)
                {
                    toY = 0;
                }

                if (toY > canvas.ActualHeight - target.ActualHeight)
                {
                    toY = canvas.ActualHeight - target.ActualHeight;
                }

                Canvas.SetLeft(target, targetValue);

                Canvas.SetTop(target, toY);
            }
        }

        #endregion
    }
}

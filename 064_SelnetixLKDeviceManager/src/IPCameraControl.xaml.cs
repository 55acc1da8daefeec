/*
 * A camera panel that shows the video device focused in the device tree. Init releases any earlier
 * camera object, takes a Video from the focused node, and creates a camera that draws into
 * pictureBox's window handle, then initializes it and logs in. The UseMonitor switch starts
 * playback when checked and stops it when unchecked. Tree events turn monitoring off when the
 * current device is removed, and re-run Init when its IP changes.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.YKT.Windows;
using Selnetix.DataStructure;
using IPCameraSDK;

namespace Selnetix.LK.DeviceManager
{
    /// <summary>
    /// IPCameraControl.xaml 的交互逻辑
    /// </summary>
    public partial class IPCameraControl : UserControl,IBindingControl
    {
        public IPCameraControl()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(IPCameraControl_Loaded);
        }

        void IPCameraControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first, so the tree events are attached only once even if Loaded fires
            // again.
            this.Loaded -= new RoutedEventHandler(IPCameraControl_Loaded);
            LKDeviceTreeHelper.Single.NodeRemove += new EventHandler<Selnetix.CustomControl.TreeNodeEventArgs>(Single_NodeRemove);
            LKDeviceTreeHelper.Single.NodeChanged += new EventHandler<Selnetix.CustomControl.TreeNodeChangedEventArgs>(Single_NodeChanged);
        }

        private void Single_NodeRemove(object sender, Selnetix.CustomControl.TreeNodeEventArgs e)
        {
            // Only video-type nodes are considered, and the match is by ID against the object
            // taken at the last Init.
            if (BaseObject.IsSubclassOf((ObjectType)e.Node.TypeID, ObjectType.Video))
            {
                Video node = e.Node.ObjectInfo as Video;
                if (node.ID == CurrentObject.ID)
                {
                    UseMonitor = false;
                }
            }
        }

        private void Single_NodeChanged(object sender, Selnetix.CustomControl.TreeNodeChangedEventArgs e)
        {
            if (BaseObject.IsSubclassOf((ObjectType)e.OldNode.TypeID, ObjectType.Video))
            {
                Video oldNode = e.OldNode as Video;
                Video newNode = e.NewNode as Video;
                // Requires both the ID and the old IP to match the current object, so
                // reinitialization happens only when the IP actually changes.
                if (oldNode.ID == CurrentObject.ID && oldNode.IP == CurrentObject.IP)
                {
                    if (oldNode.IP != newNode.IP)
                    {
                        Init();
                    }
                }
            }
        }


        #region IBindingControl 成员

        public ObjectType TreeType
        {
            get { return ObjectType.Video; }
        }

        public Video CurrentObject { get; set; }

        public BaseIPCamera IPCSDK { get; set; }

        public void Init()
        {
            // Monitoring is switched off before the old camera is disposed.
            UseMonitor = false;
            if (IPCSDK != null)
            {
                IPCSDK.Dispose();
            }
            // Reads whichever tree node has focus at call time, so the wanted node must be focused
            // before Init is called.
            CurrentObject = BaseObject.Clone<Video>(VideoNode.ObjectInfo as Video);
            // Create can return null, in which case no camera is initialized and playback cannot
            // start.
            IPCSDK = BaseIPCamera.Create(CurrentObject,pictureBox.Handle);
            if (IPCSDK != null)
            {
                IPCSDK.Init();
                IPCSDK.Login();
            }
        }

        public void Exit()
        {
        }

        public int LoginID { get; set; }

        #endregion

        public Selnetix.CustomControl.BaseViewNode VideoNode
        {
            get
            {
                return LKDeviceTreeHelper.Single.TreeView.FocusNode;
            }
        }

        public bool UseMonitor
        {
            get { return (bool)GetValue(UseMonitorProperty); }
            set { SetValue(UseMonitorProperty, value); }
        }
        /// <summary>
        /// Defaults to false, so monitoring starts off until the switch is checked.
        /// </summary>
        public static readonly DependencyProperty UseMonitorProperty = DependencyProperty.Register("UseMonitor", typeof(bool), typeof(IPCameraControl), new PropertyMetadata(false));

        private void SwitchButton_Checked(object sender, RoutedEventArgs e)
        {
            // A LoginID of 0 or more is treated as a successful login, and playback is attempted
            // only then.
            if (IPCSDK != null && IPCSDK.LoginID >= 0)
            {
                int value = IPCSDK.Play();
                // A negative Play result means failure: the message is shown and UseMonitor is
                // reset so the switch returns to off.
                if (value < 0)
                {
                    Selnetix.CustomControl.MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key661));
                    UseMonitor = false;
                    return;
                }
            }
            else
            {
                Selnetix.CustomControl.MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key661));
                UseMonitor = false;
            }
        }

        private void SwitchButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // A RealPlayHandle of 0 or more means a stream is active, and only then is Stop
            // called.
            if (IPCSDK != null && IPCSDK.RealPlayHandle >= 0)
            {
                IPCSDK.Stop();
                // Repaints the picture box after the stream stops.
                pictureBox.Refresh();
            }
        }

        private void pictureBox_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Opens the full-screen view for the current device and blocks until that dialog
            // closes.
            VideoFullScreenDialog dialog = new VideoFullScreenDialog(CurrentObject);
            dialog.ShowDialog();
        }
    }
}

/*
 * Shows the live picture of the IP camera for whichever video node has focus in the device tree,
 * and keeps a short, newest-first list of portraits of people whose cards opened the door that
 * camera belongs to. On first load it subscribes to the device tree's remove, change and real-time
 * card events. Init builds and logs in a camera SDK object on the WinForms picture box handle, and
 * the monitor switch then plays or stops that SDK's stream. Card events carrying a personnel ID
 * are resolved through the personnel tree and added to the capture list on the UI thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using IPCameraSDK;
using Selnetix.Language;
using Selnetix.Controls;
using System.IO;

namespace Selnetix.MJDeviceManager
{
    /// <summary> 摄像头信息 </summary>
    public partial class IPCameraControl : UserControl, IBindingControl
    {
        #region 属性

        /// <summary>
        /// 使用监控
        /// </summary>
        public static readonly DependencyProperty UseMonitorProperty =
            DependencyProperty.Register("UseMonitor", typeof(bool), typeof(IPCameraControl), new PropertyMetadata(false));

        /// <summary>
        /// 功能设置：使用人脸识别
        /// </summary>
        public static readonly DependencyProperty UseFaceRecognitionProperty =
            DependencyProperty.Register("UseFaceRecognition", typeof(bool), typeof(IPCameraControl), new PropertyMetadata(false));

        /// <summary>
        /// 是否显示摄像头的提示性文字
        /// </summary>
        public static readonly DependencyProperty TipTextVisibilityProperty =
            DependencyProperty.Register("TipTextVisibility", typeof(Visibility), typeof(IPCameraControl), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// 是否正在加载
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty =
            DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(IPCameraControl), new PropertyMetadata(false));

        /// <summary>
        /// 视频路径
        /// </summary>
        public static readonly DependencyProperty VideoPathProperty =
            DependencyProperty.Register("VideoPath", typeof(string), typeof(IPCameraControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Being a static field initializer, DateTime.Now here is read once, when the property is
        /// registered, so every instance shares that same default time.
        /// </summary>
        public static readonly DependencyProperty CurrentTimeProperty =
            DependencyProperty.Register("CurrentTime", typeof(DateTime), typeof(IPCameraControl), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// 当前人员
        /// </summary>
        public static readonly DependencyProperty CurrentPersonnelImgProperty =
            DependencyProperty.Register("CurrentPersonnelImg", typeof(ImageSource), typeof(IPCameraControl), new PropertyMetadata(null));

        /// <summary>
        /// 抓拍人脸历史
        /// </summary>
        public static readonly DependencyProperty CapturePictureListProperty =
            DependencyProperty.Register("CapturePictureList", typeof(ObservableCollection<CapturePicturelRecord>), typeof(IPCameraControl), new PropertyMetadata(null));

        /// <summary>
        /// 人脸比对历史
        /// </summary>
        public static readonly DependencyProperty SimilarityPictureListProperty =
            DependencyProperty.Register("SimilarityPictureList", typeof(ObservableCollection<FaceMatchingPicturelRecord>), typeof(IPCameraControl), new PropertyMetadata(null));

        #endregion

        #region 构造函数
        public IPCameraControl()
        {
            InitializeComponent();

            // Loaded can fire again whenever the control re-enters the visual tree, so the handler
            // removes itself and the tree subscriptions are made only once per instance.
            this.Loaded += IPCameraControl_Loaded;
        }

        #region

        void IPCameraControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= IPCameraControl_Loaded;

            // These are events of the shared DeviceTreeHelper.Single instance.
            DeviceTreeHelper.Single.NodeRemove += new EventHandler<TreeNodeEventArgs>(Single_NodeRemove);
            DeviceTreeHelper.Single.NodeChanged += new EventHandler<TreeNodeChangedEventArgs>(Single_NodeChanged);
            DeviceTreeHelper.Single.ActualTimeState += Single_ActualTimeState;
        }

        /// <summary>
        /// Only Video nodes (or subtypes) are checked, and only the one whose ID matches the camera
        /// this control was initialised with turns monitoring off.
        /// </summary>
        void Single_NodeRemove(object sender, TreeNodeEventArgs e)
        {
            if (DataStructure.BaseObject.IsSubclassOf((ObjectType)e.Node.TypeID, ObjectType.Video))
            {
                Video video = e.Node.ObjectInfo as Video;
                if (CurrentObject != null && video.ID == CurrentObject.ID)
                {
                    //当前视频数据被删除
                    UseMonitor = false;
                }
            }
        }

        /// <summary>
        /// Init runs again only when this control's camera keeps its ID but gets a new IP. Init
        /// works on the node that currently has focus, not on e.NewNode.
        /// </summary>
        private void Single_NodeChanged(object sender, TreeNodeChangedEventArgs e)
        {
            if (DataStructure.BaseObject.IsSubclassOf((ObjectType)e.OldNode.TypeID, ObjectType.Video))
            {
                Video oldVideo = e.OldNode as Video;
                Video newVideo = e.NewNode as Video;
                if (CurrentObject != null && oldVideo.ID == CurrentObject.ID)
                {
                    if (oldVideo.IP == CurrentObject.IP && oldVideo.IP != newVideo.IP)
                    {
                        Init();
                    }
                }
            }
        }
        #endregion

        #region 实时状态相关

        /// <summary>
        /// A card event is taken only when the door GUID equals the Identity of the video node's
        /// parent, the state byte is 0xFF and the personnel ID is positive. An event from any other
        /// door, or with no state, is ignored.
        /// </summary>
        void Single_ActualTimeState(SwingCardInfoEventArgs e)
        {
            //当前视频绑定的门ID = 刷卡返回的门ID
            if (VideoNode != null && VideoNode.Parent != null && e.DoorGuid == VideoNode.Parent.Identity && e.ActualTimeState != null && e.ActualTimeState.State == 0xFF && e.ActualTimeState.PersonnelID > 0)
            {
                //人员状态为0xFF的数据为开门数据
                BaseViewNode node = PersonnelTreeHelper.Single.GetNode(e.ActualTimeState.PersonnelID);
                // A personnel ID with no node in the personnel tree is dropped without a message.
                if (node != null)
                {
                    Personnel personnel = node.ObjectInfo as Personnel;
                    byte[] buff = personnel.HeadPortraitBuff;
                    // A null, empty or one-byte portrait buffer adds nothing to the history.
                    if (buff != null && buff.Length > 1)
                    {
                        System.Drawing.Bitmap bmp = ImageHelper.ConvertByteArrayToBitmap(buff);
                        // AddCaptureHistory moves the list update onto the dispatcher, so this
                        // handler does not need to run on the UI thread.
                        AddCaptureHistory(bmp, node);
                    }
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// 树类型
        /// </summary>
        public ObjectType TreeType
        {
            // Always Video: the control binds only to video tree nodes.
            get { return ObjectType.Video; }
        }

        /// <summary>
        /// Set by Init from a BaseObject.Clone of the focused node's Video. The remove and change
        /// handlers compare against it, and the full-screen dialog is opened with it.
        /// </summary>
        public Video CurrentObject
        {
            get;
            set;
        }

        /// <summary>摄像头SDK</summary>
        public BaseIPCamera IPCSDK
        {
            get;
            set;
        }

        /// <summary>
        /// If no node has focus, nothing changes. Otherwise VideoPath is refreshed even when the
        /// node is offline, while the SDK keeps its previous state in that case.
        /// </summary>
        public void Init()
        {
            if (VideoNode == null)
            {
                return;
            }

            VideoPath = VideoNode.Location;

            // The camera is rebuilt only for a node in the Online state. The order matters:
            // monitoring is switched off first, the old SDK is disposed, and only then is a new
            // one created on the same picture box handle.
            if (VideoNode.NodeState == TreeNodeState.Online)
            {
                UseMonitor = false;

                if (IPCSDK != null)
                {
                    IPCSDK.Dispose();
                }

                CurrentObject = BaseObject.Clone(VideoNode.ObjectInfo as Video);

                // Create can return null. IPCSDK then stays null, and SwitchButton_Checked treats
                // that as a playback failure.
                IPCSDK = BaseIPCamera.Create(CurrentObject, pictureBox.Handle);

                if (IPCSDK != null)
                {
                    IPCSDK.Init();
                    // Login follows Init. SwitchButton_Checked plays only when the SDK's LoginID
                    // is zero or more.
                    IPCSDK.Login();
                }
            }
        }

        public void Exit()
        {
        }

        /// <summary>
        /// 登录ID
        /// </summary>
        public Int32 LoginID
        {
            get;
            set;
        }

        /// <summary>
        /// 当前视频节点
        /// </summary>
        public BaseViewNode VideoNode
        {
            get
            {
                // This is read fresh on every access, so each call sees whichever node is focused
                // at that moment, not the node that Init used.
                return DeviceTreeHelper.Single.TreeView.FocusNode;
            }
        }

        #region 绑定属性

        /// <summary>
        /// 使用监控
        /// </summary>
        public bool UseMonitor
        {
            get { return (bool)GetValue(UseMonitorProperty); }
            set { SetValue(UseMonitorProperty, value); }
        }

        /// <summary>
        /// 功能设置：使用人脸识别
        /// </summary>
        public bool UseFaceRecognition
        {
            get { return (bool)GetValue(UseFaceRecognitionProperty); }
            set { SetValue(UseFaceRecognitionProperty, value); }
        }

        /// <summary>
        /// 是否显示摄像头的提示性文字
        /// </summary>
        public Visibility TipTextVisibility
        {
            get { return (Visibility)GetValue(TipTextVisibilityProperty); }
            set { SetValue(TipTextVisibilityProperty, value); }
        }

        /// <summary>
        /// 是否正在加载
        /// </summary>
        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }

        /// <summary>摄像头路径</summary>
        public string VideoPath
        {
            get { return (string)GetValue(VideoPathProperty); }
            set { SetValue(VideoPathProperty, value); }
        }

        public DateTime CurrentTime
        {
            get { return (DateTime)GetValue(CurrentTimeProperty); }
            set { SetValue(CurrentTimeProperty, value); }
        }

        /// <summary>当前人员</summary>
        public ImageSource CurrentPersonnelImg
        {
            get { return (ImageSource)GetValue(CurrentPersonnelImgProperty); }
            set { SetValue(CurrentPersonnelImgProperty, value); }
        }

        /// <summary>抓拍人脸历史</summary>
        public ObservableCollection<CapturePicturelRecord> CapturePictureList
        {
            get { return (ObservableCollection<CapturePicturelRecord>)GetValue(CapturePictureListProperty); }
            set { SetValue(CapturePictureListProperty, value); }
        }

        /// <summary>人脸比对历史</summary>
        public ObservableCollection<FaceMatchingPicturelRecord> SimilarityPictureList
        {
            get { return (ObservableCollection<FaceMatchingPicturelRecord>)GetValue(SimilarityPictureListProperty); }
            set { SetValue(SimilarityPictureListProperty, value); }
        }

        #endregion

        #region 自定义事件

        /// <summary>
        /// 打开或关闭监控按钮
        /// </summary>
        private void SwitchButton_Checked(object sender, RoutedEventArgs e)
        {
            // Every failure path (no focused node, node not online, no logged-in SDK, or Play
            // returning a negative value) shows a localized message and sets UseMonitor back to
            // false.
            if (VideoNode != null)
            {
                if (VideoNode.NodeState == TreeNodeState.Online)
                {
                    //播放视频
                    if (IPCSDK != null && IPCSDK.LoginID >= 0)
                    {
                        // Any negative return from Play counts as failure. Zero or more leaves
                        // monitoring on.
                        int workResult = IPCSDK.Play();
                        if (workResult < 0)
                        {
                            IsInProcessOfLoading = false;
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key661));
                            UseMonitor = false;
                            return;
                        }
                    }
                    else
                    {
                        IsInProcessOfLoading = false;
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key661));
                        UseMonitor = false;
                        return;
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key663));
                    UseMonitor = false;
                    return;
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key664));
                UseMonitor = false;
            }
        }

        /// <summary>
        /// The tip text is shown again and the loading flag raised. Stop is called only when a
        /// real-play handle of zero or more exists, and the loading flag is cleared only after Stop
        /// returns.
        /// </summary>
        private void SwitchButton_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                IsInProcessOfLoading = true;
                TipTextVisibility = Visibility.Visible;

                if (IPCSDK != null && IPCSDK.RealPlayHandle >= 0)
                {
                    IPCSDK.Stop();
                    IsInProcessOfLoading = false;
                }
            }
            catch (Exception ex)
            {
                // Errors from stopping are only logged, with the camera's Identity and the
                // exception message, and are not rethrown.
                Selnetix.Comm.Log.WriteLog(string.Format("停止人脸抓拍异常 摄像头：{0} 原因：{1}"
                    , CurrentObject.Identity, ex.Message), LogLevel.Error);
            }
        }

        private void pictureBox_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The full-screen dialog opens only while monitoring is on. It is modal and is given
            // the same CurrentObject the SDK was built from.
            if (UseMonitor)
            {
                //打开摄像头全屏窗口
				VideoFullScreenDialog dialog = new VideoFullScreenDialog(CurrentObject);
                dialog.ShowDialog();
            }
        }

        private void btnPreview_Click(object sendr, RoutedEventArgs e)
        {
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region 抓拍人脸
        /// <summary>
        /// BeginInvoke queues the update on the control's dispatcher without waiting, so the caller
        /// returns before the record is added.
        /// </summary>
        private void AddCaptureHistory(Bitmap bitmap, BaseViewNode personnelNode)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                CapturePicturelRecord record = CapturePicturelRecord.Create(bitmap);
                record.Node = personnelNode;

                // The history is capped at five, newest first. With five entries, the one at index
                // 4 (the oldest) is removed and the new record goes in at index 0, leaving five.
                if (CapturePictureList.Count >= 5)
                {
                    CapturePictureList.RemoveAt(CapturePictureList.Count - 1);
                }
                CapturePictureList.Insert(0, record);

            }));
        }
        #endregion
    }
}

/*
 * Shows a wall of live camera feeds for the video nodes found under one focus node, beside recent
 * swing-card records and portrait captures for the doors those cameras belong to. Loaded collects
 * the videos, sizes the grid and builds one cell per slot, and each live cell's picture box handle
 * is stored in HandleDic. From that map a background task creates and plays one camera per handle.
 * That task and the Closed handler share IPCList and isClosed under ipcLock. Door events are
 * subscribed in Loaded and removed in Unloaded, and their list updates reach the UI through the
 * dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using IPCameraSDK;
using System.Windows.Forms.Integration;
using Selnetix.Language;
using System.IO;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.Comm.Helper;
using System.Drawing;
namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// VideoWallDialog.xaml 的交互逻辑
    /// </summary>
    public partial class VideoWallDialog : BasePopupWindowV2
    {
        /// <summary>
        /// HandleDic and IPCList are created here because CreateVideo and Closed use them.
        /// VideoList and both observable lists are created only in Loaded.
        /// </summary>
        public VideoWallDialog(BaseViewNode node)
        {
            InitializeComponent();
            this.FocusNode = node;
            HandleDic = new Dictionary<IntPtr, Video>();
            IPCList = new List<BaseIPCamera>();
            this.Loaded += new RoutedEventHandler(VideoWallDialog_Loaded);
            this.Unloaded += new RoutedEventHandler(VideoWallDialog_Unloaded);
            this.Closed += new EventHandler(VideoWallDialog_Closed);
        }

        /// <summary>
        /// 获取或设置焦点节点
        /// </summary>
        public BaseViewNode FocusNode { get; set; }

        /// <summary>
        /// 获取或设置视频列表
        /// </summary>
        public List<Video> VideoList { get; set; }

        /// <summary>
        /// 获取或设置HandleDic
        /// </summary>
        public Dictionary<IntPtr, Video> HandleDic { get; set; }

        /// <summary>
        /// 获取或设置IPCList
        /// </summary>
        public List<BaseIPCamera> IPCList { get; set; }

        /// <summary>
        /// Guards IPCList and isClosed between the background task that adds cameras and the Closed
        /// handler that disposes them.
        /// </summary>
        private readonly object ipcLock = new object();
        /// <summary>
        /// Set only in Closed. Once true, a newly created camera is disposed instead of being added
        /// to IPCList.
        /// </summary>
        private bool isClosed;

        /// <summary>
        /// Replaced with a fresh collection in Loaded; AddCaptureHistory keeps it newest first with
        /// at most five entries.
        /// </summary>
        public static readonly DependencyProperty CapturePictureListProperty = DependencyProperty.Register("CapturePictureList", typeof(ObservableCollection<CapturePicturelRecord>), typeof(VideoWallDialog));

        /// <summary>
        /// 获取或设置CapturePictureList
        /// </summary>
        public ObservableCollection<CapturePicturelRecord> CapturePictureList
        {
            get { return (ObservableCollection<CapturePicturelRecord>)GetValue(CapturePictureListProperty); }
            set { SetValue(CapturePictureListProperty, value); }
        }


        /// <summary>
        /// Replaced with a fresh collection in Loaded; Single_ActualTimeState keeps it newest first
        /// with at most eleven entries.
        /// </summary>
        public static readonly DependencyProperty SwingCardRecordListProperty = DependencyProperty.Register("SwingCardRecordList", typeof(ObservableCollection<SwingCardRecord>), typeof(VideoWallDialog));
        /// <summary>
        /// 获取或设置SwingCardRecordList
        /// </summary>
        public ObservableCollection<SwingCardRecord> SwingCardRecordList
        {
            get { return (ObservableCollection<SwingCardRecord>)GetValue(SwingCardRecordListProperty); }
            set { SetValue(SwingCardRecordListProperty, value); }
        }



        #region Event
        void VideoWallDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so the grid and cameras are built only once even if the
            // window is loaded again.
            this.Loaded -= new RoutedEventHandler(VideoWallDialog_Loaded);
            //实时监听开门信息
            DeviceTreeHelper.Single.ActualTimeState += new DeviceActualTimeStateHandler(Single_ActualTimeState);
            // Created after the subscription above, so an event that arrives first finds VideoList
            // null and is dropped by the guard in Single_ActualTimeState.
            VideoList = new List<Video>();
            CapturePictureList = new ObservableCollection<CapturePicturelRecord>();
            SwingCardRecordList = new ObservableCollection<SwingCardRecord>();
            if (FocusNode != null)
            {
                // The callback keeps each visited node whose TypeID is Video or a subclass of it;
                // the as-cast adds null if ObjectInfo is not a Video.
                FocusNode.Foreach(FocusNode, resultNode =>
                {
                    if (BaseObject.IsSubclassOf((ObjectType)resultNode.TypeID, ObjectType.Video))
                    {
                        VideoList.Add(resultNode.ObjectInfo as Video);
                    }
                });
                if (VideoList.Count > 0)
                {
                    // Layout: 2 to 4 videos get 2x3 cells, 5 to 9 get 3x3, and 10 to 16 get 4x4.
                    // Beyond 16 no rows are added, so only the single-video branch below places
                    // anything, and it does not apply.
                    if (VideoList.Count > 1 && VideoList.Count <= 4)
                    {
                        grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    }
                    else if (VideoList.Count > 4 && VideoList.Count <= 9)
                    {
                        grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    }
                    else if (VideoList.Count > 9 && VideoList.Count <= 16)
                    {
                        grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    }
                    // q walks the cells row by row, and cells past the end of VideoList get an
                    // empty placeholder. For example, 5 videos in a 3x3 grid give q = 0..4 live
                    // cells and 5..8 empty ones.
                    int q = 0;
                    for (int i = 0; i < grid.RowDefinitions.Count; i++)
                    {
                        for (int j = 0; j < grid.ColumnDefinitions.Count; j++)
                        {
                            Grid vv = null;
                            if (VideoList.Count > q)
                            {
                                vv = CreateVideo(VideoList[q]);
                            }
                            else
                            {
                                vv = CreateVideo();
                            }
                            Grid.SetRow(vv, i);
                            Grid.SetColumn(vv, j);
                            grid.Children.Add(vv);
                            q++;
                        }
                    }
                    // One video gets no rows or columns above, so its cell is added without a row
                    // or column and fills the grid.
                    if (VideoList.Count == 1)
                    {
                        var gg = CreateVideo(VideoList[0]);
                        grid.Children.Add(gg);
                    }
                    // By now every CreateVideo call has returned, so HandleDic is complete before
                    // this task reads it off the UI thread.
                    Task.Factory.StartNew(() =>
                        {
                            foreach (var item in HandleDic)
                            {
                                var ipc = BaseIPCamera.Create(item.Value, item.Key);
                                if (ipc != null)
                                {
                                    lock (ipcLock)
                                    {
                                        // Checked under the lock so a camera made after Closed has
                                        // run is disposed at once rather than added to a list
                                        // nobody disposes again.
                                        if (isClosed)
                                            ipc.Dispose();
                                        else
                                            IPCList.Add(ipc);
                                    }
                                }
                            }
                            // Each callback starts playback with PlayV2 and then calls nextAction.
                            IPCList.AsynForeachList((item, nextAction) =>
                                {
                                    item.PlayV2();
                                    nextAction();
                                },null);
                        });
                }
                else
                {
                    // No video was found under the node, so a message is shown and the window
                    // closes when the message dialog returns.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1271), (dialogResult) =>
                    {
                        this.Close();
                    });
                }
            }
        }

        void VideoWallDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removes the handler added in Loaded; otherwise the shared DeviceTreeHelper.Single
            // would keep calling into this window after it goes away.
            DeviceTreeHelper.Single.ActualTimeState -= new DeviceActualTimeStateHandler(Single_ActualTimeState);
        }

        void VideoWallDialog_Closed(object sender, EventArgs e)
        {
            // Every camera created by the background task is disposed. A camera created after the
            // window closes is disposed as soon as it is created.
            lock (ipcLock)
            {
                isClosed = true;
                this.IPCList.ForEach(c =>
                    {
                        c.Dispose();
                    });
            }
        }
        #endregion

        void Single_ActualTimeState(SwingCardInfoEventArgs e)
        {
            if (VideoList == null || VideoList.Count == 0)
            {
                return;
            }
            // The doors watched are the Parent values of the shown videos; the set turns the check
            // of e.DoorGuid into a hash lookup.
            var parId = VideoList.Select(c => c.Parent).ToList();
            HashSet<IdentityGUID> isGUID = new HashSet<IdentityGUID>(parId);

            if (isGUID.Contains(e.DoorGuid) && e.ActualTimeState != null)
            {
                var record = SwingCardRecord.CreateRecord(e.ActualTimeState);
                {
                    // The record is built on the raising thread, but the list is a dependency
                    // property that may be read only on the window's thread, so the insert is
                    // queued on the dispatcher.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Trimming runs only above ten, so the list settles at eleven: at 10
                        // entries nothing is removed and the insert makes 11; at 11 one is removed
                        // and the insert makes 11 again.
                        if (SwingCardRecordList.Count > 10)
                            SwingCardRecordList.RemoveAt(SwingCardRecordList.Count - 1);
                        SwingCardRecordList.Insert(0, record);
                    }));
                }
                // A portrait is looked up only when State is 255 and PersonnelID is positive. The
                // head portrait must hold more than one byte to be converted and added to the
                // capture list.
                if (e.ActualTimeState.State == 255 && e.ActualTimeState.PersonnelID > 0)
                {
                    var personnelNode = PersonnelTreeHelper.Single.GetNode(e.ActualTimeState.PersonnelID);
                    if (personnelNode != null)
                    {
                        var buff = (personnelNode.ObjectInfo as Personnel).HeadPortraitBuff;
                        if (buff != null && buff.Length > 1)
                        {
                            Bitmap bitmapGround = ImageHelper.ConvertByteArrayToBitmap(buff);
                            AddCaptureHistory(bitmapGround, personnelNode);
                        }
                    }
                }
            }
        }

        #region  Operate

        /// <summary>
        /// Builds one cell from a WinForms PictureBox hosted in WPF, whose native handle is the
        /// camera's render target. When a video is given, the cell also gets a name label in the
        /// top-left corner, and every cell gets a large centered text. Without a video, the cell is
        /// left out of HandleDic, so no camera is made for it.
        /// </summary>
        private Grid CreateVideo(Video video = null)
        {
            Grid gridVideo = new Grid();
            gridVideo.Margin = new Thickness(1);
            gridVideo.Background = CustomResource.GetResource(CustomResource.BackgroundBrush4) as SolidColorBrush;
            WindowsFormsHost host = new WindowsFormsHost();
            gridVideo.Children.Add(host);
            System.Windows.Forms.PictureBox pictureBox = new System.Windows.Forms.PictureBox();
            // Tag carries the video to the double-click handler; for an empty cell it is null, and
            // the full-screen dialog receives null.
            pictureBox.Tag = video;
            //双击全屏放大
            pictureBox.DoubleClick += new EventHandler((object o, EventArgs e) =>
            {
                var tempVideo = ((o as System.Windows.Forms.PictureBox).Tag as Video);
                VideoFullScreenDialog dialog = new VideoFullScreenDialog(tempVideo);
                // ShowDialog blocks until the full-screen window closes, and that window creates
                // its own camera for the same video.
                dialog.ShowDialog();
            }
            );
            host.Child = pictureBox;
            if (video != null)
            {
                TextBlock textBlock = new TextBlock();
                textBlock.Text = video.Name;
                textBlock.FontSize = 14;
                textBlock.Margin = new Thickness(3);
                textBlock.HorizontalAlignment = HorizontalAlignment.Left;
                textBlock.VerticalAlignment = VerticalAlignment.Top;
                gridVideo.Children.Add(textBlock);

                // Reading Handle makes the native window if it does not exist yet; the key check
                // skips a handle already in the map.
                if (!HandleDic.ContainsKey(pictureBox.Handle))
                {
                    HandleDic.Add(pictureBox.Handle, video);
                }
            }

            TextBlock tb = new TextBlock();
            tb.Text = LanguageManager.GetString(CommKey.Comm_Key659);
            tb.FontSize = 30;
            tb.HorizontalAlignment = HorizontalAlignment.Center;
            tb.VerticalAlignment = VerticalAlignment.Center;
            gridVideo.Children.Add(tb);
            return gridVideo;
        }
        #endregion
        /// <summary>
        /// 增加抓拍历史记录
        /// </summary>
        private void AddCaptureHistory(Bitmap bitmap, BaseViewNode personnelNode)
        {
            // Runs on the dispatcher, as the list is a dependency property. At five entries the
            // oldest, last one is removed first, so after the insert there are again five, newest
            // first.
            this.Dispatcher.BeginInvoke(new Action(()=>
                {
                    CapturePicturelRecord record = CapturePicturelRecord.Create(bitmap);
                    record.Node = personnelNode;
                    if (this.CapturePictureList.Count >= 5)
                    {
                        this.CapturePictureList.RemoveAt(CapturePictureList.Count - 1);
                    }
                    this.CapturePictureList.Insert(0, record);
                }));

        }
    }
}

/*
 * Plays one camera's live stream in a borderless, centered window kept off the taskbar. The
 * constructor creates the camera object for the given video, drawing into the hosted picture box.
 * Loaded then runs Init, Login and Play in that order. A double-click on the picture or closing
 * the window disposes the camera. Every step checks for a null camera, so a video that yields no
 * camera leaves an empty window.
 */
using System.Windows;
using IPCameraSDK;
using System;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// VideoFullScreenDialog.xaml 的交互逻辑
    /// </summary>
    public partial class VideoFullScreenDialog : Window
    {
        public VideoFullScreenDialog(Selnetix.DataStructure.Video video)
        {
            InitializeComponent();
            this.AllowsTransparency = false;
            this.Background = System.Windows.Media.Brushes.White;
            this.ShowInTaskbar = false;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.ResizeMode = System.Windows.ResizeMode.NoResize;
            CurrentVideo = video;
            // Create is passed the native handle of the picture box, which is where the stream is
            // drawn; it can return null, which every later use checks.
            IPC = BaseIPCamera.Create(video, pictureBox.Handle);
            this.Loaded += new RoutedEventHandler(VideoFullScreenDialog_Loaded);
            this.Closed += new EventHandler(VideoFullScreenDialog_Closed);
        }

        public Selnetix.DataStructure.Video CurrentVideo { get; set; }
        public BaseIPCamera IPC { get; set; }
        public int CurrentHandler { get; set; }

        void VideoFullScreenDialog_Loaded(object sender, RoutedEventArgs e)
        {
            if (IPC != null)
            {
                // Playback needs the window shown, so these calls wait for Loaded rather than
                // running in the constructor.
                IPC.Init();
                IPC.Login();
                IPC.Play();
            }
        }

        private void pictureBox_DoubleClick(object sender, EventArgs e)
        {
            if (IPC != null)
                IPC.Dispose();
            this.Close();
        }

        /// <summary>
        /// Runs on any close, including the one from the double-click handler, so the camera is
        /// disposed however the window is dismissed.
        /// </summary>
        void VideoFullScreenDialog_Closed(object sender, EventArgs e)
        {
            if (IPC != null)
            {
                IPC.Dispose();
            }
        }
    }
}

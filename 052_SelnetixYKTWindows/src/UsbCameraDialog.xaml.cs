/*
 * Lets the user pick a DirectShow video input device, preview it in preview_player and capture one
 * frame as a 640x480 image, which is exposed through PhotoSource. On Loaded, it fills
 * UsbCameraList from FilterInfoCollection and selects the first entry. The open and close buttons
 * start and stop the player and flip the two buttons' enabled states as a pair. A selection change
 * closes and then reopens the player. Closing the window stops the player and waits for it to
 * finish.
 */
using AForge.Video.DirectShow;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.Language;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace Selnetix.YKT.Windows
{
    public partial class UsbCameraDialog : BasePopupWindow
    {
        /// <summary>
        /// Assigned only by a successful capture, just before DialogResult is set to OK, so it
        /// stays null if no frame was taken.
        /// </summary>
        public ImageSource PhotoSource { get; private set; }

        /// <summary>
        /// True only when at least one video input device was found on load; capture refuses to run
        /// while it is false.
        /// </summary>
        public bool IsInit { get; private set; }

        public static readonly DependencyProperty UsbCameraListProperty =
            DependencyProperty.Register("UsbCameraList", typeof(ObservableCollection<System.Collections.Generic.KeyValuePair<int, System.Tuple<string, string>>>), typeof(UsbCameraDialog), new PropertyMetadata(null));
        /// <summary>
        /// Key is the device's position in the enumeration, Value.Item1 its name and Value.Item2
        /// its moniker string. Because keys equal list positions, SelectedUsbCamera can index the
        /// list directly.
        /// </summary>
        public ObservableCollection<System.Collections.Generic.KeyValuePair<int, System.Tuple<string, string>>> UsbCameraList
        {
            get { return (ObservableCollection<System.Collections.Generic.KeyValuePair<int, System.Tuple<string, string>>>)GetValue(UsbCameraListProperty); }
            set { SetValue(UsbCameraListProperty, value); }
        }

        public static readonly DependencyProperty SelectedUsbCameraProperty =
            DependencyProperty.Register("SelectedUsbCamera", typeof(int), typeof(UsbCameraDialog), new PropertyMetadata(-1));
        /// <summary>
        /// Defaults to -1, meaning nothing is selected; btnOpen_Click opens nothing while the value
        /// is negative.
        /// </summary>
        public int SelectedUsbCamera
        {
            get { return (int)GetValue(SelectedUsbCameraProperty); }
            set { SetValue(SelectedUsbCameraProperty, value); }
        }

        public UsbCameraDialog()
        {
            InitializeComponent();
            Loaded += UsbCameraDialog_Loaded;
        }

        private void UsbCameraDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes so that a later Loaded event does not enumerate the devices again and
            // replace the list.
            Loaded -= UsbCameraDialog_Loaded;

            UsbCameraList = new ObservableCollection<System.Collections.Generic.KeyValuePair<int, System.Tuple<string, string>>>();
            IsInit = false;
            FilterInfoCollection videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            if (videoDevices.Count > 0)
            {
                for (int i = 0; i < videoDevices.Count; i++)
                {
                    UsbCameraList.Add(new System.Collections.Generic.KeyValuePair<int, System.Tuple<string, string>>
                        (i, new System.Tuple<string, string>(videoDevices[i].Name, videoDevices[i].MonikerString)));
                }
                IsInit = true;
                // Selects the first device, at position 0.
                SelectedUsbCamera = 0;
            }
            else
            {
                // With no devices, the list stays empty and IsInit stays false, so open and
                // capture do nothing beyond showing a message.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1248));
            }
        }

        private void btnCapture_Click(object sender, RoutedEventArgs e)
        {
            if (IsInit)
            {
                System.Drawing.Bitmap frame = this.preview_player.GetCurrentVideoFrame();
                // Shrinks the grabbed frame to 640x480, then converts it to a compressed WPF
                // ImageSource for the caller.
                System.Drawing.Bitmap thumbBmp = ImageHelper.GetThumbnailImageBuf(frame, 640, 480);
                System.Windows.Media.ImageSource img = ImageHelper.GetImageSourceCompress(thumbBmp, 640, 480);
                PhotoSource = img;
                DialogResult = DialogResultEx.OK;
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1248));
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // SignalToStop only requests the stop; WaitForStop then blocks until the capture
            // thread has ended.
            this.preview_player.SignalToStop();
            this.preview_player.WaitForStop();
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((UsbCameraList.Count > 0) && (SelectedUsbCamera >= 0))
                {
                    // The moniker string in Value.Item2 identifies the DirectShow device to open.
                    AForge.Video.DirectShow.VideoCaptureDevice ss = new AForge.Video.DirectShow.VideoCaptureDevice(UsbCameraList[SelectedUsbCamera].Value.Item2);
                    this.preview_player.VideoSource = ss;
                    this.preview_player.Start();
                    this.btnOpen.IsEnabled = false;
                    this.btnClose.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                // On failure, Open stays enabled so the user can retry.
                this.btnOpen.IsEnabled = true;
                this.btnClose.IsEnabled = false;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1249) + ex.Message);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.preview_player.SignalToStop();
                this.preview_player.WaitForStop();
                this.btnOpen.IsEnabled = true;
                this.btnClose.IsEnabled = false;
            }
            catch (Exception ex)
            {
                // If stopping fails, Close stays enabled so the stop can be attempted again.
                this.btnOpen.IsEnabled = false;
                this.btnClose.IsEnabled = true;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1250) + ex.Message);
            }
        }

        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Stops the current device before starting the newly selected one. It passes null
            // sender and args because both handlers ignore them.
            btnClose_Click(null, null);
            btnOpen_Click(null, null);
        }
    }
}

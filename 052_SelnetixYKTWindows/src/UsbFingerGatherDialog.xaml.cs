/*
 * Drives a USB fingerprint gatherer through the shared FingerGatherHelper.Single instance. On
 * Loaded, it lists devices from FingerGatherHelper.GetDeviceInfo and selects the first DevID.
 * Opening starts Gather with four callbacks that post tip text, the live image, accepted per-index
 * images and a final result to the dispatcher thread. Accepted images collect in FingerImageList,
 * and clicking one can delete it and reset that finger in the helper. Saving needs exactly three
 * images and a FingerBuff with a nonzero byte, and then copies the buffer reference to
 * FingerBuffer. Both the Close button and closing the window call Close on the helper.
 */
using Selnetix.CustomControl;
using Selnetix.F370_390.SDK.Gather;
using Selnetix.Language;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Linq;
using Selnetix.Comm.Helper;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
namespace Selnetix.YKT.Windows
{
    public partial class UsbFingerGatherDialog : BasePopupWindow
    {
        public BitmapImage PhotoSource { get; private set; }

        public bool IsInit { get; private set; }

        /// <summary>
        /// Set from FingerGatherHelper.Single.FingerBuff only when saving passes Check; the caller
        /// reads it after an OK result.
        /// </summary>
        public byte[] FingerBuffer { get; set; }

        public static readonly DependencyProperty UsbFingerListProperty =
            DependencyProperty.Register("UsbFingerList", typeof(ObservableCollection<GatherDeviceInfo>), typeof(UsbFingerGatherDialog), new PropertyMetadata(null));
        public ObservableCollection<GatherDeviceInfo> UsbFingerList
        {
            get { return (ObservableCollection<GatherDeviceInfo>)GetValue(UsbFingerListProperty); }
            set { SetValue(UsbFingerListProperty, value); }
        }

        public static readonly DependencyProperty SelectedUsbFingerIDProperty =
            DependencyProperty.Register("SelectedUsbFingerID", typeof(string), typeof(UsbFingerGatherDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// DevID of the chosen gatherer. The empty default makes btnOpen_Click show a message
        /// instead of opening.
        /// </summary>
        public string SelectedUsbFingerID
        {
            get { return (string)GetValue(SelectedUsbFingerIDProperty); }
            set { SetValue(SelectedUsbFingerIDProperty, value); }
        }

        public static readonly DependencyProperty TipStrProperty =
            DependencyProperty.Register("TipStr", typeof(string), typeof(UsbFingerGatherDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Text shown to the user, replaced by each message from the first Gather callback.
        /// </summary>
        public string TipStr
        {
            get { return (string)GetValue(TipStrProperty); }
            set { SetValue(TipStrProperty, value); }
        }

        public static readonly DependencyProperty FingerImageListProperty =
            DependencyProperty.Register("FingerImageList", typeof(ObservableCollection<FingerPthotoRecord>), typeof(UsbFingerGatherDialog), new PropertyMetadata(null));
        /// <summary>
        /// Images accepted by the gatherer, positioned by their 1-based index; Check requires
        /// exactly three.
        /// </summary>
        public ObservableCollection<FingerPthotoRecord> FingerImageList
        {
            get { return (ObservableCollection<FingerPthotoRecord>)GetValue(FingerImageListProperty); }
            set { SetValue(FingerImageListProperty, value); }
        }

        public static readonly DependencyProperty CurrentFingerProperty =
            DependencyProperty.Register("CurrentFinger", typeof(ImageSource), typeof(UsbFingerGatherDialog), new PropertyMetadata(null));
        /// <summary>
        /// Latest live image from the gatherer; it becomes null if conversion of a frame throws.
        /// </summary>
        public ImageSource CurrentFinger
        {
            get { return (ImageSource)GetValue(CurrentFingerProperty); }
            set { SetValue(CurrentFingerProperty, value); }
        }

        /// <summary>
        /// Found in Loaded under the resource key "OnLoaded1". The as cast yields null if that
        /// resource is not a Storyboard, so Begin and Stop are guarded. It is started on open and
        /// stopped on close.
        /// </summary>
        Storyboard currentStoryboard = null;//启动动画

        public UsbFingerGatherDialog()
        {
            InitializeComponent();
            Loaded += UsbFingerDialog_Loaded;
            // Closed stays subscribed for the window's lifetime so the helper is closed however
            // the dialog ends.
            Closed += UsbFingerGatherDialog_Closed;
        }

        private void UsbFingerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= UsbFingerDialog_Loaded;
            currentStoryboard = this.FindResource("OnLoaded1") as Storyboard;
            UsbFingerList = new ObservableCollection<GatherDeviceInfo>();
            FingerImageList = new ObservableCollection<FingerPthotoRecord>();
            IsInit = false;
            var dataDevices = FingerGatherHelper.GetDeviceInfo();
            if (dataDevices != null && dataDevices.Count > 0)
            {
                // Replaces the empty collection set above with one holding the discovered devices.
                UsbFingerList = new ObservableCollection<GatherDeviceInfo>(dataDevices);
                IsInit = true;
                // Selects the first device's DevID so that Open can proceed without a user choice.
                SelectedUsbFingerID = dataDevices[0].DevID;
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1258));
            }
        }

        void UsbFingerGatherDialog_Closed(object sender, EventArgs e)
        {
            // Closes the gatherer when the window closes, then resets the buttons as the Close
            // button does.
            FingerGatherHelper.Single.Close();
            this.btnOpen.IsEnabled = true;
            this.btnClose.IsEnabled = false;
        }

        #region Event
        /// <summary>
        /// 保存采集到的指纹
        /// </summary>
        private void btnSaveFinger_Click(object sender, RoutedEventArgs e)
        {
            if (Check())
            {
                // Takes the helper's buffer reference only after Check has confirmed it is
                // non-null and not all zeros.
                FingerBuffer = FingerGatherHelper.Single.FingerBuff;
                DialogResult = DialogResultEx.OK;
            }
        }

        /// <summary>
        /// 打开采集
        /// </summary>
        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(this.SelectedUsbFingerID))
                {
                    if (UsbFingerList.Count > 0)
                    {
                        // Drops images from an earlier session so the new gather's indices map
                        // onto an empty list.
                        FingerImageList.Clear();
                        // The device is opened before Gather is called, and the buttons switch
                        // state even if IsInit is false further down.
                        FingerGatherHelper.Single.Open(this.SelectedUsbFingerID);
                        this.btnOpen.IsEnabled = false;
                        this.btnClose.IsEnabled = true;
                        if (IsInit)
                        {
                            if (!string.IsNullOrWhiteSpace(this.SelectedUsbFingerID))
                            {
                                if (currentStoryboard != null)
                                {
                                    currentStoryboard.Begin();
                                }

                                // Each callback posts its work through Dispatcher.BeginInvoke, so
                                // dependency properties and FingerImageList are changed only on
                                // the window's dispatcher thread.
                                FingerGatherHelper.Single.Gather(this.SelectedUsbFingerID,
                                    resultStr =>
                                    {
                                        Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            TipStr = resultStr;
                                        }));
                                    },
                                    resultBit =>
                                    {
                                        Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            // A null live image is ignored and leaves the previous
                                            // CurrentFinger showing.
                                            if (resultBit != null)
                                            {
                                                try
                                                {
                                                    CurrentFinger = ImageHelper.BitmapToBitmapImage(resultBit);
                                                }
                                                catch (Exception)
                                                {
                                                    CurrentFinger = null;
                                                }
                                            }
                                        }));
                                    },
                                    (index, resultOkBit) =>
                                    {
                                        Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            ImageSource img = ImageHelper.ChangeBitmapToImageSource(resultOkBit);

                                            FingerPthotoRecord record = new FingerPthotoRecord(img, index);
                                            // Indices are 1-based, so index 1 goes to position 0
                                            // and index 3 to position 2. Insert needs index-1 to
                                            // be no greater than the current count, so it relies
                                            // on earlier indices already being present.
                                            FingerImageList.Insert(index - 1, record);
                                        }));
                                    },
                                     (isOK, errStr) =>
                                     {
                                         // Final callback: isOK shows the success message;
                                         // otherwise the error text is appended when present, and
                                         // a generic message is shown when it is not.
                                         Dispatcher.BeginInvoke(new Action(() =>
                                         {
                                             if (isOK)
                                             {
                                                 MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1259), dialogResult => { });
                                             }
                                             else
                                             {
                                                 if (!string.IsNullOrWhiteSpace(errStr))
                                                     MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1260) + errStr);
                                                 else
                                                     MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1261));
                                             }
                                         }));
                                     });
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1262));
                            }
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1248));
                        }
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1262));
                }
            }
            catch (Exception ex)
            {
                // Any exception during open or gather setup puts the buttons back so Open can be
                // tried again.
                this.btnOpen.IsEnabled = true;
                this.btnClose.IsEnabled = false;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1263) + ex.Message);
            }
        }

        /// <summary>
        /// 停止采集
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (currentStoryboard != null)
                {
                    // Stops the animation before closing the device, so it stops even if Close
                    // throws.
                    currentStoryboard.Stop();
                }
                FingerGatherHelper.Single.Close();
                this.btnOpen.IsEnabled = true;
                this.btnClose.IsEnabled = false;
            }
            catch (Exception ex)
            {
                // If closing fails, Close stays enabled so the user can retry.
                this.btnOpen.IsEnabled = false;
                this.btnClose.IsEnabled = true;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1264) + ex.Message);
            }
        }

        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Reopens gathering on the newly selected DevID by calling only the open handler, with
            // null arguments, which it ignores.
            btnOpen_Click(null, null);
        }

        private void textBlock_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Each image's TextBlock carries its FingerPthotoRecord in Tag. The handler needs the
            // sender to be a TextBlock whose Tag is a record.
            FingerPthotoRecord record = (sender as TextBlock).Tag as FingerPthotoRecord;

            // The prompt is formatted with the record's IndexStr, and deletion happens only when
            // the user answers Yes.
            MessageBoxEx.ShowDialog(
                string.Format(LanguageManager.GetString(CommKey.Comm_Key1265), record.IndexStr)
                , MessageBoxButtons.YesNO
                , dialogResult =>
            {
                if (dialogResult == DialogResultEx.Yes)
                {
                    FingerImageList.Remove(record);
                    // Removes the image from the list and tells the helper to discard the data for
                    // the same finger index, keeping the two in step.
                    FingerGatherHelper.Single.ResetFinger(record.IndexStr);
                }
            });
        }
        #endregion

        bool Check()
        {
            // Exactly three accepted images are required. Two or four both fail with the same
            // message.
            if (FingerImageList.Count != 3)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1266));
                return false;
            }

            // Max finds the largest byte, so a buffer of only zero bytes counts as empty and is
            // rejected. LINQ's Max throws InvalidOperationException on a zero-length array.
            if (FingerGatherHelper.Single.FingerBuff == null
                || FingerGatherHelper.Single.FingerBuff.Max(c => c) == 0x00)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1267));
                return false;
            }

            return true;
        }
    }
}

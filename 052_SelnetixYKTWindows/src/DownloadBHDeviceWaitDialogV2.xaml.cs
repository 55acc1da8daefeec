/*
 * Loads a device's parameters once the dialog has appeared. It first collects the door children of
 * the given device from the device tree and passes the device and those doors to Cmd0x8040031. If
 * that succeeds, it runs Cmd0x0005 for the returned device and each returned door in turn, then
 * shows a completion message and closes. IsInProcessOfLoading blocks closing until the first
 * command answers, or until a null device is detected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System.Windows;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// DownloadBHDeviceWaitDialogV2.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadBHDeviceWaitDialogV2 : BasePopupWindow
    {
        /// <summary>
        /// The default of true means the window refuses to close from construction onward, until a
        /// callback sets it to false.
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(DownloadBHDeviceWaitDialogV2), new PropertyMetadata(true));

        public DownloadBHDeviceWaitDialogV2(BHCommDevice device)
        {
            InitializeComponent();
            this.CurrentDevice = device;
            this.Loaded += new RoutedEventHandler(DownloadBHDeviceWaitDialogV2_Loaded);
        }

        void DownloadBHDeviceWaitDialogV2_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means the download starts only on the first Loaded event, even
            // if the window is loaded again.
            this.Loaded -= DownloadBHDeviceWaitDialogV2_Loaded;
            this.DownloadBHAllParams(this.CurrentDevice);
        }

        public BHCommDevice CurrentDevice { get; set; }
        public bool IsInProcessOfLoading { get { return (bool)GetValue(IsInProcessOfLoadingProperty); } set { SetValue(IsInProcessOfLoadingProperty, value); } }

        #region function

        void DownloadBHAllParams(BHCommDevice device)
        {
            if (device != null)
            {

                List<BHCommDoor> doorList = new List<BHCommDoor>();

                // Childs is copied with ToList before iterating. A child is kept only if
                // DeviceTreeHelper has a node for it and the node's TypeID is BHCommDoor or a
                // subclass of it. Other children are skipped silently.
                device.Childs.ToList().ForEach(c =>
                {
                    var node = DeviceTreeHelper.Single.GetNode(c);
                    if (node != null && BaseObject.IsSubclassOf((ObjectType)node.TypeID, ObjectType.BHCommDoor))
                    {
                        BHCommDoor door = node.ObjectInfo as BHCommDoor;

                        doorList.Add(door);
                    }
                });


                YKTCmdHelper.Cmd0x8040031(device, doorList, (resultCode, resultDev, resultDoorList) =>
                {
                    // The flag is cleared before any message is shown, so the this.Close() calls
                    // in the message callbacks are not cancelled by OnClosing.
                    this.IsInProcessOfLoading = false;

                    if (resultCode.IsOK())
                    {
                        List<BaseObject> list = new List<BaseObject>();
                        list.Add(resultDev);
                        // The returned device comes first and the doors follow in returned order,
                        // so Cmd0x0005 handles the device before any door.
                        list.AddRange(resultDoorList);

                        CommFunction.AsynForeachList(list, (BaseObject obj, Action nextAction) =>
                        {
                            YKTCmdHelper.Cmd0x0005((newObject, resultCode2) =>
                            {
                                // nextAction is called whatever resultCode2 holds, so one object's
                                // result never stops the loop over the remaining objects.
                                nextAction();
                            }, obj);
                        }, () =>
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key295), (dialogResult) => {
                                this.Close();
                            });
                        });
                    }
                    else
                    {
                        // The localized template gets the localized text of the failing result
                        // code as its argument.
                        string msg = string.Format(LanguageManager.GetString(CommKey.Comm_Key296), LanguageManager.GetString(resultCode));
                        MessageBoxEx.ShowDialog(msg, (dialogResult) =>
                        {
                            this.Close();
                        });
                    }
                });
            }
            else
            {
                // Without a device no command is sent, so the flag must be cleared here or the
                // following Close would be cancelled.
                this.IsInProcessOfLoading = false;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(YKTResultCode.DevNotExist), (dialogResult) => {
                    this.Close();
                });
            }
        }
        #endregion

        #region Events

        protected override void OnClosing(CancelEventArgs e)
        {
            // Every close attempt is refused while loading, including programmatic Close calls,
            // and a localized notice is shown instead.
            if (this.IsInProcessOfLoading)
            {
                e.Cancel = true;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2834));
            }
            else
            {
                e.Cancel = false;
            }
        }

        #endregion
    }
}

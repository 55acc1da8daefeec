/*
 * Searches for U20C devices under ParentGUID, but only when the device tree holds none yet.
 * Cmd0x5001 reports through a callback that may run several times. Each report with a port name
 * updates Descript and advances ProgressValue. Each unfinished report also resets ProgressMax to
 * the reported length. The dialog closes once the search reports it is finished, or when an
 * unfinished report carries no port name.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// SearchU20CDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SearchU20CDialog : BasePopupWindow
    {
        /// <summary>
        /// Counts the callbacks that carried a port name. It starts at 0 and is never reset.
        /// </summary>
        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register("ProgressValue", typeof(int), typeof(SearchU20CDialog), new PropertyMetadata(0));
        /// <summary>
        /// The default of 100 applies only until the first unfinished callback supplies a length.
        /// </summary>
        public static readonly DependencyProperty ProgressMaxProperty = DependencyProperty.Register("ProgressMax", typeof(int), typeof(SearchU20CDialog), new PropertyMetadata(100));
        public static readonly DependencyProperty DescriptProperty = DependencyProperty.Register("Descript", typeof(string), typeof(SearchU20CDialog), new PropertyMetadata(string.Empty));

        public SearchU20CDialog(IdentityGUID parent) {
            InitializeComponent();
            this.ParentGUID = parent;
            this.Loaded += new RoutedEventHandler(SearchU20CDialog_Loaded);
        }

        public IdentityGUID ParentGUID { get; set; }
        public int ProgressValue { get { return (int)GetValue(ProgressValueProperty); } set { SetValue(ProgressValueProperty, value); } }
        public int ProgressMax { get { return (int)GetValue(ProgressMaxProperty); } set { SetValue(ProgressMaxProperty, value); } }
        public string Descript { get { return (string)GetValue(DescriptProperty); } set { SetValue(DescriptProperty, value); } }


        void SearchU20CDialog_Loaded(object sender, RoutedEventArgs e) {
            this.Loaded -= SearchU20CDialog_Loaded;
            Dictionary<int, BaseViewNode> subDic;
            // A missing U20C entry and an empty dictionary both count as no devices present. Only
            // then does the search start.
            if (DeviceTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.U20C, out subDic) == false || subDic.Count == 0) {
                YKTCmdHelper.Cmd0x5001((resultCode, length, portName, errorMsg, isFinish) => {
                    if (resultCode.IsOK()) {
                        if (string.IsNullOrWhiteSpace(portName) == false) {
                            Descript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2660), portName, errorMsg);
                            // For example, the first callback with a port name and isFinish false,
                            // with length 4, leaves ProgressValue at 1 and ProgressMax at 4.
                            ProgressValue++;
                        }
                        if (isFinish == false) {
                            // This is overwritten on every unfinished callback, so the latest
                            // reported length wins.
                            ProgressMax = length;
                            // When an unfinished callback has no port name, the dialog shows a
                            // message and closes.
                            if (string.IsNullOrWhiteSpace(portName)) {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2662), (dialogResult) => {
                                    this.Close();
                                });
                            }
                        }
                        else {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2661), (dialogResult) => {
                                this.Close();
                            });
                        }
                    }
                    else {
                        // On failure, the result code's ToString text is appended to the localized
                        // message. No close is requested, so the dialog stays open.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2659) + resultCode.ToString());
                    }
                }, ParentGUID);
            }
            else {
                // When U20C nodes already exist, only a message is shown and the dialog is not
                // closed here.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2663));
            }
        }
    }
}

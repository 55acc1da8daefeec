/*
 * A WPF popup that adds a new LED or edits an existing one. Its form values sit in dependency
 * properties, which the constructor fills from the focused node's LED when modifying.
 * OnProcessOKClick copies those values onto an LED and sends it with Cmd0x0003 for an add or
 * Cmd0x0005 for a modify. The dialog closes only when the reply callback reports success; on
 * failure it stays open and shows a localized error.
 */
using System;
using System.Text;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using System.Windows;
using Selnetix.Communication;
using Selnetix.Language;
using Selnetix.YKT.Protocol;
using Microsoft.Win32;

namespace Selnetix.YKT.Windows
{
    public partial class EditLEDDialog : BusinessPopupWindow
    {
        #region 构造方法
		/// <summary>
		/// The type decides what OK does later. For Modify, the form starts from the node's
		/// existing LED; for Add, it keeps the property defaults (empty text, port 8881, width and
		/// height 0).
		/// </summary>
		public EditLEDDialog(BusinessType type, BaseViewNode focusNode)
		{
			InitializeComponent();

            this.BusinessType = type;
            this.FocusNode = focusNode;

            // A Modify call whose node has no ObjectInfo leaves ModifyObject null and the form at
            // its defaults.
            if (this.BusinessType == CustomControl.BusinessType.Modify && focusNode.ObjectInfo != null)
            {//修改业务下，取得需要修改的对象
                this.ModifyObject = focusNode.ObjectInfo;

                // The cast assumes the node's object is an LED; any other type gives null here and
                // the property reads below would throw.
                LED modifyObject = this.ModifyObject as LED;

				// Port is copied back here as well, so an edited LED shows its stored port in the
				// port box.
				this.IP = modifyObject.IP;
                this.Port = modifyObject.Port;
                this.LEDName = modifyObject.Name;
                this.Remark = modifyObject.Remark;
                this.LEDWidth = modifyObject.Width;
                this.LEDHeight = modifyObject.Height;
            }
		}
		#endregion

        /// <summary>
        /// 当前的设备节点对象
        /// </summary>
        public BaseViewNode FocusNode { get; private set; }
        /// <summary>
        /// 模态对象，如果没有存储意义，则为null
        /// </summary>
        public BaseObject ModifyObject { get; private set; }
        
        /// <summary>
        /// The form values are dependency properties, so WPF bindings and change notification can
        /// work on them; each getter and setter simply goes through GetValue and SetValue.
        /// </summary>
        public string LEDName
        {
            get { return (string)GetValue(LEDNameProperty); }
            set { SetValue(LEDNameProperty, value); }
        }
        public static readonly DependencyProperty LEDNameProperty =
            DependencyProperty.Register("LEDName", typeof(string), typeof(EditLEDDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// IP
        /// </summary>
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }
        public static readonly DependencyProperty IPProperty =
            DependencyProperty.Register("IP", typeof(string), typeof(EditLEDDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 端口
        /// </summary>
        public int Port
        {
            get { return (int)GetValue(PortProperty); }
            set { SetValue(PortProperty, value); }
        }
        /// <summary>
        /// 8881 is the port a new LED gets unless the user changes it.
        /// </summary>
        public static readonly DependencyProperty PortProperty =
            DependencyProperty.Register("Port", typeof(int), typeof(EditLEDDialog), new PropertyMetadata(8881));

        /// <summary>
        /// LED的宽度
        /// </summary>
        public int LEDWidth
        {
            get { return (int)GetValue(LEDWidthProperty); }
            set { SetValue(LEDWidthProperty, value); }
        }
        /// <summary>
        /// Width and height start at 0 and are passed through to the LED unchecked.
        /// </summary>
        public static readonly DependencyProperty LEDWidthProperty =
            DependencyProperty.Register("LEDWidth", typeof(int), typeof(EditLEDDialog), new PropertyMetadata(0));

        /// <summary>
        /// LED的高度
        /// </summary>
        public int LEDHeight
        {
            get { return (int)GetValue(LEDHeightProperty); }
            set { SetValue(LEDHeightProperty, value); }
        }
        public static readonly DependencyProperty LEDHeightProperty =
            DependencyProperty.Register("LEDHeight", typeof(int), typeof(EditLEDDialog), new PropertyMetadata(0));

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }
        public static readonly DependencyProperty RemarkProperty =
            DependencyProperty.Register("Remark", typeof(string), typeof(EditLEDDialog), new PropertyMetadata(string.Empty)); 

        /// <summary>
        /// Builds or updates the LED from the form and sends it; the result arrives later in a
        /// callback, so nothing is closed here directly.
        /// </summary>
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            // Without a focused node there is no parent to add under, so only the Comm_Key1085
            // message is shown.
            if (this.FocusNode != null)
            {
                // Business types other than Add and Modify fall through the switch and do nothing.
                switch (this.BusinessType)
                {
                    case CustomControl.BusinessType.Add:
                        // A fresh LED object is created for each OK click, so a retry after a
                        // failure sends a new object.
                        LED addObject = BaseObject.Create(ObjectType.LED) as LED;
                        addObject.Name = this.LEDName;
                        addObject.IP = this.IP;
                        addObject.Port = this.Port;
                        addObject.Remark = this.Remark;

                        addObject.Width = this.LEDWidth;
                        addObject.Height = this.LEDHeight;

                        // The argument array holds the new LED first and the parent node's
                        // Identity second.
                        YKTCmdHelper.Cmd0x0003(new Action<YKTMessageBag>(
                            (YKTMessageBag messageBag) =>
                            {
                                // On failure the localized result code fills the Comm_Key1101
                                // message, and the dialog stays open for another try.
                                if (messageBag.Head.IsFailed)
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1101), LanguageManager.GetString(messageBag.Head.ResultCode)));
                                }
                                else
                                {
                                    this.Close();
                                }
                            }
                        ), new object[] { addObject, this.FocusNode.Identity });                        
                        break;
                    case CustomControl.BusinessType.Modify:
                        // The edits are written straight onto the existing object before the
                        // server confirms; a failed update puts the previous values back.
                        LED updateObject = this.ModifyObject as LED;
                        // These six values are snapshotted before the overwrite so that the
                        // callback can restore them.
                        string oldName = updateObject.Name, oldIP = updateObject.IP, oldRemark = updateObject.Remark;
                        int oldPort = updateObject.Port, oldWidth = updateObject.Width, oldHeight = updateObject.Height;
                        updateObject.Name = this.LEDName;
                        updateObject.IP = this.IP;
                        updateObject.Port = this.Port;
                        updateObject.Remark = this.Remark;

                        updateObject.Width = this.LEDWidth;
                        updateObject.Height = this.LEDHeight;

                        // Only the updated object itself is sent; the callback gets the returned
                        // object and a result code.
                        YKTCmdHelper.Cmd0x0005(new Action<BaseObject, YKTResultCode>(
                            (BaseObject newObject, YKTResultCode resultCode) =>
                            {
                                // A null returned object counts as failure: every field is rolled
                                // back before Comm_Key1102 is shown with the localized result
                                // code.
                                if (newObject == null)
                                {
                                    updateObject.Name = oldName;
                                    updateObject.IP = oldIP;
                                    updateObject.Port = oldPort;
                                    updateObject.Remark = oldRemark;
                                    updateObject.Width = oldWidth;
                                    updateObject.Height = oldHeight;
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1102), LanguageManager.GetString(resultCode)));
                                }
                                else
                                {
                                    this.Close();
                                }
                            }
                        ), new object[] { updateObject });
                        break;
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1085));
            }
        }
    }
}

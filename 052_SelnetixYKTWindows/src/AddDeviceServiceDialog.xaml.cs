/*
 * Lets the user change the name and remark of a tree node's object, then sends that object with
 * YKTCmdHelper.Cmd0x0005. The constructor copies the object's Name and Remark into two dependency
 * properties that the view binds to. OnOKClick compares those properties with the object and sends
 * only when one of them differs. The callback then either closes the window, or restores the old
 * values and shows the result code.
 */
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System.Windows;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    public partial class EditDeviceServiceDialog : BasePopupWindowV2
    {
        /// <summary>
        /// A node whose ObjectInfo is null leaves ModifyObject null, and OK then shows a message
        /// instead of sending.
        /// </summary>
        public EditDeviceServiceDialog(BaseViewNode focusNode)
        {
            InitializeComponent();
            
            this.FocusNode = focusNode;
            if (focusNode.ObjectInfo != null)
            {
                // Both bound fields start from the object's current values, so pressing OK without
                // editing sends nothing.
                this.ModifyObject = focusNode.ObjectInfo;
                this.DeviceServiceName = this.ModifyObject.Name;
                this.Remark = this.ModifyObject.Remark;
            }
        }

        /// <summary>
        /// 选中节点，
        /// 不能在OK时获取，因为获取是Frist
        /// </summary>
        public BaseViewNode FocusNode { get; private set; }
        /// <summary>
        /// 编辑对象
        /// </summary>
        public BaseObject ModifyObject { get; private set; }

        /// <summary>
        /// 门禁设备服务器名称
        /// </summary>
        public static readonly DependencyProperty DeviceServiceNameProperty = DependencyProperty.Register("DeviceServiceName", typeof(string), typeof(EditDeviceServiceDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 备注
        /// </summary>
        public static readonly DependencyProperty RemarkProperty = DependencyProperty.Register("Remark", typeof(string), typeof(EditDeviceServiceDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 门禁设备服务器名称
        /// </summary>
        public string DeviceServiceName
        {
            get
            {
                return (string)GetValue(DeviceServiceNameProperty);
            }
            set
            {
                SetValue(DeviceServiceNameProperty, value);
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return (string)GetValue(RemarkProperty);
            }
            set
            {
                SetValue(RemarkProperty, value);
            }
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Disabled first so a second click cannot start another send while one is pending;
            // every exit path below turns it back on.
            this.OKButton.IsEnabled = false;

            if (this.FocusNode == null || this.ModifyObject == null)
            {
                this.OKButton.IsEnabled = true;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1085));
                return;
            }

            // Plain string inequality, so a change only in letter case counts: Name "Gate" edited
            // to "gate" is sent.
            if (this.ModifyObject.Name != this.DeviceServiceName || this.ModifyObject.Remark != this.Remark)
            {
                // The edits are written onto the shared object before the server answers; a
                // failed update restores the previous values.
                var oldName = this.ModifyObject.Name;
                var oldRemark = this.ModifyObject.Remark;
                this.ModifyObject.Name = this.DeviceServiceName;
                this.ModifyObject.Remark = this.Remark;

                // The callback gets the returned object and a result code; a null object is
                // treated as failure.
                YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
                {
                    this.OKButton.IsEnabled = true;
                    if (newObject == null)
                    {
                        this.ModifyObject.Name = oldName;
                        this.ModifyObject.Remark = oldRemark;
                        // The result code is itself used as a language key, and its localized text
                        // is formatted into the failure message.
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key293), LanguageManager.GetString(resultCode)));
                        return;
                    }
                    // Only a non-null result closes the window; on failure it stays open and the
                    // fields keep the user's edits.
                    this.Close();
                }, this.ModifyObject);
            }
            else
            {
                // Nothing changed, so no command is sent and the window stays open.
                this.OKButton.IsEnabled = true;
            }
        }
    }
}

/*
 * A popup dialog that edits an existing serial-port device object through dependency properties
 * bound by its view. In Modify mode the constructor copies the focused node's device fields into
 * those properties. On OK, a validation step runs first. The edited values are then written back
 * onto the same device object and sent with YKTCmdHelper.Cmd0x0005. Its callback either shows the
 * failure text with the result code or shows a message and closes the dialog. OnProcessOKClick
 * handles only BusinessType.Modify, so other types do nothing after validation passes.
 */
using System;
using System.Text;
using Selnetix.CustomControl;
using System.Windows;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public partial class EditMJSerialPortDeviceDialog : BusinessPopupWindow
    {
        /// <summary>
        /// OnProcessOKClick checks this node for null before doing anything; without it only an
        /// error message is shown.
        /// </summary>
        public BaseViewNode FocusNode
        {
            get;
            private set;
        }

        /// <summary>
        /// Set only in Modify mode when the focused node carries an object, so it stays null
        /// otherwise.
        /// </summary>
        public BaseObject ModifyObject
        {
            get;
            private set;
        }

        #region DependencyProperty
        /// <summary>
        /// Each registered property backs one bound field of the dialog, and the defaults apply
        /// until the constructor copies device values in.
        /// </summary>
        public static readonly DependencyProperty SeriesNumberLengthProperty = DependencyProperty.Register("SeriesNumberLength", typeof(int), typeof(EditMJSerialPortDeviceDialog),
           new PropertyMetadata(8));

        public static readonly DependencyProperty DeviceNameProperty = DependencyProperty.Register("DeviceName", typeof(string), typeof(EditMJSerialPortDeviceDialog),
            new PropertyMetadata(string.Empty));
        /// <summary>
        /// Defaults to 1, which is inside the 1 to 9 range that Check accepts.
        /// </summary>
        public static readonly DependencyProperty COMProperty = DependencyProperty.Register("COM", typeof(int), typeof(EditMJSerialPortDeviceDialog),
           new PropertyMetadata(1));
        /// <summary>
        /// Defaults to 1, which is inside the 1 to 255 range that Check accepts.
        /// </summary>
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register("Address", typeof(int), typeof(EditMJSerialPortDeviceDialog),
            new PropertyMetadata(1));
        public static readonly DependencyProperty MACProperty = DependencyProperty.Register("MAC", typeof(string), typeof(EditMJSerialPortDeviceDialog),
           new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SerialNumberProperty = DependencyProperty.Register("SerialNumber", typeof(string), typeof(EditMJSerialPortDeviceDialog),
           new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty RemarkProperty = DependencyProperty.Register("Remark", typeof(string), typeof(EditMJSerialPortDeviceDialog),
            new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(EditMJSerialPortDeviceDialog),
            new PropertyMetadata(string.Empty));

        public int SeriesNumberLength
        {
            get { return (int)GetValue(SeriesNumberLengthProperty); }
            set { SetValue(SeriesNumberLengthProperty, value); }
        }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }
        public int COM
        {
            get { return (int)GetValue(COMProperty); }
            set { SetValue(COMProperty, value); }
        }
        public int Address
        {
            get { return (int)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }
        public string MAC
        {
            get { return (string)GetValue(MACProperty); }
            set { SetValue(MACProperty, value); }
        }
        public string SerialNumber
        {
            get { return (string)GetValue(SerialNumberProperty); }
            set { SetValue(SerialNumberProperty, value); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }
        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }
        #endregion


        /// <summary>
        /// 对象编辑 构造函数（添加传入父节点对象，编辑修改传入自身对象）
        /// </summary>
        /// <param name="type">操作编辑类型</param>
        /// <param name="objType">对象类型</param>
        /// <param name="focusNode">界面当前要操作的笔记，添加设备是传入父级节点，编辑修改时传入本身要操作的节点</param>
        public EditMJSerialPortDeviceDialog(BusinessType type, BaseViewNode focusNode, ObjectType objType)
        {
            InitializeComponent();
            this.BusinessType = type;
            this.FocusNode = focusNode;
            // focusNode is dereferenced only in Modify mode, thanks to short-circuit evaluation,
            // so other modes may pass null.
            if (this.BusinessType == BusinessType.Modify && focusNode.ObjectInfo != null)//修改
            {
                ModifyObject = focusNode.ObjectInfo;
                // The object is expected to be an MJSerialPortDevice; the as-cast gives null for
                // anything else, and the reads below would then throw.
                MJSerialPortDevice modifyDevice = ModifyObject as MJSerialPortDevice;
                DeviceName = modifyDevice.Name;
                Remark = modifyDevice.Remark;
                MAC = modifyDevice.MAC;
                SerialNumber = modifyDevice.SerialNumber;
                Remark = modifyDevice.Remark;
                COM = modifyDevice.COM;
                Address = modifyDevice.Address;
            }
        }



        /// <summary>
        /// Runs validation, then for Modify applies the field values and sends the update command.
        /// </summary>
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {

            if (FocusNode != null)
            {
                // Check shows its own message for the first rule that fails, so no message is
                // needed here.
                if (Check())
                {
                    MJSerialPortDevice newDevice;
                    switch (this.BusinessType)
                    {
                        case BusinessType.Modify:
                            // The existing object is changed in place, so its fields already hold
                            // the new values before the command result arrives, even if the
                            // command fails.
                            newDevice = ModifyObject as MJSerialPortDevice;
                            newDevice.Name = DeviceName;
                            newDevice.COM = COM;
                            newDevice.MAC = MAC;
                            newDevice.SerialNumber = SerialNumber;
                            newDevice.Address = Address;
                            newDevice.Remark = Remark;

                            // The callback receives the returned object and a result code, and a
                            // null object is treated as failure.
                            YKTCmdHelper.Cmd0x0005((BaseObject newObject, YKTResultCode resultCode) =>
                            {
                                if (newObject == null)
                                {
                                    // On failure the dialog stays open, and the result code's text
                                    // is formatted into the error message.
                                    MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1110), LanguageManager.GetString(resultCode)));
                                    return;
                                }
                                //成功的话关闭窗体
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key292), (DialogResult) => { this.Close(); });

                            }, newDevice); 
                            break;
                    }

                }

            }
            else
            {
                // Without a focus node there is no device to act on, so only an error message is
                // shown.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1117));
            }
        }



        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        bool Check()
        {
            // A name made of only whitespace counts as empty.
            if (string.IsNullOrWhiteSpace(DeviceName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key927));
                return false;
            }

            // Accepts ports 1 to 9 inclusive: COM 9 passes, while COM 0 or COM 10 shows the port
            // error.
            if (COM <= 0 || COM > 9)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1118));
                return false;
            }

            // Accepts addresses 1 to 255 inclusive: Address 255 passes, while 0 or 256 shows the
            // address error.
            if (Address <= 0 || Address > 255)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1119));
                return false;
            }

            return true;
        }


    }

}

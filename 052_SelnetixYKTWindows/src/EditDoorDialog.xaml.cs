/*
 * Popup for editing a door's name and remark. In Modify mode the constructor copies the name and
 * remark of the focused node's object into bound properties. On OK the edited values are written
 * into that same object and sent through YKTCmdHelper.Cmd0x0005. Its callback either closes the
 * window or puts the old values back and shows the error text for the result code. Add mode sends
 * nothing, and a missing focus node only shows a message.
 */
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// EditDoorDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditDoorDialog : BusinessPopupWindow
    {
        #region 构造函数

        public EditDoorDialog(BusinessType type, BaseViewNode focusNode)
        {
            InitializeComponent();

            BusinessType = type;
            FocusNode = focusNode;
            // focusNode is dereferenced only in Modify mode, so it must be non-null there. In Add
            // mode, or when the node has no ObjectInfo, DoorName and Remark keep their empty
            // defaults and ModifyObject stays null.
            if (BusinessType == BusinessType.Modify
                && focusNode.ObjectInfo != null)
            {
                // ModifyObject refers to the node's ObjectInfo, so the OK handler edits that
                // object directly.
                ModifyObject = focusNode.ObjectInfo;

                DoorName = ModifyObject.Name;
                Remark = ModifyObject.Remark;
            }
        }

        #endregion 构造函数
        #region FocusNode 绑定属性
        public BaseViewNode FocusNode { get; private set; }
        #endregion
        #region ModifyObject 绑定属性
        public BaseObject ModifyObject { get; private set; }
        #endregion
        #region DoorName 绑定属性
        /// <summary>
        /// DoorName 依赖绑定属性
        /// </summary>
        public static readonly DependencyProperty DoorNameProperty = DependencyProperty.Register(
            "DoorName",
            typeof(string),
            typeof(EditDoorDialog),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// DoorName
        /// </summary>
        public string DoorName
        {
            get { return (string)GetValue(DoorNameProperty); }
            set { SetValue(DoorNameProperty, value); }
        }
        #endregion
        #region Remark 绑定属性
        /// <summary>
        /// Remark 依赖绑定属性
        /// </summary>
        public static readonly DependencyProperty RemarkProperty = DependencyProperty.Register(
            "Remark",
            typeof(string),
            typeof(EditDoorDialog),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// Remark
        /// </summary>
        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }

        #endregion
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            if (FocusNode != null)
            {
                switch (BusinessType)
                {
                    // Add mode sends no command and changes nothing.
                    case BusinessType.Add:
                        break;
                    case BusinessType.Modify:
                        // Without an object to modify (no ObjectInfo at construction) the click is
                        // ignored.
                        if (ModifyObject == null)
                        {
                            break;
                        }
                        // The new name and remark go into the object before the command is sent;
                        // a failed command puts the previous values back.
                        var oldName = ModifyObject.Name;
                        var oldRemark = ModifyObject.Remark;
                        ModifyObject.Name = DoorName;
                        ModifyObject.Remark = Remark;
                        // 后台进行修改操作
                        YKTCmdHelper.Cmd0x0005((BaseObject newObject, YKTResultCode resultCode) =>
                        {
                            // A null newObject means the command failed. The captured oldName and
                            // oldRemark are written back, and the message is formatted with the
                            // text for resultCode. Close is called only on success, so the user
                            // can retry.
                            if (newObject == null)
                            {
                                ModifyObject.Name = oldName;
                                ModifyObject.Remark = oldRemark;
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1090), LanguageManager.GetString(resultCode)));
                            }
                            else
                            {
                                Close();
                            }
                        }, ModifyObject);
                        break;
                    default:
                        break;
                } // end switch
            }
            else
            {
                // Shown when the dialog was opened without a focus node; nothing is changed.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1085));
            }
        }
    } // end class
} // end namespace

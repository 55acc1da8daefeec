/*
 * Creates a police object under a tree node, or changes the name and remark of an existing one,
 * through cloud commands. The constructor records the mode and the node. In Modify mode it also
 * copies the node object's Name and Remark into the GroupName and Remark properties. The OK
 * handler reads those properties back. Add builds a fresh object and sends it with the node's
 * Identity; Modify writes the values into the node's own object before sending it. The window
 * closes only from a success callback, and on failure it stays open with a localized error.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.DataStructure;
using Selnetix.Communication;
using Selnetix.CustomControl;
using Selnetix.Language;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    public partial class EditLocalPoliceDialog : BusinessPopupWindow
    {
        /// <summary>
        /// BusinessType is the mode field of the base window. In Add mode focusNode is not
        /// dereferenced here, because the &amp;&amp; stops at the mode test, so a null node only
        /// matters when OK is pressed.
        /// </summary>
        public EditLocalPoliceDialog(BusinessType type, BaseViewNode focusNode)
        {
            InitializeComponent();

            BusinessType = type;
            FocusNode = focusNode;

            // In Edit mode the fields are prefilled from the node's object; if ObjectInfo is null,
            // ModifyObject stays null and OK in Edit mode sends nothing.
            if (BusinessType == BusinessType.Modify && focusNode.ObjectInfo != null)
            {
                ModifyObject = focusNode.ObjectInfo;
                GroupName = ModifyObject.Name;
                Remark = ModifyObject.Remark;
            }
        }

        /// <summary>
        /// Both properties default to an empty string, so an Add with nothing typed sends an object
        /// whose Name and Remark are empty.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register("GroupName", typeof(string), typeof(EditLocalPoliceDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty RemarkProperty = DependencyProperty.Register("Remark", typeof(string), typeof(EditLocalPoliceDialog), new PropertyMetadata(string.Empty));

        public BaseViewNode FocusNode
        {
            get;
            private set;
        }


        /// <summary>
        /// 编辑的对象
        /// </summary>
        public BaseObject ModifyObject
        {
            get;
            private set;
        }

        /// <summary>
        /// 组名称
        /// </summary>
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }

        /// <summary>
        /// Without a focus node nothing is sent and Comm_Key1085 is shown. Otherwise the request is
        /// asynchronous: this method returns at once and the window stays open until a callback
        /// calls Close.
        /// </summary>
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            if (FocusNode != null)
            {
                switch (BusinessType)
                {
                    case BusinessType.Add:
                        var newObject = BaseObject.Create(ObjectType.LocalPolice);
                        newObject.Name = GroupName;
                        newObject.Remark = Remark;
                        CloudCmdHelper.Cmd0x5003((CloudMessageBag messageBag) =>
                        {
                            // The failed head's ResultCode is looked up as a language key and
                            // placed into the Comm_Key1104 format. The dialog stays open so the
                            // user can try again.
                            if (messageBag.Head.IsFailed)
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1104), LanguageManager.GetString(messageBag.Head.ResultCode)));
                                return;
                            }

                            Close();
                        }, new object[] { newObject, FocusNode.Identity });
                        break;
                    // Unchanged values send nothing. For example, Name "A" and Remark "B" left as
                    // they were return at the check and leave the dialog open with no feedback.
                    case BusinessType.Modify:
                        //修改时，注意是否有改动
                        if (ModifyObject == null || (ModifyObject.Name == GroupName && ModifyObject.Remark == Remark))
                            return;
                        // ModifyObject is the node's own object, so these edits are already
                        // applied locally before the server answers; a failed update restores
                        // the previous values.
                        var oldName = ModifyObject.Name;
                        var oldRemark = ModifyObject.Remark;
                        ModifyObject.Name = GroupName;
                        ModifyObject.Remark = Remark;

                        CloudCmdHelper.Cmd0x5005((BaseObject updatedObject, CloudResultCode resultCode) =>
                        {
                            // A null object in the callback marks failure. The saved values are
                            // written back so the node no longer shows the rejected edit, then the
                            // localized result code is shown.
                            if (updatedObject == null)
                            {
                                ModifyObject.Name = oldName;
                                ModifyObject.Remark = oldRemark;
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1105), LanguageManager.GetString(resultCode)));
                                return;
                            }
                            Close();
                        }, new object[] { ModifyObject });
                        break;

                    // Any other mode sends nothing and leaves the dialog open.
                    default:
                        break;
                }
            }
            else MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1085));
        }
    }
}

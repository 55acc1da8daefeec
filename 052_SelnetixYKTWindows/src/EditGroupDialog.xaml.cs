/*
 * Dialog for creating a group under a node, or for changing the name and remark of an existing
 * one. The constructor fixes the mode and, when modifying, seeds the GroupName and Remark
 * properties from the focused object. OnProcessOKClick then sends either command 0x0003 to add or
 * 0x0005 to modify, and closes only when the reply reports success. OK is disabled while a request
 * is pending and re-enabled in its reply callback, so a burst of clicks yields one request at a
 * time.
 */
namespace Selnetix.YKT.Windows
{
    using Selnetix.CustomControl;
    using Selnetix.DataStructure;
    using Selnetix.Language;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Protocol;
    using System.Windows;

    public partial class EditGroupDialog : BusinessPopupWindow
    {
        /// <summary>
        /// Both default to an empty string, so an Add dialog submits empty text unless the user
        /// types something.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register("GroupName", typeof(string), typeof(EditGroupDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty RemarkProperty = DependencyProperty.Register("Remark", typeof(string), typeof(EditGroupDialog), new PropertyMetadata(string.Empty));

        public EditGroupDialog(BusinessType type, Selnetix.CustomControl.BaseViewNode focusNode)
        {
            this.InitializeComponent();
            base.BusinessType = type;
            this.FocusNode = focusNode;
            // In Modify mode focusNode must not be null, since ObjectInfo is read from it. Without
            // an ObjectInfo, ModifyObject stays null and OK later sends nothing.
            if ((base.BusinessType == BusinessType.Modify) && (focusNode.ObjectInfo != null))
            {
                this.ModifyObject = focusNode.ObjectInfo;
                this.GroupName = this.ModifyObject.Name;
                this.Remark = this.ModifyObject.Remark;
            }
        }

        public Selnetix.CustomControl.BaseViewNode FocusNode { get; private set; }

        public string GroupName
        {
            get
            {
                return (string)base.GetValue(GroupNameProperty);
            }
            set
            {
                base.SetValue(GroupNameProperty, value);
            }
        }

        public BaseObject ModifyObject { get; private set; }

        public string Remark
        {
            get
            {
                return (string)base.GetValue(RemarkProperty);
            }
            set
            {
                base.SetValue(RemarkProperty, value);
            }
        }

        /// <summary>
        /// Sending with a null focus node is refused with the Comm_Key1085 message, and OK is
        /// re-enabled so the user can retry.
        /// </summary>
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            base.BtnOK.IsEnabled = false;
            if (this.FocusNode == null)
            {
                base.BtnOK.IsEnabled = true;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1085));
            }
            else
            {
                switch (base.BusinessType)
                {
                    case BusinessType.Add:
                        {
                            // The new group carries only the typed name and remark. It is sent
                            // with the focus node's Identity as its parent.
                            BaseObject group = BaseObject.Create(ObjectType.Group);
                            group.Name = this.GroupName;
                            group.Remark = this.Remark;
                            YKTCmdHelper.Cmd0x0003(delegate(YKTMessageBag messageBag) {
                                base.BtnOK.IsEnabled = true;
                                // A failed head shows Comm_Key1095 filled with the localized
                                // result code, and the dialog stays open with the typed values for
                                // another try.
                                if (messageBag.Head.IsFailed)
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1095), LanguageManager.GetString(messageBag.Head.ResultCode)));
                                }
                                else
                                {
                                    base.Close();
                                }
                            }, new object[] { group, this.FocusNode.Identity });
                            return;
                        }
                    case BusinessType.Modify:
                        // Unchanged name and remark, or no object, send nothing, and the dialog
                        // stays open with OK enabled again.
                        if ((this.ModifyObject != null) && ((this.ModifyObject.Name != this.GroupName) || (this.ModifyObject.Remark != this.Remark)))
                        {
                            // The shared object is changed before the request goes out; a failed
                            // save puts the old text back.
                            string oldName = this.ModifyObject.Name;
                            string oldRemark = this.ModifyObject.Remark;
                            this.ModifyObject.Name = this.GroupName;
                            this.ModifyObject.Remark = this.Remark;
                            // A null newObject counts as failure. Example: renaming "Lobby" to
                            // "Hall" sets ModifyObject.Name to "Hall" at once; if the reply has no
                            // object, Name goes back to "Lobby" and Comm_Key1096 reports
                            // resultCode.
                            YKTCmdHelper.Cmd0x0005(delegate(BaseObject newObject, YKTResultCode resultCode) {
                                base.BtnOK.IsEnabled = true;
                                if (newObject == null)
                                {
                                    this.ModifyObject.Name = oldName;
                                    this.ModifyObject.Remark = oldRemark;
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1096), LanguageManager.GetString(resultCode)));
                                }
                                else
                                {
                                    base.Close();
                                }
                            }, new object[] { this.ModifyObject });
                        }
                        else
                        {
                            base.BtnOK.IsEnabled = true;
                        }
                        return;

                    default:
                        return;
                }
            }
        }
    }
}

/*
 * Creates a Building under the focused tree node or changes the name and remark of the node's
 * existing object, sending either one through YKTCmdHelper. In edit mode the constructor copies
 * name and remark from the node into two dependency properties. OnProcessOKClick reads them back,
 * builds or changes the object, and waits for the reply callback. That callback closes the dialog
 * on success or shows a localized message with the server's result code. OK stays disabled between
 * the send and the reply.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Selnetix.CustomControl;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.YKT.Protocol;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// EditBuildingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditBuildingDialog : BusinessPopupWindow
    {
        /// <summary>
        /// In Add mode the &amp;&amp; stops before focusNode is read, so a null node is accepted
        /// here and only rejected when OK is pressed.
        /// </summary>
        public EditBuildingDialog(BusinessType type, BaseViewNode focusNode)
        {
            InitializeComponent();

            this.BusinessType = type;
            this.FocusNode = focusNode;

            // Edit mode with no object on the node leaves ModifyObject null, and pressing OK in
            // that state warns the user and sends nothing.
            if (this.BusinessType == BusinessType.Modify && focusNode.ObjectInfo != null)
            {
                this.ModifyObject = focusNode.ObjectInfo;
                this.BuildingName = this.ModifyObject.Name;
                this.Remark = this.ModifyObject.Remark;
            }
        }

        #region 参数属性
        /// <summary>
        /// Supplies the parent Identity for Add; in Modify mode the constructor has already copied
        /// its object into ModifyObject.
        /// </summary>
        public BaseViewNode FocusNode
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds the node's object by reference, so edits on OK change the object the tree node
        /// itself holds.
        /// </summary>
        public BaseObject ModifyObject
        {
            get;
            private set;
        }
        #endregion

        #region 附加属性
        /// <summary>
        /// The empty-string default means Add mode opens with a blank name and remark.
        /// </summary>
        public static readonly DependencyProperty BuildingNameProperty = DependencyProperty.Register("BuildingName", typeof(string), typeof(EditBuildingDialog), new PropertyMetadata(String.Empty));

        public string BuildingName
        {
            get { return (string)GetValue(BuildingNameProperty); }
            set { this.SetValue(BuildingNameProperty, value); }
        }

        public static readonly DependencyProperty RemarkProperty = DependencyProperty.Register("Remark", typeof(string), typeof(EditBuildingDialog), new PropertyMetadata(String.Empty));

        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { this.SetValue(RemarkProperty, value); }
        }
        #endregion

        #region 执行
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            // Disabled first so repeated presses cannot send duplicate requests; each exit path
            // below turns it back on.
            this.BtnOK.IsEnabled = false;

            // There is no node to create under or no object to edit, so the dialog warns the user
            // and sends nothing.
            if (this.FocusNode == null || (this.BusinessType == BusinessType.Modify && this.ModifyObject == null))
            {
                this.BtnOK.IsEnabled = true;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1085));
                return;
            }

            switch (this.BusinessType)
            {
                case BusinessType.Add:
                    {
                        // Name and remark are the only fields this dialog fills; any other
                        // Building values are whatever BaseObject.Create sets.
                        BaseObject newObject = BaseObject.Create(ObjectType.Building);
                        newObject.Name = this.BuildingName;
                        newObject.Remark = this.Remark;

                        YKTCmdHelper.Cmd0x0003(
                            (messageBag) =>
                            {
                                this.BtnOK.IsEnabled = true;
                                if (messageBag.Head.IsFailed)
                                {
                                    MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1083), LanguageManager.GetString(messageBag.Head.ResultCode)));
                                }
                                else
                                {
                                    this.Close();
                                }
                            }, newObject, this.FocusNode.Identity
                            );
                    }
                    break;
                case BusinessType.Modify:
                    {
                        // Plain string comparison: keeping the name "Hall" as "Hall" with the same
                        // remark sends nothing, while changing only the remark is enough to send.
                        if (this.ModifyObject.Name != this.BuildingName || this.ModifyObject.Remark != this.Remark)
                        {
                            // The shared object is changed before the request is sent. If the
                            // server rejects it, the previous values are put back.
                            string oldName = this.ModifyObject.Name;
                            string oldRemark = this.ModifyObject.Remark;
                            this.ModifyObject.Name = this.BuildingName;
                            this.ModifyObject.Remark = this.Remark;

                            YKTCmdHelper.Cmd0x0005(
                                   (newObject, resultCode) =>
                                   {
                                       this.BtnOK.IsEnabled = true;
                                       // A null object in the reply means the server refused;
                                       // after the rollback the dialog stays open for another try.
                                       if (newObject == null)
                                       {
                                           this.ModifyObject.Name = oldName;
                                           this.ModifyObject.Remark = oldRemark;
                                           MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1084), LanguageManager.GetString(resultCode)));
                                       }
                                       else
                                       {
                                           this.Close();
                                       }
                                   }, this.ModifyObject
                                   );
                        }
                        else
                        {
                            // Nothing changed, so OK just becomes usable again; the dialog is not
                            // closed and no message is shown.
                            this.BtnOK.IsEnabled = true;
                        }
                    }
                    break;
            }
        }
        #endregion
    }
}

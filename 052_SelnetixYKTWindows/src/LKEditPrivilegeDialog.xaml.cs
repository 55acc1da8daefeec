/*
 * Edits a privilege role. Passing a PrivilegeObject to the constructor selects edit mode; passing
 * nothing selects create mode. On first load the dialog builds one switch record per PrivilegeType
 * and, when editing, fills them from the role's stored flags. OK checks the name, reads each
 * record's Type and Result back through PrivilegeDic and sends the role with Cmd0x5003 when
 * creating or Cmd0x5005 when editing. Each reply callback closes the dialog on success or shows
 * the localized error.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Cloud.Protocol;
using Selnetix.Config;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.DataBase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using MessageBoxEx = Selnetix.CustomControl.MessageBoxEx;

namespace Selnetix.YKT.Windows
{
    public partial class LKEditPrivilegeDialog : BasePopupWindowV2
    {
        #region 辅助属性

        /// <summary>
        /// 权限名称 依赖属性
        /// </summary> 
        public static readonly DependencyProperty PrivilegeNameProperty = DependencyProperty.Register("PrivilegeName", typeof(string), typeof(LKEditPrivilegeDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 备注 依赖属性
        /// </summary> 
        public static readonly DependencyProperty RemarkProperty = DependencyProperty.Register("Remark", typeof(string), typeof(LKEditPrivilegeDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 权限集合 依赖属性
        /// </summary> 
        public static readonly DependencyProperty PrivilegeTypeListProperty = DependencyProperty.Register("PrivilegeTypeList", typeof(ObservableCollection<PrivilegeTypeRecord>), typeof(LKEditPrivilegeDialog), new PropertyMetadata(null));

        /// <summary>
        /// 是否修改角色
        /// </summary> 
        public bool IsModify { get; set; }

        /// <summary>
        /// 当前选中角色
        /// </summary> 
        public PrivilegeObject CurrentObj { get; set; }

        /// <summary>
        /// Builds a new dictionary from the records on each read, keyed by Type with each record's
        /// Result. PrivilegeTypeList stays null until Loaded runs, so reading this property before
        /// then throws.
        /// </summary>
        public Dictionary<PrivilegeType, PrivilegeTag> PrivilegeDic
        {
            get { return PrivilegeTypeList.ToList().ToDictionary(c => c.Type, c => c.Result); }
        }

        public string PrivilegeName
        {
            get { return (string)GetValue(PrivilegeNameProperty); }
            set { SetValue(PrivilegeNameProperty, value); }
        }

        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }

        /// <summary>
        /// 权限集合
        /// </summary>
        public ObservableCollection<PrivilegeTypeRecord> PrivilegeTypeList
        {
            get { return (ObservableCollection<PrivilegeTypeRecord>)GetValue(PrivilegeTypeListProperty); }
            set { SetValue(PrivilegeTypeListProperty, value); }
        }

        #endregion

        #region 构造方法

        /// <summary>
        /// Null opens create mode. A role opens edit mode and copies its name and remark into the
        /// bound properties, while its privilege flags are applied later in the Loaded handler.
        /// </summary>
        public LKEditPrivilegeDialog(PrivilegeObject obj = null)
        {
            InitializeComponent();

            IsModify = obj != null;

            if (obj != null)
            {
                CurrentObj = obj;
                PrivilegeName = obj.Name;
                Remark = obj.Remark;
            }

            this.Loaded += EditPrivilegeDialog_Loaded;
        }

        #endregion

        #region 窗口事件

        private void EditPrivilegeDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes the list build run only on the first Loaded, so a later Loaded
            // does not wipe the user's choices.
            this.Loaded -= EditPrivilegeDialog_Loaded;

            PrivilegeTypeList = new ObservableCollection<PrivilegeTypeRecord>();

            PrivilegeTypeRecord ptr;
            // Makes one record per enum value with a localized name, so every type gets a row even
            // when the role has no entry for it.
            foreach (PrivilegeType value in Enum.GetValues(typeof(PrivilegeType)))
            {
                ptr = new PrivilegeTypeRecord();
                ptr.Type = value;
                ptr.Name = LanguageManager.GetString(value);
                PrivilegeTypeList.Add(ptr);
            }


            if (IsModify)
            {
                // Each stored PrivilegeTag is treated as a bit set. For example, a value holding
                // Browse and Modify turns on those two switches and leaves Add and Delete off.
                // First throws if a key is not one of the enum's values.
                foreach (var item in CurrentObj.PrivilegeDic)
                {
                    var p = PrivilegeTypeList.First(c => c.Type == item.Key);
                    p.Browse = (item.Value & PrivilegeTag.Browse) == PrivilegeTag.Browse;
                    p.Add = (item.Value & PrivilegeTag.Add) == PrivilegeTag.Add;
                    p.Delete = (item.Value & PrivilegeTag.Delete) == PrivilegeTag.Delete;
                    p.Modify = (item.Value & PrivilegeTag.Modify) == PrivilegeTag.Modify;
                }
            }

        }
        #endregion

        #region 权限列表点击事件

        /// <summary>
        /// Turning a switch off clears the Add, Delete and Modify flags of the record carried in
        /// the button's Tag. Browse is not touched here.
        /// </summary>
        private void SwitchButton_Unchecked(object sender, RoutedEventArgs e)
        {
            var record = (sender as SwitchButton).Tag as PrivilegeTypeRecord;
            record.Add = false;
            record.Delete = false;
            record.Modify = false;
        }
        #endregion

        #region 底部事件

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // A blank or whitespace-only name shows a message and keeps the dialog open without
            // sending anything.
            if (string.IsNullOrWhiteSpace(PrivilegeName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1169));
                return;
            }
                        PrivilegeObject privilegeObj;

            if (!IsModify)
            {

                // The new role comes from the BaseObject factory and takes the current name,
                // remark and privilege map.
                privilegeObj = BaseObject.Create(ObjectType.PrivilegeObject) as PrivilegeObject;
                privilegeObj.Name = PrivilegeName;
                privilegeObj.Remark = Remark;
                privilegeObj.PrivilegeDic = PrivilegeDic;

                // The callback closes the dialog only when the reply head is not failed. On
                // failure it shows the localized result code and leaves the dialog open.
                CloudCmdHelper.Cmd0x5003((CloudMessageBag messageBag) =>
                {
                    if (messageBag.Head.IsFailed)
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1170), LanguageManager.GetString(messageBag.Head.ResultCode)));
                        return;
                    }
                    else
                    {
                        this.Close();
                    }
                }, privilegeObj, new IdentityGUID(ObjectType.PrivilegeObject, CloudCmdHelper.Communication.ServiceID, 0));
            }
            else
            {
                // Edit mode changes CurrentObj itself before sending, so the caller's role already
                // holds the new values even if the reply reports an error.
                privilegeObj = CurrentObj;
                privilegeObj.Name = PrivilegeName;
                privilegeObj.Remark = Remark;
                privilegeObj.PrivilegeDic = PrivilegeDic;
                CloudCmdHelper.Cmd0x5005((BaseObject newObject, CloudResultCode resultCode6) =>
                {
                    if (resultCode6.IsError())
                    {

                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1172), LanguageManager.GetString(resultCode6)));
                        return;
                    }
                    else
                    {
                        this.Close();
                    }
                }, CurrentObj);
            }
            // Set in both modes once the command call returns, regardless of what the reply
            // callbacks later decide.
            DialogResult = DialogResultEx.Yes;
        }

        #endregion
    }

}

/*
 * Creates or edits an operator account. The constructor fills WPF dependency properties from an
 * existing record, or from defaults for a new one, and loads the operator's bound service points
 * through a cloud query. The user then edits the values through bindings and through a right-click
 * menu on the service grid. The OK handler runs Check and then sends either an add or a modify
 * command. The BusinessType passed in decides whether the password fields are shown and checked,
 * and which cloud command is sent. ServicePointList is the shared state: it is filled on load,
 * replaced or trimmed by the context menu, and turned into a set of identities on save.
 */
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// LKEditOperatorDialog.xaml 的交互逻辑
    /// </summary>
    public partial class LKEditOperatorDialog : BusinessPopupWindow
    {
        #region 构造函数

        /// <summary>
        /// type selects Add or Modify behaviour, and modifyRecord, when given, supplies the
        /// operator whose values preload the form. Modify mode relies on a record being passed,
        /// because the OK handler writes into ModifyObject and that property is set only here.
        /// </summary>
        public LKEditOperatorDialog(BusinessType type, OperatorRecord modifyRecord = null)
        {
            InitializeComponent();

            // Options for the security-question picker come from CommHelper.Fill for PwdQuestion.
            QuestionList = CommHelper.Fill<PwdQuestion>();
            // The file button hands the chosen path to SelectedFileCallBack, which applies the
            // size limit before the image is shown.
            btnFileBtn.CallbackAction = new Action<String>(SelectedFileCallBack);

            // Both collections are created before anything is added, so the privilege loop and the
            // query callback below always find an existing list.
            PrivilegeList = new ObservableCollection<KeyValuePair<Int32, String>>();
            ServicePointList = new ObservableCollection<BindPointRecord>();

            // Privileges are offered as id-to-name pairs from the shared helper's dictionary; if
            // that dictionary is null the list stays empty.
            if (LKPrivilegeHelper.Single.PrivilegeObjectDic != null)
            {
                foreach (var item in LKPrivilegeHelper.Single.PrivilegeObjectDic)
                {
                    PrivilegeList.Add(new KeyValuePair<Int32, String>(item.Key, item.Value.Name));
                }
            }

            this.BusinessType = type;
            // The password fields are visible only when adding. Check also uses this visibility to
            // decide whether to validate passwords, so in Modify mode the password loaded from the
            // record passes through unchecked.
            this.PwdVisble = type == BusinessType.Add ? Visibility.Visible : Visibility.Collapsed;

            if (modifyRecord != null)
            {
                // The form edits a fresh Operator made from the record. Its values are copied into
                // the dependency properties for the bindings, and OnProcessOKClick later copies
                // them back into this same object.
                this.ModifyObject = modifyRecord.CreateOperator();

                this.UserName = this.ModifyObject.Name;
                this.SelectedPrivilege = this.ModifyObject.BindPrivilegeID;
                this.Password = ModifyObject.Password;
                this.Phone = ModifyObject.Phone;
                this.IDCardNo = ModifyObject.IDCardNo;
                this.Address = ModifyObject.Address;
                this.Department = ModifyObject.Department;
                this.Job = ModifyObject.Job;
                this.Remark = this.ModifyObject.Remark;
                this.SelectedQuestion = this.ModifyObject.Question;
                this.Answer = this.ModifyObject.PwdAnswer;
                // The stored portrait bytes become the preview image; on save this image is
                // converted back to bytes unless a new file was picked.
                this.HeadPortrait = ImageHelper.GetBitmapImage(this.ModifyObject.HeadPortraitBuff);

                // The binding rows are looked up by the operator's TypeID and ID, both formatted
                // as numbers into the query text.
                String sql = String.Format("select BindTypeID,BindID from BindingService where TypeID = {0} and ID = {1}", this.ModifyObject.TypeID, this.ModifyObject.ID);

                // Cmd0x0008 runs the query and passes the resulting table to this callback, which
                // turns each binding row into a BindPointRecord.
                CloudCmdHelper.Cmd0x0008(dataTable =>
                {
                    // A null or empty table leaves ServicePointList empty.
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        Int32 bindtypeid, bindid;
                        BaseViewNode bindNode;
                        BindPointRecord model;

                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            bindtypeid = dataRow["BindTypeID"].GetData<Int32>();
                            bindid = dataRow["BindID"].GetData<Int32>();

                            // Each row's BindTypeID/BindID pair becomes an identity that is
                            // resolved against the device tree. Rows whose node is not found are
                            // skipped, so the list shows only bindings with a known node.
                            bindNode = LKDeviceTreeHelper.Single.GetNode(new IdentityGUID((ObjectType)bindtypeid, bindid, 0), 0);

                            if (bindNode != null)
                            {
                                model = new BindPointRecord();
                                model.Identity = bindNode.Identity;
                                model.Name = bindNode.NodeName;
                                // Name and creation time come from the tree node, not from the
                                // binding row.
                                model.CreateTime = bindNode.ObjectInfo.CreateDateTime;
                                this.ServicePointList.Add(model);
                            }
                        }
                    }
                }, sql);
            }
            else
            {
                // A new operator starts with the default head icon from the image resources; while
                // SelectedPath stays empty, this is the image saved on OK.
                this.HeadPortrait = ImageConfig.Single.GetResource("icon_operator_head") as ImageSource;
            }
        }

        #endregion

        #region 属性

        /// <summary>
        /// 编辑登录对象
        /// </summary>
        public Operator ModifyObject { get; set; }

        /// <summary>
        /// 映像路径
        /// </summary>
        public String SelectedPath { get; private set; }

        /// <summary>
        /// 登录账户
        /// </summary>
        public String UserName
        {
            get { return (String)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }

        /// <summary>
        /// Bound to the account field; Check rejects an empty or whitespace-only value before
        /// either command is sent.
        /// </summary>
        public static readonly DependencyProperty UserNameProperty =
            DependencyProperty.Register("UserName", typeof(String), typeof(LKEditOperatorDialog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// 登录密码
        /// </summary>
        public String Password
        {
            get { return (String)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        /// <summary>
        /// Holds the record's password in Modify mode and the typed one in Add mode. When the
        /// password fields are shown, it must be at least six characters long and equal Password2.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(String), typeof(LKEditOperatorDialog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// 二次输入密码
        /// </summary>
        public String Password2
        {
            get { return (String)GetValue(Password2Property); }
            set { SetValue(Password2Property, value); }
        }

        /// <summary>
        /// Used only by Check for the confirmation match; it is never copied into the Operator.
        /// </summary>
        public static readonly DependencyProperty Password2Property =
            DependencyProperty.Register("Password2", typeof(String), typeof(LKEditOperatorDialog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// 联系电话
        /// </summary>
        public String Phone
        {
            get { return (String)GetValue(PhoneProperty); }
            set { SetValue(PhoneProperty, value); }
        }

        public static readonly DependencyProperty PhoneProperty =
            DependencyProperty.Register("Phone", typeof(String), typeof(LKEditOperatorDialog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// 身份证号码
        /// </summary>
        public String IDCardNo
        {
            get { return (String)GetValue(IDCardNoProperty); }
            set { SetValue(IDCardNoProperty, value); }
        }

        public static readonly DependencyProperty IDCardNoProperty =
            DependencyProperty.Register("IDCardNo", typeof(String), typeof(LKEditOperatorDialog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// 地址
        /// </summary>
        public String Address
        {
            get { return (String)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register("Address", typeof(String), typeof(LKEditOperatorDialog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// 部门
        /// </summary>
        public String Department
        {
            get { return (String)GetValue(DepartmentProperty); }
            set { SetValue(DepartmentProperty, value); }
        }

        public static readonly DependencyProperty DepartmentProperty =
            DependencyProperty.Register("Department", typeof(String), typeof(LKEditOperatorDialog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// 职位
        /// </summary>
        public String Job
        {
            get { return (String)GetValue(JobProperty); }
            set { SetValue(JobProperty, value); }
        }

        public static readonly DependencyProperty JobProperty =
            DependencyProperty.Register("Job", typeof(String), typeof(LKEditOperatorDialog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// 备注
        /// </summary>
        public String Remark
        {
            get { return (String)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }

        public static readonly DependencyProperty RemarkProperty =
            DependencyProperty.Register("Remark", typeof(String), typeof(LKEditOperatorDialog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// 头像
        /// </summary>
        public ImageSource HeadPortrait
        {
            get { return (ImageSource)GetValue(HeadPortraitProperty); }
            set { SetValue(HeadPortraitProperty, value); }
        }

        /// <summary>
        /// Default null, but the constructor sets it in both branches, and SelectedFileCallBack
        /// replaces it after a valid file is picked.
        /// </summary>
        public static readonly DependencyProperty HeadPortraitProperty =
            DependencyProperty.Register("HeadPortrait", typeof(ImageSource), typeof(LKEditOperatorDialog), new PropertyMetadata(null));

        /// <summary>
        /// 密保问题列表
        /// </summary>
        public ObservableCollection<KeyValuePair<PwdQuestion, String>> QuestionList
        {
            get { return (ObservableCollection<KeyValuePair<PwdQuestion, String>>)GetValue(QuestionListProperty); }
            set { SetValue(QuestionListProperty, value); }
        }

        public static readonly DependencyProperty QuestionListProperty =
            DependencyProperty.Register("QuestionList", typeof(ObservableCollection<KeyValuePair<PwdQuestion, String>>), typeof(LKEditOperatorDialog), new PropertyMetadata(null));

        /// <summary>
        /// 选择的密保问题
        /// </summary>
        public PwdQuestion SelectedQuestion
        {
            get { return (PwdQuestion)GetValue(SelectedQuestionProperty); }
            set { SetValue(SelectedQuestionProperty, value); }
        }

        /// <summary>
        /// Unknown is the default and means no question was chosen; saving then stores an empty
        /// answer whatever Answer holds.
        /// </summary>
        public static readonly DependencyProperty SelectedQuestionProperty =
            DependencyProperty.Register("SelectedQuestion", typeof(PwdQuestion), typeof(LKEditOperatorDialog), new PropertyMetadata(PwdQuestion.Unknown));

        /// <summary>
        /// 密保回答
        /// </summary>
        public String Answer
        {
            get { return (String)GetValue(AnswerProperty); }
            set { SetValue(AnswerProperty, value); }
        }

        public static readonly DependencyProperty AnswerProperty =
            DependencyProperty.Register("Answer", typeof(String), typeof(LKEditOperatorDialog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// 密码框显隐
        /// </summary>
        public Visibility PwdVisble
        {
            get { return (Visibility)GetValue(PwdVisbleProperty); }
            set { SetValue(PwdVisbleProperty, value); }
        }

        /// <summary>
        /// The constructor overwrites the Visible default according to BusinessType.
        /// </summary>
        public static readonly DependencyProperty PwdVisbleProperty =
            DependencyProperty.Register("PwdVisble", typeof(Visibility), typeof(LKEditOperatorDialog), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// 权限列表
        /// </summary>
        public ObservableCollection<KeyValuePair<Int32, String>> PrivilegeList
        {
            get { return (ObservableCollection<KeyValuePair<Int32, String>>)GetValue(PrivilegeListProperty); }
            set { SetValue(PrivilegeListProperty, value); }
        }

        public static readonly DependencyProperty PrivilegeListProperty =
            DependencyProperty.Register("PrivilegeList", typeof(ObservableCollection<KeyValuePair<Int32, String>>), typeof(LKEditOperatorDialog), new PropertyMetadata(null));

        /// <summary>
        /// 选择的权限
        /// </summary>
        public Int32 SelectedPrivilege
        {
            get { return (Int32)GetValue(SelectedPrivilegeProperty); }
            set { SetValue(SelectedPrivilegeProperty, value); }
        }

        /// <summary>
        /// The default 0 stands for no privilege chosen, and Check refuses to save while the value
        /// is 0.
        /// </summary>
        public static readonly DependencyProperty SelectedPrivilegeProperty =
            DependencyProperty.Register("SelectedPrivilege", typeof(Int32), typeof(LKEditOperatorDialog), new PropertyMetadata(0));

        /// <summary>
        /// 服务点列表
        /// </summary>
        public ObservableCollection<BindPointRecord> ServicePointList
        {
            get { return (ObservableCollection<BindPointRecord>)GetValue(ServicePointListProperty); }
            set { SetValue(ServicePointListProperty, value); }
        }

        /// <summary>
        /// The context menu assigns a new collection here as well as editing the current one, so
        /// views bound to this property pick up the replacement through the dependency property
        /// change.
        /// </summary>
        public static readonly DependencyProperty ServicePointListProperty =
            DependencyProperty.Register("ServicePointList", typeof(ObservableCollection<BindPointRecord>), typeof(LKEditOperatorDialog), new PropertyMetadata(null));

        #endregion

        #region 方法

        /// <summary>
        /// 头像上传
        /// </summary>
        /// <param name="path"></param>
        private void SelectedFileCallBack(String path)
        {
            // A path that does not exist is ignored silently, leaving the current portrait and
            // SelectedPath unchanged.
            if (System.IO.File.Exists(path))
            {
                FileInfo fileInfo = new FileInfo(path);

                // Integer division drops the remainder, so only files under 1 MiB pass. For
                // example, 1,048,575 bytes gives 1023 / 1024 = 0 and is accepted, while 1,048,576
                // bytes gives 1 and is rejected with a message.
                if ((fileInfo.Length / 1024 / 1024) < 1)
                {
                    this.HeadPortrait = ImageHelper.GetImageSource(path);
                    // SelectedPath is set only after a file is accepted; OnProcessOKClick uses it
                    // to load the image from disk again for saving.
                    this.SelectedPath = path;
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1145));
                }
            }
        }

        /// <summary>
        /// 从Usb获取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUsb_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 处理确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            // Nothing is sent unless Check passes, and Check shows its own message for the first
            // rule that fails.
            if (this.Check())
            {
                switch (this.BusinessType)
                {
                    case BusinessType.Add:
                        {
                            // A new Operator is created through the object factory and filled from
                            // the form fields.
                            Operator model = BaseObject.Create(ObjectType.Operator) as Operator;

                            model.Name = this.UserName;
                            model.Password = this.Password;
                            model.Phone = this.Phone;
                            model.IDCardNo = this.IDCardNo;
                            model.Address = this.Address;
                            model.Department = this.Department;
                            model.Job = this.Job;
                            // Without a picked file, the preview image is converted to bytes. With
                            // one, the file is loaded again and converted, so the saved portrait
                            // comes from the file rather than from the preview object.
                            model.HeadPortraitBuff = String.IsNullOrWhiteSpace(this.SelectedPath) ? ImageHelper.BitmapImageToByteArray(this.HeadPortrait as BitmapImage) : ImageHelper.BitmapImageToByteArray(ImageHelper.GetImageSource(this.SelectedPath) as BitmapImage);
                            model.BindPrivilegeID = this.SelectedPrivilege;
                            model.Remark = this.Remark;
                            model.Question = this.SelectedQuestion;
                            // The answer is stored only when a question is chosen; with Unknown it
                            // is saved as empty.
                            model.PwdAnswer = this.SelectedQuestion == PwdQuestion.Unknown ? String.Empty : this.Answer;

                            // Only the identities of the listed service points are sent, and the
                            // HashSet built below drops duplicate identities.
                            var bindIdenList = this.ServicePointList.ToList().Select(c => c.Identity);

                            // Cmd0x500A sends the new operator with its bindings. A failed head
                            // shows the localized text for its result code, and only success calls
                            // ExecDialogResult, so the dialog completes only after the add is
                            // accepted.
                            CloudCmdHelper.Cmd0x500A(recvCmd =>
                            {
                                if (recvCmd.Head.IsFailed)
                                {
                                    MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1280), LanguageManager.GetString(recvCmd.Head.ResultCode)));
                                }
                                else
                                {
                                    this.ExecDialogResult();
                                }
                            }, model, new HashSet<IdentityGUID>(bindIdenList));
                        }
                        break;
                    case BusinessType.Modify:
                        {
                            // The edits go into the Operator built in the constructor, so fields
                            // the form does not show keep the values from the original record.
                            this.ModifyObject.Name = this.UserName;
                            this.ModifyObject.Password = this.Password;
                            this.ModifyObject.Phone = this.Phone;
                            this.ModifyObject.IDCardNo = this.IDCardNo;
                            this.ModifyObject.Address = this.Address;
                            this.ModifyObject.Department = this.Department;
                            this.ModifyObject.Job = this.Job;
                            this.ModifyObject.BindPrivilegeID = this.SelectedPrivilege;
                            this.ModifyObject.HeadPortraitBuff = String.IsNullOrWhiteSpace(this.SelectedPath) ? ImageHelper.BitmapImageToByteArray(this.HeadPortrait as BitmapImage) : ImageHelper.BitmapImageToByteArray(ImageHelper.GetImageSource(this.SelectedPath) as BitmapImage);
                            this.ModifyObject.Remark = this.Remark;
                            this.ModifyObject.Question = this.SelectedQuestion;
                            this.ModifyObject.PwdAnswer = this.SelectedQuestion == PwdQuestion.Unknown ? String.Empty : this.Answer;

                            var bindIdenList = this.ServicePointList.ToList().Select(c => c.Identity);

                            // Cmd0x500C reports success by returning a non-null object. A null
                            // object means failure, and the result code is then shown instead of
                            // completing the dialog.
                            CloudCmdHelper.Cmd0x500C((newobject, resultcode) =>
                            {
                                if (newobject == null)
                                {
                                    MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1281), LanguageManager.GetString(resultcode)));
                                }
                                else
                                {
                                    this.ExecDialogResult();
                                }
                            }, this.ModifyObject, new HashSet<IdentityGUID>(bindIdenList));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 检测是否合法
        /// </summary>
        /// <returns></returns>
        private Boolean Check()
        {
            #region 检测登录账户是否存在

            // The rules run in a fixed order and stop at the first failure, so the user sees one
            // message per attempt.
            if (String.IsNullOrWhiteSpace(this.UserName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1282));
                return false;
            }

            #endregion

            #region 检测 登录密码 & 二次输入密码

            // Password rules apply only when the fields are shown, which the constructor ties to
            // Add mode.
            if (PwdVisble == Visibility.Visible)
            {
                if (String.IsNullOrWhiteSpace(this.Password))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1283));
                    return false;
                }

                // Length is counted in characters after the whitespace check, so a six-character
                // password passes and a five-character one fails.
                if (this.Password.Length < 6)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1284));
                    return false;
                }

                if (String.IsNullOrWhiteSpace(this.Password2))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1285));
                    return false;
                }

                // The string comparison is ordinal, so a difference in case or in trailing spaces
                // counts as a mismatch.
                if (this.Password != this.Password2)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1286));
                    return false;
                }
            }

            #endregion

            #region 验证是否分配权限

            // 0 is the property's default, so an operator cannot be saved until a privilege is
            // selected.
            if (this.SelectedPrivilege == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1287));
                return false;
            }

            #endregion

            return true;
        }

        /// <summary>
        /// 鼠标右键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void service_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the grid row under the cursor. The result is null when the click is not on a
            // row, and then only the add submenus are offered.
            Selnetix.Comm.BaseNotifyPropertyChanged row = this.serviceGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu contextMenu = null;

            // A new menu is built on each right-button press and assigned to the grid at the end,
            // so the unbind entry reflects the row and selection at the moment of the click.
            contextMenu = new ContextMenu();

            MenuItem menu = null;
            MenuItem subMenu = null;

            menu = null;

            // Filled further down with the rows to unbind and captured by the unbind click
            // handler.
            var recordList = new List<BindPointRecord>();

            menu = new MenuItem();
            menu.Header = "添加管理范围";
            contextMenu.Items.Add(menu);

            #region 公安局

            subMenu = new MenuItem();
            subMenu.Header = "公安局";
            subMenu.Click += (o, ex) =>
            {
                // Opens the binding picker for ObjectType.Police. On OK the checked entries
                // replace the whole list, while an OK with nothing checked leaves the current
                // bindings untouched.
                var serviceDialog = new SelectedBindingServiceDialog(ObjectType.Police);
                serviceDialog.ShowDialog(dialogResult =>
                {
                    if (dialogResult.DialogResult == DialogResultEx.OK)
                    {
                        var list = serviceDialog.ServicePointList.ToList().FindAll(c => c.IsChecked);

                        if (list.Count > 0)
                        {
                            // The old collection is emptied before the property is pointed at a
                            // new collection built from the checked entries.
                            ServicePointList.Clear();
                            ServicePointList = new ObservableCollection<BindPointRecord>(list);
                        }
                    }
                });
            };

            menu.Items.Add(subMenu);

            #endregion

            #region 派出所

            subMenu = new MenuItem();
            subMenu.Header = "派出所";
            subMenu.Click += (o, ex) =>
            {
                // Same flow as the first submenu, but the picker lists ObjectType.LocalPolice
                // points.
                var serviceDialog = new SelectedBindingServiceDialog(ObjectType.LocalPolice);
                serviceDialog.ShowDialog(dialogResult =>
                {
                    if (dialogResult.DialogResult == DialogResultEx.OK)
                    {
                        var list = serviceDialog.ServicePointList.ToList().FindAll(c => c.IsChecked);

                        if (list.Count > 0)
                        {
                            this.ServicePointList.Clear();
                            this.ServicePointList = new ObservableCollection<BindPointRecord>(list);
                        }
                    }
                });
            };

            menu.Items.Add(subMenu);

            #endregion

            #region 解除绑定

            if (row != null && row != null)
            {
                // With a single row selected, or when the clicked row is outside the selection,
                // only that row is targeted. Right-clicking inside a multi-row selection targets
                // every selected row.
                if (this.serviceGrid.SelectedItems.Count == 1 || !this.serviceGrid.SelectedItems.Contains(row))
                {
                    recordList.Add(row as BindPointRecord);
                }
                else
                {
                    foreach (var item in this.serviceGrid.SelectedItems)
                    {
                        recordList.Add(item as BindPointRecord);
                    }
                }

                if (recordList.Count >= 1)
                {
                    menu = new MenuItem();
                    menu.Header = "解除绑定";
                    menu.Click += (o, ex) =>
                    {
                        // Removes the captured records from the collection ServicePointList holds
                        // when the item is clicked; removed points are left out of the identities
                        // sent on the next save.
                        recordList.ForEach(c => this.ServicePointList.Remove(c));
                    };

                    contextMenu.Items.Add(menu);
                }
            }

            #endregion

            // The menu is assigned during the preview event, so the grid opens the menu just built
            // for this click.
            this.serviceGrid.ContextMenu = contextMenu;
        }

        #endregion
    }
}

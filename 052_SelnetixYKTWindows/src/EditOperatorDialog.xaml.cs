/*
 * A WPF popup dialog that collects an operator's profile (name, password, contact fields,
 * privilege, password question and head portrait) and submits it either as a new operator or as an
 * edit of an existing one. The constructor fills the privilege and question lists, sets password
 * visibility from the business type and, when a record is given, copies its values into the bound
 * dependency properties. The portrait can be replaced from a file-picker callback or from a USB
 * camera dialog. On OK, Check validates the bound values, the OK button is disabled, and
 * YKTCmdHelper.Cmd0x0010 or Cmd0x0012 sends the object; its callback re-enables the button and
 * either shows a localized error or sets DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnetix.Comm.Helper;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// EditOperatorDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditOperatorDialog : BusinessPopupWindow
    {
        /// <summary>
        /// Builds state in a fixed order: lists first, then business type and password visibility,
        /// then either the record's values or a default portrait. Passing a record copies its
        /// values whatever the type; without one only the default head image is set.
        /// </summary>
        public EditOperatorDialog(BusinessType type, OperatorRecord modifyRecord = null)
        {
            InitializeComponent();

            // The question list is filled before any record values are applied. SelectedQuestion
            // defaults to PwdQuestion.Unknown until it is loaded from a record below.
            QuestionList = CommHelper.Fill<PwdQuestion>();

            // The file button reports the chosen path through this callback, which is where the
            // size limit and the portrait update are applied.
            this.btnFileBtn.CallbackAction = SelectedFileCallBack;

            // Each privilege entry becomes a key/name pair; the key is what SelectedPrivilege
            // holds and what Check compares against 0. If the dictionary is null the list stays
            // empty.
            this.PrivilegeList = new ObservableCollection<KeyValuePair<int, string>>();
            if (PrivilegeHelper.Single.PrivilegeObjectDic != null)
            {
                foreach (var privilegeKeyValue in PrivilegeHelper.Single.PrivilegeObjectDic)
                {
                    this.PrivilegeList.Add(new KeyValuePair<int, string>(privilegeKeyValue.Key, privilegeKeyValue.Value.Name));
                }
            }

            this.BusinessType = type;
            // Password fields are shown only when adding; Check reuses this visibility to decide
            // whether the password rules apply, so in Modify mode no password validation runs.
            this.PwdVisble = type == BusinessType.Add ? Visibility.Visible : Visibility.Collapsed;  

            if (modifyRecord != null)
            {
                // The Operator is built from the record once here; OnProcessOKClick later writes
                // the edited fields back onto this same instance and sends it.
                this.ModifyObject = modifyRecord.CreateOperator();

                this.UserName = ModifyObject.Name;
                this.SelectedPrivilege = ModifyObject.BindPrivilegeID;
                this.Password = ModifyObject.Password;
                this.Phone = ModifyObject.Phone;
                this.IDCardNo = ModifyObject.IDCardNo;
                this.Address = ModifyObject.Address;
                this.Department = ModifyObject.Department;
                this.Job = ModifyObject.Job;
                this.Remark = ModifyObject.Remark;
                this.SelectedQuestion = ModifyObject.Question;
                this.Answer = ModifyObject.PwdAnswer;
                this.HeadPortrait = ImageHelper.GetBitmapImage(ModifyObject.HeadPortraitBuff);
            }
            else
            {
                // The default image is requested at 200 by 200; because of the as cast, a resource
                // that is not an ImageSource leaves HeadPortrait null, and OK then sets no
                // portrait bytes.
                this.HeadPortrait = ImageConfig.Single.GetResource("icon_operator_head", false, 200, 200) as ImageSource;
            }
        }

        /// <summary>
        /// Set only when a record is passed to the constructor; the Modify branch of
        /// OnProcessOKClick writes to it directly.
        /// </summary>
        public Operator ModifyObject
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the path of the last image file accepted by SelectedFileCallBack; a rejected or
        /// missing file leaves the previous value.
        /// </summary>
        public string SelectedPath
        {
            get;
            private set;
        }

        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }

        public static readonly DependencyProperty UserNameProperty =
            DependencyProperty.Register("UserName", typeof(string), typeof(EditOperatorDialog), new PropertyMetadata(string.Empty));

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(EditOperatorDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Confirmation entry; it is only compared with Password in Check and is never copied onto
        /// the Operator.
        /// </summary>
        public string Password2
        {
            get { return (string)GetValue(Password2Property); }
            set { SetValue(Password2Property, value); }
        }

        public static readonly DependencyProperty Password2Property =
            DependencyProperty.Register("Password2", typeof(string), typeof(EditOperatorDialog), new PropertyMetadata(string.Empty));

        public string Phone
        {
            get { return (string)GetValue(PhoneProperty); }
            set { SetValue(PhoneProperty, value); }
        }

        public static readonly DependencyProperty PhoneProperty =
            DependencyProperty.Register("Phone", typeof(string), typeof(EditOperatorDialog), new PropertyMetadata(string.Empty));

        public string IDCardNo
        {
            get { return (string)GetValue(IDCardNoProperty); }
            set { SetValue(IDCardNoProperty, value); }
        }

        public static readonly DependencyProperty IDCardNoProperty =
            DependencyProperty.Register("IDCardNo", typeof(string), typeof(EditOperatorDialog), new PropertyMetadata(string.Empty));

        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register("Address", typeof(string), typeof(EditOperatorDialog), new PropertyMetadata(string.Empty));

        public string Department
        {
            get { return (string)GetValue(DepartmentProperty); }
            set { SetValue(DepartmentProperty, value); }
        }

        public static readonly DependencyProperty DepartmentProperty =
            DependencyProperty.Register("Department", typeof(string), typeof(EditOperatorDialog), new PropertyMetadata(string.Empty));

        public string Job
        {
            get { return (string)GetValue(JobProperty); }
            set { SetValue(JobProperty, value); }
        }

        public static readonly DependencyProperty JobProperty =
            DependencyProperty.Register("Job", typeof(string), typeof(EditOperatorDialog), new PropertyMetadata(string.Empty));

        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }

        public static readonly DependencyProperty RemarkProperty =
            DependencyProperty.Register("Remark", typeof(string), typeof(EditOperatorDialog), new PropertyMetadata(string.Empty));

        public ImageSource HeadPortrait
        {
            get { return (ImageSource)GetValue(HeadPortraitProperty); }
            set { SetValue(HeadPortraitProperty, value); }
        }

        public static readonly DependencyProperty HeadPortraitProperty =
            DependencyProperty.Register("HeadPortrait", typeof(ImageSource), typeof(EditOperatorDialog));

        public ObservableCollection<KeyValuePair<PwdQuestion, string>> QuestionList
        {
            get { return (ObservableCollection<KeyValuePair<PwdQuestion, string>>)GetValue(QuestionListProperty); }
            set { SetValue(QuestionListProperty, value); }
        }

        public static readonly DependencyProperty QuestionListProperty =
            DependencyProperty.Register("QuestionList", typeof(ObservableCollection<KeyValuePair<PwdQuestion, string>>), typeof(EditOperatorDialog));

        /// <summary>
        /// Unknown is the default; when it is still Unknown at OK, the answer sent is empty
        /// whatever was typed.
        /// </summary>
        public PwdQuestion SelectedQuestion
        {
            get { return (PwdQuestion)GetValue(SelectedQuestionProperty); }
            set { SetValue(SelectedQuestionProperty, value); }
        }

        public static readonly DependencyProperty SelectedQuestionProperty =
            DependencyProperty.Register("SelectedQuestion", typeof(PwdQuestion), typeof(EditOperatorDialog), new PropertyMetadata(PwdQuestion.Unknown));

        public string Answer
        {
            get { return (string)GetValue(AnswerProperty); }
            set { SetValue(AnswerProperty, value); }
        }

        public static readonly DependencyProperty AnswerProperty =
            DependencyProperty.Register("Answer", typeof(string), typeof(EditOperatorDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The Visible default is always overwritten by the constructor from the business type.
        /// </summary>
        public Visibility PwdVisble
        {
            get { return (Visibility)GetValue(PwdVisbleProperty); }
            set { SetValue(PwdVisbleProperty, value); }
        }

        public static readonly DependencyProperty PwdVisbleProperty =
            DependencyProperty.Register("PwdVisble", typeof(Visibility), typeof(EditOperatorDialog), new PropertyMetadata(Visibility.Visible));

        public ObservableCollection<KeyValuePair<int, string>> PrivilegeList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(PrivilegeListProperty); }
            set { SetValue(PrivilegeListProperty, value); }
        }

        public static readonly DependencyProperty PrivilegeListProperty =
            DependencyProperty.Register("PrivilegeList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(EditOperatorDialog));

        /// <summary>
        /// The default 0 is treated by Check as no privilege chosen, so a privilege whose key is 0
        /// would also be refused.
        /// </summary>
        public int SelectedPrivilege
        {
            get { return (int)GetValue(SelectedPrivilegeProperty); }
            set { SetValue(SelectedPrivilegeProperty, value); }
        }

        public static readonly DependencyProperty SelectedPrivilegeProperty =
            DependencyProperty.Register("SelectedPrivilege", typeof(int), typeof(EditOperatorDialog), new PropertyMetadata(0));

        /// <summary>
        /// A path that does not exist is ignored without a message. The size test uses integer
        /// division, so only files under 1 MiB pass: 1,048,575 bytes gives 1023 / 1024 = 0 and is
        /// accepted; 1,048,576 bytes gives 1024 / 1024 = 1 and shows the size message.
        /// </summary>
        private void SelectedFileCallBack(string path)
        {
            if (File.Exists(path))
            {
                FileInfo fileInfo = new FileInfo(path);
                if (fileInfo.Length / 1024 / 1024 < 1)
                {
                    // The file is loaded as a compressed image bounded by 640 by 480, and the path
                    // is recorded only after that load.
                    this.HeadPortrait = ImageHelper.GetImageSourceCompress(path, 640, 480);
                    this.SelectedPath = path;
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1145));
                }
            }
        }

        /// <summary>
        /// The camera photo replaces the portrait whenever the dialog produced one, regardless of
        /// the dialog result; a null photo keeps the current portrait.
        /// </summary>
        private void btnUsb_Click(object sender, RoutedEventArgs e)
        {
            UsbCameraDialog dialog = new UsbCameraDialog();
            dialog.ShowDialog((dialogResult) =>
            {
                if (dialog.PhotoSource != null)
                {
                    this.HeadPortrait = dialog.PhotoSource;
                }
            });
        }

        /// <summary>
        /// Nothing is sent unless Check passes, and Check shows its own message on failure.
        /// </summary>
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            if (Check())
            {
                // Disabling OK blocks a second submission while the request is pending; it is
                // re-enabled only inside the command callbacks below.
                this.BtnOK.IsEnabled = false;
                switch (BusinessType)
                {
                    case BusinessType.Add:
                        // A fresh Operator comes from the factory by object type, and every bound
                        // field is copied onto it.
                        Operator newObject = BaseObject.Create(ObjectType.Operator) as Operator;
                        newObject.Name = this.UserName;
                        newObject.Password = Password;
                        newObject.Phone = Phone;
                        newObject.IDCardNo = IDCardNo;
                        newObject.Address = Address;
                        newObject.Department = Department;
                        newObject.Job = Job;
                        if (this.HeadPortrait != null)
                        {
                            // The portrait is passed as a BitmapImage; an ImageSource of another
                            // kind reaches the converter as null through the as cast.
                            newObject.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(this.HeadPortrait as BitmapImage);
                        }
                        newObject.BindPrivilegeID = this.SelectedPrivilege;
                        newObject.Remark = Remark;
                        newObject.Question = this.SelectedQuestion;
                        // Clearing the answer when no question is chosen keeps typed but unused
                        // text from being stored.
                        newObject.PwdAnswer = this.SelectedQuestion == PwdQuestion.Unknown ? string.Empty : this.Answer;
                        // Add success is judged by the reply header: on failure the Comm_Key1280
                        // text is formatted with the localized result code; otherwise the dialog
                        // closes with OK.
                        YKTCmdHelper.Cmd0x0010((messageBag) =>
                        {
                            this.BtnOK.IsEnabled = true;
                            if (messageBag.Head.IsFailed)
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1280), LanguageManager.GetString(messageBag.Head.ResultCode)));
                            }
                            else
                            {
                                this.DialogResult = DialogResultEx.OK;
                            }
                        }, newObject);
                        break;
                    case BusinessType.Modify:
                        // Modify writes onto the record-created instance; when HeadPortrait is
                        // null the portrait bytes already on it are kept.
                        ModifyObject.Name = this.UserName;
                        ModifyObject.Password = Password;
                        ModifyObject.Phone = Phone;
                        ModifyObject.IDCardNo = IDCardNo;
                        ModifyObject.Address = Address;
                        ModifyObject.Department = Department;
                        ModifyObject.Job = Job;
                        ModifyObject.BindPrivilegeID = this.SelectedPrivilege;
                        if (this.HeadPortrait != null)
                        {
                            ModifyObject.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(this.HeadPortrait as BitmapImage);
                        }
                        ModifyObject.Remark = Remark;
                        ModifyObject.Question = this.SelectedQuestion;
                        // Same rule as in Add: no question means an empty stored answer.
                        ModifyObject.PwdAnswer = this.SelectedQuestion == PwdQuestion.Unknown ? string.Empty : this.Answer;

                        // Unlike Add, success here is judged by the callback returning a non-null
                        // object; resultCode is used only to build the Comm_Key1281 message.
                        YKTCmdHelper.Cmd0x0012((newObject, resultCode) =>
                        {
                            this.BtnOK.IsEnabled = true;
                            if (newObject ==null)
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1281), LanguageManager.GetString(resultCode)));
                            }
                            else
                            {
                                this.DialogResult = DialogResultEx.OK;
                            }
                        }, ModifyObject);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Rules are checked in order (name, then the Add-only password rules, then privilege) and
        /// the first one that fails shows its message and returns false, so only one problem is
        /// reported per click.
        /// </summary>
        private bool Check()
        {
            if (string.IsNullOrWhiteSpace(UserName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1282));
                return false;
            }

            if (PwdVisble == Visibility.Visible)
            {
                if (string.IsNullOrWhiteSpace(Password))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1283));
                    return false;
                }
                // Length counts characters after the blank check: "12345" is refused, "123456"
                // passes.
                if (Password.Length<6)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1284));
                    return false;
                }
                if (string.IsNullOrWhiteSpace(Password2))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1285));
                    return false;
                }
                // Plain string inequality, so the comparison is case-sensitive and "Abc123" does
                // not match "abc123".
                if (Password!=Password2)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1286));
                    return false;
                }           
            }

            // Applies to both Add and Modify, since SelectedPrivilege is checked outside the
            // password block.
            if (SelectedPrivilege == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1287));
                return false;
            }

            return true;
        }
    }
}
